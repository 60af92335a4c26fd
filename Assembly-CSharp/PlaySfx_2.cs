/*
 * Click handler that plays the clip whose number sfx holds, 2 by default.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlaySfx_2 : MonoBehaviour
{
    public static int sfx = 2;
    
    public static void OnClick()
    {        
        PlaySfx.play(sfx);
    }
}
