/*
 * Runs the save-me countdown while the static isSaveMePhase flag is set, and handles the back and
 * retry buttons in both phases. Each frame Update counts remainTime down from 3 and shows 3, 2, 1
 * on saveMeCount, popping the count button to scale 2 and then shrinking it. Tapping the "SaveMe
 * button" spends one gameData.spSaveme and either resumes play or, deep into stages 11, 15 and 19,
 * jumps ahead through doClearStage. If the countdown runs out, or a survival run has no saves
 * left, failed shows GAME OVER and loads scene 2. State is shared with other scripts through the
 * static classes gameData, gVariables, respawnThings and stageControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class SaveMe : MonoBehaviour	{
	/// <summary>
	/// Static, so every instance sees one flag. Each exit path in Update clears it: a save used,
	/// back, retry, timeout and survival failure.
	/// </summary>
	[NonSerialized]
	public static bool isSaveMePhase;
	
	/// <summary>
	/// Seconds left in the countdown. Each exit path resets it to 3 so the next phase starts full.
	/// Statics keep their value across Application.LoadLevel.
	/// </summary>
	[NonSerialized]
	public static float	remainTime = 3;
	
	public Transform	clearStageObj;
	
	public Transform	saveMeButton;
	public Transform	saveMeCntBtn;
	public tk2dTextMesh	saveMeCount;
	public Texture2D	btnUp;
	public Texture2D	btnDn;
	/// <summary>
	/// Shown on the save button whenever spSaveme is 0.
	/// </summary>
	public Texture2D	btnZero;
	
	public tk2dTextMesh	gameover;
	
	public AudioClip	acSaveme;
	public AudioClip	acKindleIcon;
	public AudioClip	acClick;
	
	public GameObject	PurangiBtn;
	public GameObject	PauseBtn;
	
    private RaycastHit hit;
    private Ray ray;
	private Transform trans;
	
	/// <summary>
	/// Each flag records that its digit has already been set and popped to scale 2, so later frames
	/// in that band only shrink the button.
	/// </summary>
	private bool isChanged1;
	private bool isChanged2;
	private bool isChanged3;
	
	/// <summary>
	/// Applied once per frame, not per second. From scale 2, ten frames give 2 × 0.95^10 ≈ 1.20.
	/// </summary>
	private float dwnRatio=0.95f;
	
	private int nCurrentStage;
	/// <summary>
	/// Saves still allowed in survival mode. Start sets it to 1 and a survival resume spends it.
	/// When it is below 1, the next phase fails at once.
	/// </summary>
	private int kindleAtSurvival;
	private int kindleCount;
	
	public Transform backBtn;
	public Transform retryBtn;
	
	public Texture2D back_up;
	public Texture2D back_down;
	public Texture2D retry_up;
	public Texture2D retry_down;
	
	/// <summary>
	/// Moved to y 0.6 to show the retry/back pair and to y 7 to hide it.
	/// </summary>
	public Transform retryORback;
	
	public Transform DeathMsg;
	
	// Use this for initialization
	public virtual void Start () {
		gVariables.PurangiBtn	= PurangiBtn;
		gVariables.PauseBtn		= PauseBtn;
		if (gameData.spSaveme == 0) saveMeButton.renderer.material.mainTexture = btnZero;
		isChanged1 = isChanged2 = isChanged3 = false;
		
		trans = transform;
		
		// The stage number is cached once here, so the stage checks in Update and doClearStage use
		// the stage current at Start.
		gVariables.stControl = stageControl.GetInstance();
		nCurrentStage = gVariables.stControl.getCurStage();
		kindleAtSurvival = 1;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (isSaveMePhase)
		{
			// With no survival saves left, the phase ends and GAME OVER stays up for 3 seconds.
			// The return skips the countdown and input for this frame.
			if (gVariables.stControl.getIsSurvival() == true && kindleAtSurvival < 1)
			{
				isSaveMePhase = false;
				StartCoroutine_Auto(failed(3));
				return;
			}
			
			if (gameData.spSaveme == 0)
				saveMeButton.renderer.material.mainTexture = btnZero;
			else
				saveMeButton.renderer.material.mainTexture = btnUp;
			
			// Outside survival, the header reads RETRY ? and the retry/back pair is brought into
			// view on every frame of the phase.
			if(gVariables.stControl.getIsSurvival() == false){
				gameover.text = "RETRY ?";
				gameover.Commit ();
				setPositionY(retryORback, 0.6f);
			}

			remainTime -= Time.deltaTime;
			if (remainTime <= 3)
			{
				// Bands are (2,3] → "3", (1,2] → "2", (0,1] → "1". For example, remainTime 1.4
				// shows "2". The first frame in a band sets the digit and scale 2, and later
				// frames shrink it.
				if (remainTime > 2)
				{
					setPositionZ(DeathMsg, 5);
					setPositionZ(trans, -12);
					if (!isChanged1)
					{
						saveMeCount.text = "3";
						saveMeCount.Commit ();
						saveMeCntBtn.localScale = new Vector3(2, 2, 1);
						isChanged1 = true;
					}
					else
					{
						if (saveMeCntBtn.localScale.x > 0)
						{
							shrinkCountButton();
						}
					}
				}
				else if (remainTime > 1)
				{
					if (!isChanged2)
					{
						saveMeCount.text = "2";
						saveMeCount.Commit ();
						saveMeCntBtn.localScale = new Vector3(2, 2, 1);
						isChanged2 = true;
					}
					else
					{
						if (saveMeCntBtn.localScale.x > 0)
						{
							shrinkCountButton();
						}
					}
				}
				else if (remainTime > 0)
					if (!isChanged3)
					{
						saveMeCount.text = "1";
						saveMeCount.Commit ();
						saveMeCntBtn.localScale = new Vector3(2, 2, 1);
						isChanged3 = true;
					}
					else
					{
						if (saveMeCntBtn.localScale.x > 0)
						{
							shrinkCountButton();
						}
					}
			}else{
				setPositionZ(DeathMsg, -9.5f);
				setPositionZ(trans, 10);
			}
			
			if ( Input.GetMouseButtonDown(0) )
			{
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				
				if ( Physics.Raycast(ray, out hit) && hit.collider != null )
				{
					string tag = hit.collider.gameObject.tag;
					
					if (tag == "SaveMe button")
					{
						// With no saves left the tap does nothing.
						if (gameData.spSaveme > 0)
						{
							// Clearing the digit flags lets the next phase pop its digits again.
							isChanged1 = isChanged2 = isChanged3 = false;
							saveMeCntBtn.localScale = new Vector3(2, 2, 1);
							if(gVariables.stControl.getIsSurvival() == false){
								setPositionY(retryORback, 0.6f);
							}
							// On stage 11, 15 or 19 past index 22, 17 or 19, the save skips ahead
							// instead of resuming. For example, stage 15 at index 18 qualifies,
							// but at index 17 it does not. This branch does not spend
							// kindleAtSurvival.
							if ((nCurrentStage == 11 && respawnThings.nStageIdx > 22) ||
								(nCurrentStage == 15 && respawnThings.nStageIdx > 17) ||
								(nCurrentStage == 19 && respawnThings.nStageIdx > 19))
							{
								gameData.spSaveme--;
								gVariables.setGameData();
								remainTime = 3;
								
								StartCoroutine_Auto (doClearStage());
								
								isSaveMePhase = false;
								setPositionZ(trans, 10);
								if(gameData.optionSfx == 0)
									audio.PlayOneShot (acKindleIcon);
							}
							else
							{
								gameData.spSaveme--;
								gVariables.setGameData();
								remainTime = 3;
								
								gVariables.resumeGame();
								
								isSaveMePhase = false;
								setPositionZ(trans, 10);
								
								if(gameData.optionSfx == 0)
									audio.PlayOneShot (acKindleIcon);
								if(gameData.optionSfx == 0)
									audio.PlayOneShot (acSaveme);
								
								if (gVariables.stControl.getIsSurvival() == true)
									kindleAtSurvival--;
							}
							gameover.text = string.Empty;
							gameover.Commit ();
							
							setPositionY(retryORback, 7);
							
							// Counts saves across sessions. The first save ever reports
							// achievement_16 and stores 1. Later saves increment the count, and
							// from the 10th on every save reports achievement_17.
							if (PlayerPrefs.HasKey("KindleCount"))
							{
								kindleCount = PlayerPrefs.GetInt("KindleCount");
								PlayerPrefs.SetInt("KindleCount",++kindleCount);
								if (kindleCount >= 10)
									ControlGameCenter.reportAchievement("achievement_17");
							}
							else
							{
								ControlGameCenter.reportAchievement("achievement_16");
								PlayerPrefs.SetInt("KindleCount",1);
							}
						}
					}
					else if(tag == "gameover_back"){
						backBtn.renderer.material.mainTexture = back_down;
						audio.PlayOneShot (acClick);
					}
					else if (tag == "gameover_retry")
					{
						retryBtn.renderer.material.mainTexture = retry_down;
						audio.PlayOneShot (acClick);
					}
				}
			}
			else if ( Input.GetMouseButtonUp(0) )
			{
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
 		       	if ( Physics.Raycast(ray, out hit) && hit.collider != null )
				{
					string tag = hit.collider.gameObject.tag;
					if (tag == "gameover_back")
					{
						backBtn.renderer.material.mainTexture = back_up;
						
						gVariables.storeData (2);
						gVariables.curScene = 1;
						isSaveMePhase = false;
						
						setPositionY(retryORback, 7);
						
						remainTime = 3;
						isChanged1 = isChanged2 = isChanged3 = false;
						saveMeCntBtn.localScale = new Vector3(2, 2, 1);
						
						setPositionZ(trans, 10);
						Application.LoadLevel(2);
					}
					else if(tag == "gameover_retry"){
						retryBtn.renderer.material.mainTexture = retry_up;
						// Retry banks the run's coins into totalLuna, saves them, and clears the
						// survival and tutorial flags and the progress flags before reloading
						// scene 3.
						gameData.totalLuna += gVariables.gCurCoins;
						gVariables.setGameData();
						gVariables.stControl.setIsSurvival(false);
						gVariables.isTutorial = false;
						gVariables.curScene = 2;
						gVariables.currentPart		= 0;
						gVariables.bossPhase		= 0;
						gVariables.gIsPauseMode		= false;
						gVariables.chargedFX		= false;
						
						ControlPauseMenu.isStartPhase = false;
						isSaveMePhase = false;
						
						setPositionY(retryORback, 7);
						
						remainTime = 3;
						isChanged1 = isChanged2 = isChanged3 = false;
						saveMeCntBtn.localScale = new Vector3(2, 2, 1);
						
						setPositionZ(trans, 10);
						Application.LoadLevel(3);
					}
				}
			}
		}
		else
		{
			if ( Input.GetMouseButtonDown(0) )
			{
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				
				if ( Physics.Raycast(ray, out hit) && hit.collider != null )
				{
					string tag = hit.collider.gameObject.tag;
					
					if(tag == "gameover_back"){
						backBtn.renderer.material.mainTexture = back_down;
						audio.PlayOneShot (acClick);
					}
					else if (tag == "gameover_retry")
					{
						retryBtn.renderer.material.mainTexture = retry_down;
						audio.PlayOneShot (acClick);
					}
				}
			}
			else if ( Input.GetMouseButtonUp(0) )
			{
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
 		       	if ( Physics.Raycast(ray, out hit) && hit.collider != null )
				{
					string tag = hit.collider.gameObject.tag;
					if(tag == "gameover_back"){
						backBtn.renderer.material.mainTexture = back_up;
						
						gVariables.storeData (2);
						gVariables.curScene = 1;
						setPositionY(retryORback, 7);
						Application.LoadLevel(2);
						
					}else if(tag == "gameover_retry"){
						retryBtn.renderer.material.mainTexture = retry_up;
						
						gameData.totalLuna += gVariables.gCurCoins;
						gVariables.setGameData();
						gVariables.stControl.setIsSurvival(false);
						gVariables.isTutorial = false;
						
						gVariables.curScene = 2;
						gVariables.currentPart		= 0;
						gVariables.bossPhase		= 0;
						gVariables.gIsPauseMode		= false;
						gVariables.chargedFX		= false;
						
						ControlPauseMenu.isStartPhase = false;
						setPositionY(retryORback, 7);
						
						Application.LoadLevel(3);
					}
				}
			}
		}
		
	    // Checked every frame whatever the phase. At zero the state resets and the phase ends.
	    // Only survival mode then shows GAME OVER for 1 second, while outside survival the
	    // retry/back pair stays on screen.
	    if (remainTime <= 0)
		{
			remainTime = 3;
			isChanged1 = isChanged2 = isChanged3 = false;
			saveMeCntBtn.localScale = new Vector3(2, 2, 1);
			
			isSaveMePhase = false;
			setPositionZ(trans, 10);
			if(gVariables.stControl.getIsSurvival() == true){
				StartCoroutine_Auto(failed(1));
			}
		}
	}
	
	/// <summary>
	/// Shows clearStageObj fully opaque at z -1. It sets nStageIdx to one past the threshold
	/// checked in Update and gCurPos to ten times that, for example 23 → 230. It then resumes play
	/// and hides the overlay at z 5 after 0.2 seconds. Any other stage keeps its index and
	/// position.
	/// </summary>
	public virtual IEnumerator doClearStage() {
		setPositionZ(clearStageObj, -1);
		Color color = clearStageObj.renderer.material.color;
		color.a = 1;
    	clearStageObj.renderer.material.color = color;
		
		gVariables.resetBossPhase = true;
		
		switch (nCurrentStage)
        {
			case 11:
				respawnThings.nStageIdx = 23;
				gVariables.gCurPos		= 230;
				break;
			case 15:
				respawnThings.nStageIdx = 18;
				gVariables.gCurPos		= 180;
				break;
			case 19:
				respawnThings.nStageIdx = 20;
				gVariables.gCurPos		= 200;
				break;
		}
		respawnThings.idx					= 45;
		respawnThings.nDeltaForRndArray		= 0;
		respawnThings.nDeltaForCheckArray	= 0;
		
		gVariables.resumeGame();
		
		yield return new WaitForSeconds(0.2f);
		
		setPositionZ(clearStageObj, 5);
	}
	
	/// <summary>
	/// Shows GAME OVER for count seconds, clears the text, stores data through storeInfData(2) and
	/// loads scene 2.
	/// </summary>
	public virtual IEnumerator failed(int count) {
		gameover.text = "GAME OVER";
		gameover.Commit ();
		yield return new WaitForSeconds(count);
		gameover.text = string.Empty;
		gameover.Commit ();
		
		gVariables.storeInfData (2);
		gVariables.curScene = 1;
		Application.LoadLevel(2);
	}
	
	public virtual void Main () {}
	
	/// <summary>
	/// Transform.position returns a Vector3 copy, so the copy is edited and assigned back.
	/// </summary>
	private static void setPositionY(Transform target, float y)
	{
		Vector3 position = target.position;
		position.y = y;
		target.position = position;
	}
	
	private static void setPositionZ(Transform target, float z)
	{
		Vector3 position = target.position;
		position.z = z;
		target.position = position;
	}
	
	/// <summary>
	/// Scales x and y only, so z stays 1.
	/// </summary>
	private void shrinkCountButton()
	{
		Vector3 scale = saveMeCntBtn.localScale;
		scale.x *= dwnRatio;
		scale.y *= dwnRatio;
		saveMeCntBtn.localScale = scale;
	}
}
