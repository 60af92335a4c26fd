/*
 * Click handler that plays the clip whose number sfx holds, 3 by default.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlaySfx_3 : MonoBehaviour
{
    public static int sfx = 3;
    
    public static void OnClick()
    {        
        PlaySfx.play(sfx);
    }
}
