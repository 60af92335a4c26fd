/*
 * Sets up the game speed and background music for the chosen stage, then keeps the music matched
 * to the options and the game's progress on every frame. Start copies singletons into gVariables
 * and picks a speed and clip from the survival flag or the base stage. It then adds an AudioSource
 * and calls replayGame. Update switches to the boss track once bossPhase goes above 0. When
 * bossPhase is back at 0 and the game is not over, it reloads the chapter track whenever the base
 * stage differs from curBase.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayGame : MonoBehaviour
{
    public GameObject PauseBtn;

    public AudioSource audioSrc;
    public AudioClip sound;

    /// <summary>
    /// Base stage whose chapter track is loaded, or -1 while the boss track plays; it starts at 0.
    /// </summary>
    int curBase;
    public bool isBossSound;
    
    public void Start()
    {                           
		gVariables.stControl  		= stageControl.GetInstance();
		gVariables.resultD			= resultData.GetInstance();
		
        PauseBtn.SetActive(true);

		gVariables.currentStage = gVariables.stControl.getCurStage();
		gVariables.baseStage = gVariables.stControl.getBaseStage();

		// A new AudioSource is added on every Start and replaces whatever audioSrc held before.
		audioSrc = gameObject.AddComponent<AudioSource>();
		if(gVariables.stControl.getIsSurvival()){										//Gvariables.gcurSpeed 값을 변경한다.(배경음악과 속도#서바이벌모드)
			gVariables.gCurSpeed = gVariables.gNormalSpeed = 1.8f;
			sound = Resources.Load("Sounds/ch1") as AudioClip;
		}
		else
		{
	        // Only the base stages 0, 4, 8, 12 and 16 are handled; any other value leaves the
	        // speed unchanged and keeps the current sound.
	        switch(gVariables.baseStage)
	        {
	            case 0:   //CH1_1 ~ CH1_3
	                gVariables.gCurSpeed = gVariables.gNormalSpeed = 1.5f;
	                sound = Resources.Load("Sounds/ch1") as AudioClip;
	            break;
	            case 4:   //CH2_1 ~ CH2_3
	                gVariables.gCurSpeed = gVariables.gNormalSpeed = 1.5f;
	                sound = Resources.Load("Sounds/ch2") as AudioClip;
	                break;
	            case 8:   //CH3_1 ~ CH3_3
	                gVariables.gCurSpeed = gVariables.gNormalSpeed = 1.8f;
	                sound = Resources.Load("Sounds/ch3") as AudioClip;
	                break;
	            case 12:  //CH4_1 ~ CH4_3
	                gVariables.gCurSpeed = gVariables.gNormalSpeed = 1.65f;
	                sound = Resources.Load("Sounds/ch4") as AudioClip;
	                break;
                case 16:  //CH5_1 ~ CH5_3
	               	gVariables.gCurSpeed = gVariables.gNormalSpeed = 1.7f;
	                sound = Resources.Load("Sounds/ch5") as AudioClip;
	                break;
        	}
		}
                
        audioSrc.clip = sound;        
        audioSrc.loop = true;
        // An optionMusic of 0 means music on; any other value keeps the clip loaded but silent.
        if(gameData.optionMusic == 0)
        {
            audioSrc.volume = 1;
            audioSrc.Play();  
        }
        else
            audioSrc.volume = 0;            

        isBossSound = false;
        // gIsGameOver is set before replayGame; while it stays true, Update does not reload the
        // chapter track.
        gVariables.gIsGameOver = true;
        gVariables.replayGame();
    }

    public void Update()
    {        
        //Background sound Control according to options
        if(gameData.optionMusic == 0)
        {
      
            audioSrc.volume = 1;
            if(!audioSrc.isPlaying)
                audioSrc.Play();
        }
        else
        {
         
            audioSrc.volume = 0;
        }

        // The guard curBase != -1 lets this body run once each time a boss phase begins, and
        // isBossSound stops the boss clip from restarting.
        if(curBase != -1 && gVariables.bossPhase > 0)
        {
            // Also sets the shared baseStage to -1, so other code that reads it sees the boss
            // state.
            gVariables.baseStage = curBase = -1;
            if(!isBossSound)
            {
                sound = Resources.Load("Sounds/boss") as AudioClip;
                audioSrc.clip = sound;        
                audioSrc.loop = true;
                if(gameData.optionMusic == 0)
                    audioSrc.volume = 1;
                else
                    audioSrc.volume = 0;                                
                audioSrc.Play();              
                isBossSound = true;
            }            
        }
        else if(gVariables.bossPhase == 0)
        {
            // Compares against the live base stage, so a change of chapter after the boss track
            // triggers a reload.
            if(!gVariables.gIsGameOver && curBase != gVariables.stControl.getBaseStage())
            {
                isBossSound = false;
                curBase = gVariables.stControl.getBaseStage();
                // The clip is picked by integer division: curBase 8 gives 8/4 = 2, plus 1, which
                // is "Sounds/ch3"; curBase 16 gives ch5.
                sound = Resources.Load("Sounds/ch" + (Mathf.FloorToInt(curBase/4) + 1)) as AudioClip;
                audioSrc.clip = sound;        
                audioSrc.loop = true;

				if(gameData.optionMusic == 0)
                    audioSrc.volume = 1;                
				else
					audioSrc.volume = 0;
                audioSrc.Play();            
            }
        }
    }
}
