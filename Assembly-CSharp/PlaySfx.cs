/*
 * Plays one of three interface clips through one shared audio source. Start adds the source and
 * loads the clips from Resources into static fields, so play needs some PlaySfx instance to have
 * started first; play then checks the sound option and starts the chosen clip at full volume.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlaySfx : MonoBehaviour
{
    public static AudioSource audioSrc;
    public static AudioClip sound1;
    public static AudioClip sound2;
    public static AudioClip sound3;
    
    public void Start()
    {
        // Each started instance replaces the shared source and clips, so the last one to start is
        // used.
        audioSrc = gameObject.AddComponent<AudioSource>();
        sound1 = Resources.Load("Sounds/UI_1_main") as AudioClip; 
        sound2 = Resources.Load("Sounds/UI_2_click") as AudioClip; 
        sound3 = Resources.Load("Sounds/UI_3_buy") as AudioClip; 
    }
        
    public static void play(int sfx)
    {
        // optionSfx 0 means sound effects on; any other value mutes them.
        if(gameData.optionSfx != 0)
            return;

        // An unknown number keeps the last clip and replays it.
        switch(sfx)
        {
            case 1:
                audioSrc.clip = sound1;
                break;
            case 2:
                audioSrc.clip = sound2;
                break;
            case 3:
                audioSrc.clip = sound3;
                break;
        }

        audioSrc.volume = 1;
        audioSrc.Play();        
    }
}
