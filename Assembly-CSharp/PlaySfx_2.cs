using UnityEngine;
using System;

[System.Serializable]
public class PlaySfx_2 : MonoBehaviour
{
    public static int num = 2;
    
    public static void OnClick()
    {        
        PlaySfx.play(num);
    }
}
