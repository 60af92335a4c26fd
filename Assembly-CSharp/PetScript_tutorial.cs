/*
 * Drives the player pet during a tutorial run. Start wires the inspector references into the
 * static gVariables store and resets the run counters. Update then, every frame, bobs the pet,
 * advances distance and score, runs the shield and special-item timers and derives the pet level
 * from gLightStatus. OnTriggerEnter runs as a coroutine that reacts to the tag of whatever the pet
 * touches: orbs build same-colour combos that trigger a shield or laser, monsters are eaten or
 * deal damage, and EX pickups start timed phases. The static animCompleteDelegate, registered in
 * Start, picks the next pet clip whenever a clip ends. Much of this state is static, here and in
 * gVariables and gPetStatus, and the other members rely on Start having filled those references.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PetScript_tutorial : MonoBehaviour {
	public Transform expPrefab;
	public Transform eatMonPrefab;

	public Transform purumiSet;
	public GameObject purumiBreathLeft;
	public GameObject purumiBreathRight;

	public Transform   takeAllCollider;
	public Transform   orbImage;
	public Transform   particle_gold;
	public Transform   particle_red;
	public Transform   curSpecialItem;
	public Texture2D   curSImagnet;
	public Texture2D   curSIinvisible;

	public AudioClip   eatLuna;
	public AudioClip   eatLunaCombo3;
	public AudioClip   eatLunaCombo4;
	public AudioClip   eatLunaCombo5;
	public AudioClip   eatLunaCombo6;
	public AudioClip   shieldSound;
	public AudioClip   acLaser;
	public AudioClip   acMagnet;
	public AudioClip   acEatAll;
	public AudioClip   acInvisible;
	public AudioClip   acHitEnemy;
	public AudioClip   acEatMonster;
	public AudioClip   acBlackgonWarning;

	public GameObject  enemy_death_fx;
	public GameObject  shieldfx;
	public GameObject  absorbfx;
	public GameObject  laserfx;
	public GameObject  invisiblefx;
	public GameObject  lvlupNdown;

	public Transform	ChompImg; 
	/// <summary>
	/// Last level that Update acted on. It starts at 1 because Start sets gLightStatus to 15, which
	/// maps to level 1, so no level change is reported on the first frame.
	/// </summary>
	private int        curLevel = 1;
	private float      curDist;
	private float      deltaTime;
	private Vector3    position;
	/// <summary>
	/// Subtracted from gMaxContinuousCoinNum to shorten the combo needed for a reward. It is taken
	/// from gameData.itemShield for gold chains and gameData.itemLaser for red chains.
	/// </summary>
	private int 	   comboItemLevel;

	/// <summary>
	/// True for 0.5 s after the laser effect finishes (see makePurumiImmortal). While it is set,
	/// OnTriggerEnter ignores monster contacts.
	/// </summary>
	public static bool immortalPhase;

	//combo
	//bonus text
	public tk2dTextMesh TextBonus;
	public tk2dTextMesh LunaBonus;
	public Transform TextBonusObj;
	public Transform LunaBonusObj;

	//combo count
	public tk2dTextMesh combo_count_red;
	public Transform combo_count_red_obj;
	public tk2dTextMesh combo_count_gold;
	public Transform combo_count_gold_obj;
	
	public tk2dTextMesh combo_text_red;
	public Transform combo_text_red_obj;
	public tk2dTextMesh combo_text_gold;
	public Transform combo_text_gold_obj;
	
	/// <summary>
	/// Last combo count that already played its sound, so the same count never replays it. It is
	/// reset to 0 when a new colour chain starts or when the chain reaches its maximum.
	/// </summary>
	private int _curComboCount = 0;
	/// <summary>
	/// Sign of the bobbing step in Update: +1 moves deltaY up and -1 moves it down. It flips at
	/// deltaYMin and deltaYMax.
	/// </summary>
	public int directionY = 1;

	//inf modes
	int idx_inf = 0;

	int overlay_type;

	//stageCleared
	public tk2dTextMesh StageCleared;
    
	//other variables
	public static float deltaYMin;
	/// <summary>
	/// deltaY swings between deltaYMin and deltaYMax in fixed steps of 0.005 per frame, so with the
	/// default 0 to 0.05 range one sweep takes 10 frames whatever the frame time.
	/// </summary>
	public static float deltaYMax = 0.05f;
	public static float deltaY;
	/// <summary>
	/// Downward offset that builds up only after a failure, while the pet is still above
	/// gVariables.failedPositionY.
	/// </summary>
	public static float deltaYFail;
	/// <summary>
	/// Pet position copied at the start of every Update. Spawned effects are placed from it, and
	/// getPurumiPositionY exposes it.
	/// </summary>
	public static Vector3 curPurumiPosition;
	/// <summary>
	/// Level whose score colour and up/down effect were last applied by animCompleteDelegate. It
	/// lags gCurPurumiLevel until the current clip completes, and that lag is how a change is
	/// detected.
	/// </summary>
	public static int curPurumiLvl = 1;

	/// <summary>
	/// Clip names, with rows indexed by pet level 0–4 and columns by state: 0 absorb, 1 dmg, 2 eat,
	/// 3 failed, 4 normal (neardeath at level 0, fly otherwise), 5 lvlup, 6 slow, 7 laser, 8
	/// invisible. Every lookup assumes gCurPurumiLevel stays within 0–4.
	/// </summary>
	public static string[][] aPurumiStatus = new string[][] {
		new string[] {"purumi_lv0_absorb", "purumi_lv0_dmg", "purumi_lv0_eat", "purumi_lv0_failed", "purumi_lv0_neardeath", "purumi_lv0_lvlup", "purumi_lv0_slow", "purumi_lv0_laser", "purumi_lv0_invisible"},
		new string[] {"purumi_lv1_absorb", "purumi_lv1_dmg", "purumi_lv1_eat", "purumi_lv1_failed", "purumi_lv1_fly", "purumi_lv1_lvlup", "purumi_lv1_slow", "purumi_lv1_laser", "purumi_lv1_invisible"},
		new string[] {"purumi_lv2_absorb", "purumi_lv2_dmg", "purumi_lv2_eat", "purumi_lv2_failed", "purumi_lv2_fly", "purumi_lv2_lvlup", "purumi_lv2_slow", "purumi_lv2_laser", "purumi_lv2_invisible"},
		new string[] {"purumi_lv3_absorb", "purumi_lv3_dmg", "purumi_lv3_eat", "purumi_lv3_failed", "purumi_lv3_fly", "purumi_lv3_lvlup", "purumi_lv3_slow", "purumi_lv3_laser", "purumi_lv3_invisible"},
		new string[] {"purumi_lv4_absorb", "purumi_lv4_dmg", "purumi_lv4_eat", "purumi_lv4_failed", "purumi_lv4_fly", "purumi_lv4_lvlup", "purumi_lv4_slow", "purumi_lv4_laser", "purumi_lv4_invisible"}
	};
	
	/// <summary>
	/// Stage length read from column 4 of hMaps.stages for the current stage. Update re-reads it
	/// whenever the table value differs.
	/// </summary>
	public float totalTime;
	float purangi_started_pos = -11.0f;
	
	public Transform PurangiBtn;
	public Transform PauseBtn;
	public Transform BonusScore;
	public Transform BonusLuna;
	public Transform TextScore;
	public Transform TextOrb;
	public Transform PurangiStart;
	public Transform trans;

	/// <summary>
	/// Resets per-run state and publishes the inspector-assigned sprites, text meshes and effect
	/// transforms through gVariables, where Update, the trigger handler and the static delegates
	/// read them.
	/// </summary>
	public virtual void Start() {
		// Keeps the device screen from dimming while the run is playing.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		trans = transform;
		gVariables.OrbImage = orbImage;
		gVariables.OrbTextMesh = (tk2dTextMesh)TextOrb.gameObject.GetComponent (typeof(tk2dTextMesh));

		// The check compares exact pixel sizes, so only a 1136 by 640 screen takes this layout.
		// Every other Android screen falls to the next branch.
		if (Screen.width==1136 && Screen.height == 640) { //iphone 5
			Vector3 pbPos = PauseBtn.position;
			pbPos.x = 1.575f;
			PauseBtn.position = pbPos;
			
			Vector3 tspos = TextScore.position;
			tspos.x = -1.65f;
			TextScore.position = tspos;
			
			Vector3 toPos = TextOrb.position;
			toPos.x = 1.68f;
			TextOrb.position = toPos;
			
			Vector3 blPos = BonusLuna.position;
			blPos.x = 1.68f;
			BonusLuna.position = blPos;
			
			Vector3 bsPos = BonusScore.position;
			bsPos.x = -1.65f;
			BonusScore.position = bsPos;
			
			Vector3 oiPos = gVariables.OrbImage.position;
			oiPos.x = 1.13f;
			gVariables.OrbImage.position = oiPos;
		}
		else if (Application.platform == RuntimePlatform.Android) {
			Vector3 pbPos = PauseBtn.position;
			pbPos.x = 1.425f;
			PauseBtn.position = pbPos;
			
			Vector3 tspos = TextScore.position;
			tspos.x = -1.5f;
			TextScore.position = tspos;
			
			Vector3 toPos = TextOrb.position;
			toPos.x = 1.53f;
			TextOrb.position = toPos;
			
			Vector3 blPos = BonusLuna.position;
			blPos.x = 1.53f;
			BonusLuna.position = blPos;
			
			Vector3 bsPos = BonusScore.position;
			bsPos.x = -1.5f;
			BonusScore.position = bsPos;
			
			Vector3 oiPos = gVariables.OrbImage.position;
			oiPos.x = 0.98f;
			gVariables.OrbImage.position = oiPos;
		}
		else {
			Vector3 oiPos = gVariables.OrbImage.position;
			oiPos.x = 0.93f;
			gVariables.OrbImage.position = oiPos;
		}

		//stage cleared
		StageCleared.text = string.Empty;
		StageCleared.Commit();

		//get pet sprite
		gVariables.stControl = stageControl.GetInstance();
		gVariables.gPurumiAnim = (tk2dAnimatedSprite)this.GetComponent (typeof(tk2dAnimatedSprite));
		// From here on, each finished pet clip calls the static animCompleteDelegate, which
		// chooses the next clip.
		gVariables.gPurumiAnim.animationCompleteDelegate = animCompleteDelegate;
		deltaY = 0;
		deltaYFail = 0;
		
		//pet var
		gVariables.shieldTime = 0;
		gVariables.gSPElapsed = 0;
		gVariables.gDashPhase = 0;
		gVariables.gIsBlueDash = false;
		gVariables.gCurPos = 0;
		gVariables.gTotalDist_inf = 0;
		gVariables.gPMode = 0;
		
		// Column 4 of the stage row is the distance that Update's stage-clear check compares
		// against gCurPos.
		totalTime = hMaps.stages[gVariables.currentStage][4];
		
		//get fx sprite
		gVariables.gCurCoins = 0;
		gVariables.gBonusPoints = 0;
		gVariables.currentPart = 0;
		gVariables.gPurumiShieldAnim 	 = (tk2dAnimatedSprite)shieldfx.GetComponent (typeof(tk2dAnimatedSprite));
		gVariables.gPurumiLaserAnim 	 = (tk2dAnimatedSprite)laserfx.GetComponent (typeof(tk2dAnimatedSprite));
		gVariables.gPurumiAbsorbAnim 	 = (tk2dAnimatedSprite)absorbfx.GetComponent (typeof(tk2dAnimatedSprite));
		gVariables.gPurumiInvisFXAnim 	 = (tk2dAnimatedSprite)invisiblefx.GetComponent (typeof(tk2dAnimatedSprite));
		gVariables.lvlupNdownAnim 		 = (tk2dAnimatedSprite)lvlupNdown.GetComponent (typeof(tk2dAnimatedSprite));
		gVariables.gEnemyDeathAnim 		 = (tk2dAnimatedSprite)enemy_death_fx.GetComponent (typeof(tk2dAnimatedSprite));
		gVariables.gEnemyDeathTransform  = enemy_death_fx.transform;
		gVariables.gGoldParticle 	     = particle_gold.transform;
		gVariables.gRedParticle 	     = particle_red.transform;
		// Kept equal to the starting gCurPurumiLevel so animCompleteDelegate sees no level change
		// at first.
		curPurumiLvl = 1;
		
		gVariables.ScoreTextMesh = (tk2dTextMesh)TextScore.gameObject.GetComponent (typeof(tk2dTextMesh));
		// Same blue that animCompleteDelegate uses for level 1, matching the starting level.
		gVariables.ScoreTextMesh.color = new Color(78.0f/255, 194.0f/255, 242.0f/255);
		gVariables.ScoreTextMesh.text = "0";
		gVariables.ScoreTextMesh.Commit();
		
		gVariables.orbIcon = orbImage;
		
		Vector3 csiPos = curSpecialItem.position;
		// Parks the special-item icon at z 7. EX pickups move it to -7, and phase expiry in Update
		// returns it to 7.
		csiPos.z = 7;
		curSpecialItem.position = csiPos;
		
		//combor text
		gVariables.TextBonus = TextBonus;
		gVariables.LunaBonus = LunaBonus;
		gVariables.TextBonusObj = TextBonusObj;
		gVariables.LunaBonusObj = LunaBonusObj;
		
		gVariables.gCurPurumiLevel = 1;
		// Sentinel height: the fail drift in Update needs the pet to be above failedPositionY, so
		// nothing drifts until a real value is stored.
		gVariables.failedPositionY = 999.99f;

		
		// 15 maps to level (int)(15 × 0.1) = 1 through the level formula used in Update.
		gVariables.gLightStatus = 15;
		
		idx_inf = 0;
	}
	
	/// <summary>
	/// Runs every frame. After game over it only settles the pet; otherwise it advances timers,
	/// bobbing, distance and score, and reacts to level changes.
	/// </summary>
	public virtual void Update () {
		position = purumiSet.position;
		curPurumiPosition = trans.position;
		deltaTime = Time.deltaTime;
		if (totalTime != hMaps.stages[gVariables.currentStage][4]) {
			totalTime = hMaps.stages[gVariables.currentStage][4];	
		}

		if (gVariables.gIsGameOver) {
			// A laser that is still active when the run ends is cut off and its effect reset to
			// frame 0.
			if (gPetStatus.laserPhase) {
				gPetStatus.laserPhase = false;
				gVariables.gPurumiLaserAnim.SetFrame(0);
				gVariables.gPurumiLaserAnim.Stop();
			}

			// The pet sinks at 0.5 units per second, but only while it is above the recorded fail
			// height.
			if (gVariables.gIsFailed && curPurumiPosition.y > gVariables.failedPositionY) {
				deltaYFail -= deltaTime * 0.5f;
			}

			purumiBreathLeft.SetActive(false);
			purumiBreathRight.SetActive(false);		
			
			//over by time or failed it will float down
			trans.position = new Vector3(position.x,position.y + deltaYFail,position.z);
			
			// Slides the pet set left by lvlupMovingSpeed per frame, independent of frame time,
			// until it reaches normalPurumiX. Inside this branch the pet is placed with deltaY,
			// replacing the deltaYFail placement made just above.
			if(position.x > gVariables.normalPurumiX) {
				position.x -= gVariables.lvlupMovingSpeed;
				purumiSet.position = new Vector3(position.x,position.y,position.z);
				trans.position = new Vector3(position.x,position.y + deltaY,position.z);
			}
		} else {
			purumiBreathLeft.SetActive(true);
			purumiBreathRight.SetActive(true);



			//SHIELD TIME
			if (gPetStatus.gActiveShield) {
				// The shield lasts gShieldDuration seconds. Elsewhere, collecting a gold max combo
				// while shielded resets shieldTime to 0, which extends it.
				gVariables.shieldTime += Time.deltaTime;
				if (gVariables.shieldTime >= gVariables.gShieldDuration) {
					gVariables.shieldTime = 0;
					gPetStatus.gActiveShield = false;
					gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
					// The delegate is replaced so that the expire clip stops the shield animation
					// instead of restarting the holding loop.
					gVariables.gPurumiShieldAnim.animationCompleteDelegate = (sprite, clipId) => fShieldExpireFxDelegate();
				}
			}

			//CHECK PHASE
			if (gVariables.gSpecialPhase > 0) {
				// gSPElapsed counts down the remaining seconds of the magnet (1), slow (2) or
				// invisible (4) phase.
				gVariables.gSPElapsed -= Time.deltaTime;
				if (gVariables.gSPElapsed <= 0) {
					gVariables.gSPElapsed = 0;
					// Only the magnet phase runs the absorb effect, so only that phase needs it
					// stopped here.
					if (gVariables.gSpecialPhase == 1) {
						gVariables.gPurumiAbsorbAnim.SetFrame(0);
						gVariables.gPurumiAbsorbAnim.Stop();
					}
					gVariables.gSpecialPhase = 0;
					Vector3 csiPos = curSpecialItem.position;
					csiPos.z = 7;
					curSpecialItem.position = csiPos;
					Color csiColor = curSpecialItem.renderer.material.color;
					csiColor.a = 1;
					curSpecialItem.renderer.material.color = csiColor;
				} else if (gVariables.gSPElapsed <= 2.0f) {
					Color csiColor = curSpecialItem.renderer.material.color;
					csiColor.a = Mathf.Sin(gVariables.gSPElapsed*25) + 1;
					curSpecialItem.renderer.material.color = csiColor;
				}
			}
		
		
			// Step size is per frame, so the bobbing speed follows the frame rate.
			deltaY += directionY * 0.005f;
			if (deltaY >= deltaYMax) {
				deltaY = deltaYMax;
				directionY = -1;
			} else if (deltaY <= deltaYMin) {
				deltaY = deltaYMin;
				directionY = 1;
			}

			// Depth follows height: z = -(1 - (y + 0.07)). For example, y = 0.5 gives z = -0.43,
			// so a higher pet sits closer to z 0.
			position.z = -1 * (1 - (position.y + 0.07f));
			purumiSet.position = new Vector3(position.x,position.y,position.z);
			trans.position = new Vector3(position.x,position.y + deltaY,position.z);
			
			
			// gPMode totals the seconds spent at level 4.
			if (gVariables.gCurPurumiLevel == 4)
				gVariables.gPMode += deltaTime;

			//stage clear check
			if (gVariables.gCurPos - 3 <= totalTime) {
				gVariables.gCurPos += deltaTime * gVariables.gCurSpeed;
				gVariables.gTotalDist_inf += deltaTime * gVariables.gCurSpeed;
			}
			
			// Score = (int)(gTotalDist_inf × gDistanceScorePerSec) + gBonusPoints. For example,
			// distance 12.4 at rate 10 gives 124 plus the bonus points.
			gVariables.ScoreTextMesh.text = string.Empty + ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints);
			gVariables.ScoreTextMesh.Commit();
			
			// For light ≥ 10 the level is light/10 truncated; below 10 it is (light+5)/10
			// truncated. So light 0–4 gives level 0, 5–19 gives level 1, 20–29 gives level 2, and
			// so on.
			gVariables.gCurPurumiLevel = (int)(gVariables.gLightStatus >= 10 ? gVariables.gLightStatus*0.1f : (gVariables.gLightStatus+5)*0.1f);
			if(gVariables.gCurPurumiLevel != curLevel) {
				curLevel = gVariables.gCurPurumiLevel;
				if (curLevel == 0) {
					if (gameData.optionSfx == 0) audio.PlayOneShot (acBlackgonWarning);
				}

				Vector3 leftPos = purumiBreathLeft.transform.position;
				Vector3 rightPos = purumiBreathRight.transform.position;
				// The breath objects sit at different x offsets for levels 3 and up than for lower
				// levels.
				if (curLevel >= 3) {
					leftPos.x = -0.53f;
					purumiBreathLeft.transform.position = leftPos;
					rightPos.x = -0.675f;
					purumiBreathRight.transform.position = rightPos;
				} else {
					leftPos.x = -0.595f;
					purumiBreathLeft.transform.position = leftPos;
					rightPos.x = -0.741f;
					purumiBreathRight.transform.position = rightPos;
				}
			}
		}
	}
	
	/// <summary>
	/// Called when any pet clip finishes. It first applies a pending level change (effect plus
	/// score colour), then chooses the next clip by priority: dash 1–2 plays lvlup, then laser,
	/// invisible, slow, absorb, and otherwise the normal clip.
	/// </summary>
	public static void animCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
		// A change is only acted on here, at a clip boundary, so the level-up or level-down effect
		// never cuts into a running clip.
		if (curPurumiLvl != gVariables.gCurPurumiLevel) {
			//if the level changes 
			if (curPurumiLvl < gVariables.gCurPurumiLevel) {
				gVariables.lvlupNdownAnim.Play("purumi_lvlup_fx");
				curPurumiLvl = gVariables.gCurPurumiLevel;
			} else if (curPurumiLvl > gVariables.gCurPurumiLevel) {
				gVariables.lvlupNdownAnim.Play("purumi_lvldwn_fx");
				curPurumiLvl = gVariables.gCurPurumiLevel;
			}
			
			switch (curPurumiLvl) {
			    case 0: gVariables.ScoreTextMesh.color = new Color (158.0f/255.0f, 158.0f/255.0f, 158.0f/255.0f); break; //grey
				case 1: gVariables.ScoreTextMesh.color = new Color (78.0f/255.0f, 194.0f/255.0f, 242.0f/255.0f); break; //blue
				case 2: gVariables.ScoreTextMesh.color = new Color (8.0f/255.0f, 217.0f/255.0f, 24.0f/255.0f); break; //green
				case 3: gVariables.ScoreTextMesh.color = new Color (217.0f/255.0f, 72.0f/255.0f, 29.0f/255.0f); break; //red
				case 4: gVariables.ScoreTextMesh.color = new Color (221.0f/255.0f, 210.0f/255.0f, 26.0f/255.0f); break; //yellow
			}
			gVariables.ScoreTextMesh.Commit();
		}
		
		// The absorb effect is kept running only for the magnet phase or a blue dash.
		if (gVariables.gSpecialPhase != 1 && !gVariables.gIsBlueDash) {
			gVariables.gPurumiAbsorbAnim.SetFrame(0);
			gVariables.gPurumiAbsorbAnim.Stop();
		}
		
		if (gVariables.gDashPhase > 0 && gVariables.gDashPhase < 3) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][5]);
		} else if (gPetStatus.laserPhase) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][7]);
		} else if (gVariables.gSpecialPhase == 4) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][8]);
		} else if (gVariables.gSpecialPhase == 2) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][6]);
		} else if (gVariables.gSpecialPhase == 1) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][0]);
		} else {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][4]); //normal running state
		}
	}
	
	/// <summary>
	/// Unity runs an IEnumerator OnTriggerEnter as a coroutine, so the waits below delay only the
	/// tail of that branch. Nothing is handled after game over or during a purangi phase.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider hit){
		if ((gVariables.gIsGameOver) || (gVariables.purangiPhase > 0)) yield break;

		string _tag = hit.tag;
		if(_tag == "Gold Orbs" || _tag == "Red Orbs") {
			// Tutorial step counter: it only counts while respawnThings_tutorial is on stage index
			// 4.
			if(respawnThings_tutorial.nStageIdx == 4)	respawnThings_tutorial.sec_cleared_2++;

			// Every orb is worth more at higher levels. For example, level 3 adds 9 bonus points.
			switch(gVariables.gCurPurumiLevel) {
				case 0:
				case 1: gVariables.gBonusPoints += 5; break;
				case 2: gVariables.gBonusPoints += 7; break;
				case 3: gVariables.gBonusPoints += 9; break;
				case 4: gVariables.gBonusPoints += 13; break;
			}
			
			// An orb of the same colour as the running chain extends it; any other orb starts a
			// new chain at 1.
			if (hit.tag == gVariables.gContinuousCoinType) {
				// The reward threshold is gMaxContinuousCoinNum minus the matching item level. For
				// example, max 7 with itemShield 2 needs 5 gold orbs in a row.
				comboItemLevel = (hit.tag == "Gold Orbs")? gameData.itemShield : gameData.itemLaser; 
				countCombo(++gVariables.gContinuousCoinNum, gVariables.gMaxContinuousCoinNum-comboItemLevel, hit.tag);
				if (gVariables.gContinuousCoinNum >= (gVariables.gMaxContinuousCoinNum-comboItemLevel)) {
					// Adds 4 here plus the ordinary +1 below, which gives the +5 shown in
					// LunaBonus.
					gVariables.gCurCoins += 4;
					gVariables.gBonusPoints += 50;
					TextBonus.text = "+50"; TextBonus.Commit();
					TextBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
					LunaBonus.text = "+5"; LunaBonus.Commit();
					LunaBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);

					// With no shield, fMaxCombo grants the reward. While shielded, a red max combo
					// still fires the laser, but a gold one only restarts the shield timer.
					if (!gPetStatus.gActiveShield)	fMaxCombo();
					else {
						if (hit.tag == "Red Orbs") {
							//shield to red
							fMaxCombo();
						} else {
							//extend shield time
							gVariables.shieldTime = 0;
						}
					}

					// fMaxCombo must run before the chain type is cleared below, because it reads
					// gContinuousCoinType to choose the reward.
					castCombo(hit.tag);
					gVariables.gContinuousCoinNum = 0;
					gVariables.gContinuousCoinType = string.Empty;
				}
			} else {
				// countCombo is not called for the first orb of a chain, so the plain eat sound is
				// played here instead.
				if (gameData.optionSfx == 0) audio.PlayOneShot (eatLuna);
				gVariables.gContinuousCoinType = hit.tag;
				gVariables.gContinuousCoinNum = 1;
				_curComboCount = 0;
			}

			Vector3 hitPos = hit.gameObject.transform.position;
			hitPos.z = -1f;
			hit.gameObject.transform.position = hitPos;
			
			// The orb is removed at once if the pet has already passed it or a magnet or dash is
			// active. Otherwise it lingers for 0.15 s.
			if(hit.gameObject.transform.position.x < trans.position.x
			   || gVariables.gSpecialPhase == 1 || gVariables.gDashPhase != 0 || gVariables.purangiPhase != 0) {
				Destroy(hit.gameObject);
			} else {
				Destroy(hit.gameObject,0.15f);
			}

			// Spawned 0.1 in front of the pet in z, at the pet position from this frame.
			Instantiate(expPrefab, new Vector3(curPurumiPosition.x,
			                                   curPurumiPosition.y,
			                                   curPurumiPosition.z - 0.1f), 
			                                   Quaternion.identity);
			
			// The pre-increment counts this orb before it is displayed.
			gVariables.OrbTextMesh.text = string.Empty+(++gVariables.gCurCoins);
			gVariables.OrbTextMesh.Commit();
			// As the count reaches 10, 100 and 1000, the orb icon steps left to make room for more
			// digits. Each layout has its own positions.
			if (Screen.width==1136 && Screen.height == 640)
			{
				if (gVariables.gCurCoins >= 1000) {
					Vector3 oiPos = gVariables.OrbImage.position;
					oiPos.x = 0.74f; gVariables.OrbImage.position = oiPos;
				}
				else if (gVariables.gCurCoins >= 100) {
					Vector3 oiPos = gVariables.OrbImage.position;
					oiPos.x = 0.87f; gVariables.OrbImage.position = oiPos;
				}
				else if (gVariables.gCurCoins >= 10) {
					Vector3 oiPos = gVariables.OrbImage.position;
					oiPos.x = 1.04f; gVariables.OrbImage.position = oiPos;
				}	
			}
			else if (Application.platform == RuntimePlatform.Android) {
				if (gVariables.gCurCoins >= 1000) {
					Vector3 oiPos = gVariables.OrbImage.position;
					oiPos.x = 0.59f; gVariables.OrbImage.position = oiPos;
				}
				else if (gVariables.gCurCoins >= 100) {
					Vector3 oiPos = gVariables.OrbImage.position;
					oiPos.x = 0.72f; gVariables.OrbImage.position = oiPos;
				}
				else if (gVariables.gCurCoins >= 10) {
					Vector3 oiPos = gVariables.OrbImage.position;
					oiPos.x = 0.89f; gVariables.OrbImage.position = oiPos;
				}	
			}
			else {
				if (gVariables.gCurCoins >= 1000) {
				Vector3 oiPos = gVariables.OrbImage.position;
				oiPos.x = 0.54f; gVariables.OrbImage.position = oiPos;
			}
			else if (gVariables.gCurCoins >= 100) {
				Vector3 oiPos = gVariables.OrbImage.position;
				oiPos.x = 0.67f; gVariables.OrbImage.position = oiPos;
			}
			else if (gVariables.gCurCoins >= 10) {
				Vector3 oiPos = gVariables.OrbImage.position;
				oiPos.x = 0.84f; gVariables.OrbImage.position = oiPos;
			}
			}
			
			// Light grows only outside a dash, magnet or laser, and only while it is below
			// gLightMax. Level 0 uses its own increment.
			if (gVariables.gDashPhase == 0 && gVariables.gSpecialPhase != 1 && !gPetStatus.laserPhase) {	//if dash is playing, do not add light
				if (gVariables.gLightStatus < gVariables.gLightMax) {
					gVariables.gLightStatus = (int)(gVariables.gLightStatus + ((gVariables.gCurPurumiLevel == 0)?gVariables.plusOverlayAtLv0:gVariables.plusOverlay));
					// The level is recomputed at once so the eat clip below uses the new level
					// row.
					gVariables.gCurPurumiLevel = (int)(gVariables.gLightStatus >= 10 ? gVariables.gLightStatus*0.1f : (gVariables.gLightStatus+5)*0.1f);
				}
				gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
			} else {
				// Otherwise the light snaps to the middle of its band. For example, 27 gives
				// (int)(2.7) × 10 + 5 = 25.
				gVariables.gLightStatus = (int)(gVariables.gLightStatus * 0.1f) * 10 + 5;
			}
		
			// Sets the orb icon scale to 40 on every orb collected.
			orbImage.localScale = new Vector3(40,40,1);
		} else if(_tag == "Monsters") {
			if (immortalPhase)	yield break;
			// During a laser or dash the monster is removed and the pet takes no damage.
			if(gPetStatus.laserPhase || gVariables.gDashPhase != 0) {
				Destroy(hit.gameObject,0.15f);
			}else {
				// Only at level 4 does the pet eat monsters, earning +25 points and +10 coins.
				if(gVariables.gCurPurumiLevel == 4) {	//eating monster
					if(respawnThings_tutorial.nStageIdx == 10)	respawnThings_tutorial.sec_cleared_5++;
					Instantiate(eatMonPrefab, new Vector3(curPurumiPosition.x,
					                                      curPurumiPosition.y,
					                                      curPurumiPosition.z - 0.1f),
					                                      Quaternion.identity);
					gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
					
					Destroy(hit.gameObject,0.15f);
					
					gVariables.gBonusPoints += 25;
					TextBonus.text = "+25"; TextBonus.Commit();
					TextBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
					gVariables.gCurCoins += 10;
					LunaBonus.text = "+10"; LunaBonus.Commit();
					LunaBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
					
					if (gameData.optionSfx == 0) audio.PlayOneShot (acEatMonster);
					Color chompColor = ChompImg.renderer.material.color;
					chompColor.a = 1;
					ChompImg.renderer.material.color = chompColor;
					// The chomp image stays visible for 0.5 s, after which this coroutine hides it
					// again.
					yield return new WaitForSeconds(0.5f);
					chompColor = ChompImg.renderer.material.color;
					chompColor.a = 0;
					ChompImg.renderer.material.color = chompColor;
					
				} else {
					if (gameData.optionSfx == 0) audio.PlayOneShot (acHitEnemy);
					// The monster is retagged so later contacts with it no longer match "Monsters"
					// and cannot deal damage again.
					gVariables.gfDmged_tutorial();

					hit.tag = "Hitted Monster";
				}
			}
		} else if(_tag == "EX magnet") {
			// EX pickups are ignored during a dash and stay in place.
			if (gVariables.gDashPhase != 0)	yield break;
			if(respawnThings_tutorial.nStageIdx == 12)	respawnThings_tutorial.sec_cleared_6++;
			
			gVariables.gSpecialPhase = 1;
			// Duration = gMagnetDuration + itemMagnet - 1. For example, 5 + 1 - 1 = 5 seconds,
			// counted down in Update.
			gVariables.gSPElapsed = gVariables.gMagnetDuration + gameData.itemMagnet -1;
			gVariables.gPurumiAbsorbAnim.Play();
			if (gameData.optionSfx == 0) audio.PlayOneShot (acMagnet);
			
			Destroy(hit.gameObject);
			curSpecialItem.renderer.material.mainTexture = curSImagnet;
			Vector3 csiPos = curSpecialItem.position;
			csiPos.z = -7;
			curSpecialItem.position = csiPos;
		} else if(_tag == "EX invisible") {
			if (gVariables.gDashPhase != 0)	yield break;
			if(respawnThings_tutorial.nStageIdx == 12)	respawnThings_tutorial.sec_cleared_6++;
			gVariables.gPurumiInvisFXAnim.Play();
			gVariables.gSpecialPhase = 4;
			// The invisible phase (4) switches both the pet and Pina to their invisible clips,
			// column 8.
			gVariables.gSPElapsed = gVariables.gInvisibleDuration + gameData.itemInvisible -1;
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][8]);
			gVariables.gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][8]);
			
			if (gameData.optionSfx == 0) audio.PlayOneShot (acInvisible);
			
			Destroy(hit.gameObject);
			curSpecialItem.renderer.material.mainTexture = curSIinvisible;
			Vector3 csiPos = curSpecialItem.position;
			csiPos.z = -7;
			curSpecialItem.position = csiPos;
		} else if(_tag == "EX takeall") {
			if (gVariables.gDashPhase != 0)	yield break;
			if(respawnThings_tutorial.nStageIdx == 12)	respawnThings_tutorial.sec_cleared_6++;
			// The take-all collider is brought to z -1 and made opaque for 0.2 s, with
			// TakeAllPhase set, then moved back to z 5.
			Vector3 tacPos = takeAllCollider.position;
			tacPos.z = -1;
			takeAllCollider.position = tacPos;
			Color tacColor = takeAllCollider.renderer.material.color;
			tacColor.a = 1;
			takeAllCollider.renderer.material.color = tacColor;
			gPetStatus.TakeAllPhase = true;
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
			if (gameData.optionSfx == 0) audio.PlayOneShot (acEatAll);
			
			Destroy(hit.gameObject);
			yield return new WaitForSeconds(0.2f);
			tacPos = takeAllCollider.position;
			tacPos.z = 5;
			takeAllCollider.position = tacPos;
			gPetStatus.TakeAllPhase = false;
		}
	}
	
	public static float getPurumiPositionY() {
		return curPurumiPosition.y;
	}

	/// <summary>
	/// Grants the reward for the chain colour in gContinuousCoinType: a gold chain gives the shield
	/// and a red chain gives the laser. Their effect delegates continue from there.
	/// </summary>
	public virtual void fMaxCombo() {
		if (gVariables.gContinuousCoinType == "Gold Orbs") {
			gPetStatus.gActiveShield = true;
			gVariables.gPurumiShieldAnim.Play("purumi_shield_fx");
			// When the start clip ends, fShieldFxDelegate plays the holding loop or the expire
			// clip.
			gVariables.gPurumiShieldAnim.animationCompleteDelegate = (sprite, clipId) => fShieldFxDelegate();
			if (gameData.optionSfx == 0) audio.PlayOneShot (shieldSound);
		} else if (gVariables.gContinuousCoinType == "Red Orbs") {
			gPetStatus.laserPhase = true;
			gVariables.gPurumiLaserAnim.Play("purumi_laser_fx");
			// When the laser clip ends, fLaserFxDelegate ends the laser and starts a short
			// immortal period.
			gVariables.gPurumiLaserAnim.animationCompleteDelegate = (sprite, clipId) => fLaserFxDelegate();
			if (gameData.optionSfx == 0) audio.PlayOneShot (acLaser);
		}
	}
	
	//shield fx
	public static void fShieldFxDelegate() {
		// The delegate stays registered, so each completed holding clip calls back here and the
		// loop repeats until the shield is inactive.
		if (gPetStatus.gActiveShield)	gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_holding");
		else {
			gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
			gVariables.gPurumiShieldAnim.animationCompleteDelegate = (sprite, clipId) => fShieldExpireFxDelegate();
		}
	}
	
	//laser fx
	public static void fLaserFxDelegate() {
		//need to temporary imortal
		gPetStatus.laserPhase = false;
		// The static method has no component of its own, so it starts the coroutine on the pet's
		// animated sprite.
		gVariables.gPurumiAnim.StartCoroutine(makePurumiImmortal());
	}

	//shed expire
	public static void fShieldExpireFxDelegate() {
		gVariables.gPurumiShieldAnim.Stop();
	}

	//Imortal phase
	public static IEnumerator makePurumiImmortal() {
		// Covers the 0.5 s after the laser ends, during which monster contacts are skipped.
		immortalPhase = true;
		yield return new WaitForSeconds(0.5f);
		immortalPhase = false;
		yield break;
	}

	/// <summary>
	/// Updates the combo display for cur ≥ 3 and plays a rising sound for counts 3–6. cur = 2 plays
	/// only the plain eat sound. At the maximum no sound plays here, and the count is reset. For
	/// example, with max 5: 2 is plain, 3 and 4 play their combo sounds, and 5 is silent here.
	/// </summary>
	public virtual void countCombo(int cur, int max, string tag) {
		if (cur > 2) {

			if (tag == "Gold Orbs") {
				combo_count_gold.text = "x"+cur;
				combo_count_gold.Commit();
				combo_count_gold_obj.localScale = new Vector3(1, 1, 1);	
			} else {
				combo_count_red.text = "x"+cur;
				combo_count_red.Commit();
				combo_count_red_obj.localScale = new Vector3(1, 1, 1);	
			}
			
			// The sound only plays when the count differs from the last one that played, so the
			// same count never repeats it.
			if (_curComboCount != cur) {
				_curComboCount = cur;
				if (cur == max)
					_curComboCount = 0;
				else {
					if (gameData.optionSfx == 0) {
					switch(cur) {
						case 3 : audio.PlayOneShot (eatLunaCombo3); break;
						case 4 : audio.PlayOneShot (eatLunaCombo4);; break;
						case 5 : audio.PlayOneShot (eatLunaCombo5);; break;
						case 6 :audio.PlayOneShot (eatLunaCombo6);; break;
						}
					}
				}
			}
		} else {
			if (gameData.optionSfx == 0) audio.PlayOneShot (eatLuna);
		}
	}
	
	/// <summary>
	/// Shows the name of the reward in the chain colour. OnTriggerEnter calls it after fMaxCombo.
	/// </summary>
	public virtual void castCombo (string tag) {

		if (tag == "Gold Orbs") {
			combo_text_gold.text = "BUBBLE SHIELD!"; combo_text_gold.Commit();
			combo_text_gold_obj.localScale = new Vector3(1, 1.1f, 1);	
		} else {
			combo_text_red.text = "FLAME THROWER!"; combo_text_red.Commit();
			combo_text_red_obj.localScale = new Vector3(1, 1.1f, 1);	
		}


	}
}
