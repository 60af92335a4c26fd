/*
 * Click handler that plays the clip whose number sfx holds, 1 by default.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlaySfx_1 : MonoBehaviour
{
    public static int sfx = 1;
    
    public static void OnClick()
    {        
        PlaySfx.play(sfx);
    }
}
