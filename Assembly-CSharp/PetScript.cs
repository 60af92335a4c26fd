/*
 * Runs the player's pet each frame: it moves the pet along its bob, dash and slide paths, advances
 * distance, score and the progress bar, and handles collisions with orbs, monsters, weapons and
 * pickup items. Start caches animators, transforms and text meshes into shared static gVariables
 * fields and resets the run counters, so it must run before Update or any of the static animation
 * callbacks that read those fields. Update reads shared phase values (pause, game over, dash
 * phase, special phase, purangi phase) to choose what to move and which timers to tick, and
 * OnTriggerEnter and the pickups write them. Dash, shield and laser effects chain through
 * animation-complete delegates that step gDashPhase from 1 to 2 to 3, and Update brings phase 3
 * back to 0. An integer light status is turned into a pet level from 0 to 4, which picks the row
 * of aPurumiStatus played each time a pet clip completes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PetScript : MonoBehaviour {
	
	/// <summary>
	/// Stage length that gCurPos is measured against; Update reloads it from hMaps or hSurvivalMap
	/// each unpaused frame so a stage change is picked up.
	/// </summary>
	public float totalTime;						// current map

	// gameobjects
	public Transform expPrefab;
	public Transform eatMonPrefab;
	public Transform purumiSet;
	public GameObject purumiBreathLeft;
	public GameObject purumiBreathRight;
	public Transform takeAllCollider;
	public Transform orbImage;
	public Transform particle_gold;
	public Transform particle_red;
	public Transform curSpecialItem;
	public Texture2D curSImagnet;
	public Texture2D curSIinvisible;
	public Texture2D curSIlightKeeper;
	public Texture2D curSIslow;
	
	// audio clips
	public AudioClip eatLuna;
	public AudioClip eatLunaCombo3;
	public AudioClip eatLunaCombo4;
	public AudioClip eatLunaCombo5;
	public AudioClip eatLunaCombo6;
	public AudioClip shieldSound;
	public AudioClip acLaser;
	public AudioClip acMagnet;
	public AudioClip acSlow;
	public AudioClip acEatAll;
	public AudioClip acInvisible;
	public AudioClip acLightKeeper;
	public AudioClip acDashO;
	public AudioClip acDashB;
	public AudioClip acHitEnemy;
	public AudioClip acEatMonster;
	public AudioClip acBlackgonWarning;
	public AudioClip acStageClear;
	
	// animation
	public GameObject dash_fx_blue_ol;
	public GameObject dash_fx_blue_ul;
	public GameObject dash_fx_orange_ol;
	public GameObject dash_fx_orange_ul;
	public GameObject dash_fx_saveme_ol;
	public GameObject enemy_death_fx;
	public GameObject shieldfx;
	public GameObject absorbfx;
	public GameObject laserfx;
	public GameObject invisiblefx;
	public GameObject lvlupNdown;
	public GameObject slowfx;
	public GameObject lightkeeperfx;
	public Transform ChompImg;
	
	// distance
	public GameObject dist_face;
	public Transform dist_bg_green;
	public GameObject dist_bg_blue;
	/// <summary>
	/// Sign of the bob step, +1 or -1, flipped when deltaY reaches deltaYMax or deltaYMin.
	/// </summary>
	public int directionY = 1;
	public Texture2D pinaFace_victory;
	public Texture2D pinaFace_default;
	public Texture2D pinaFace_defeat;
	
	// local variable
	private int curLevel = 1;				// level last handled in Update, so a level change is acted on once
	private float curDist;
	private float deltaTime;
	/// <summary>
	/// Level the animation callback last showed; comparing it with gCurPurumiLevel decides the
	/// level up/down effect and score colour. It is static because animCompleteDelegate is static.
	/// </summary>
	public static int curPurumiLvl = 1;
	private Vector3 position;
	
	public static float deltaYMax = 0.05f;
	/// <summary>
	/// Left at its default of 0, so the bob runs between 0 and deltaYMax.
	/// </summary>
	public static float deltaYMin;
	/// <summary>
	/// Current bob offset added to the pet's y while the game runs.
	/// </summary>
	public static float deltaY;
	/// <summary>
	/// Downward offset used in place of the bob after a failure; only grows more negative.
	/// </summary>
	public static float deltaYFail;
	/// <summary>
	/// Pet position cached at the top of each Update so static callbacks and getPurumiPositionY can
	/// read it.
	/// </summary>
	public static Vector3 curPurumiPosition;
	/// <summary>
	/// Shop item level subtracted from the combo length. For example, with a maximum of 7 and a
	/// level of 2, the fifth same-colour orb in a row completes the combo.
	/// </summary>
	private int comboItemLevel;
	/// <summary>
	/// Set when the light keeper effect starts so Update stops it once, after gSpecialPhase leaves
	/// 3.
	/// </summary>
	private bool isLightKeepingPhase;
	/// <summary>
	/// Set when the slow effect starts so Update stops it once, after gSpecialPhase leaves 2.
	/// </summary>
	private bool isSlowPhase;

	// animation status: condition: |idle, drop|, |current level|
	public static string[][] aPurumiStatus = new string[][]{
		new string[]{"purumi_lv0_absorb","purumi_lv0_dmg","purumi_lv0_eat","purumi_lv0_failed","purumi_lv0_neardeath",
		"purumi_lv0_lvlup","purumi_lv0_slow","purumi_lv0_laser","purumi_lv0_invisible"},
		new string[]{"purumi_lv1_absorb","purumi_lv1_dmg","purumi_lv1_eat","purumi_lv1_failed","purumi_lv1_fly",
		"purumi_lv1_lvlup","purumi_lv1_slow","purumi_lv1_laser","purumi_lv1_invisible"},
		new string[]{"purumi_lv2_absorb","purumi_lv2_dmg","purumi_lv2_eat","purumi_lv2_failed","purumi_lv2_fly",
		"purumi_lv2_lvlup","purumi_lv2_slow","purumi_lv2_laser","purumi_lv2_invisible"},
		new string[]{"purumi_lv3_absorb","purumi_lv3_dmg","purumi_lv3_eat","purumi_lv3_failed","purumi_lv3_fly",
		"purumi_lv3_lvlup","purumi_lv3_slow","purumi_lv3_laser","purumi_lv3_invisible"},
		new string[]{"purumi_lv4_absorb","purumi_lv4_dmg","purumi_lv4_eat","purumi_lv4_failed","purumi_lv4_fly",
		"purumi_lv4_lvlup","purumi_lv4_slow","purumi_lv4_laser","purumi_lv4_invisible"}			
	};
	/// <summary>
	/// Static copies of the underlayer dash effects so the static dash delegates can set their
	/// depth.
	/// </summary>
	public static GameObject dash_orange_ul_gameobject;
	public static GameObject dash_blue_ul_gameobject;

	/// <summary>
	/// True for 0.5 seconds after makePurumiImmortal starts; monster and enemy weapon hits are
	/// ignored meanwhile.
	/// </summary>
	public static bool immortalPhase;
	
	// local bonus text
	public tk2dTextMesh TextBonus;			// physical bonus points
	public tk2dTextMesh LunaBonus;			// luna
	public Transform TextBonusObj;
	public Transform LunaBonusObj;
	
	// counting combo
	public tk2dTextMesh combo_count_red;
	public Transform combo_count_red_obj;
	public tk2dTextMesh combo_count_gold;
	public Transform combo_count_gold_obj;
	public tk2dTextMesh combo_text_red;
	public Transform combo_text_red_obj;
	public tk2dTextMesh combo_text_gold;
	public Transform combo_text_gold_obj;
	/// <summary>
	/// Last combo count that played its sound, so a count is not voiced twice; reset to 0 when a
	/// streak restarts or a full combo lands.
	/// </summary>
	private int _curComboCount;

	/// <summary>
	/// Position in the later-part stage order used by clearStage in survival; reset to 0 by Start
	/// and at each part wrap.
	/// </summary>
	private int idx_inf;
	/// <summary>
	/// Row of hSurvivalMap.overlay_inf whose values set light loss and gain for the next survival
	/// stage.
	/// </summary>
	private int overlay_type;
	public tk2dTextMesh StageCleared;
	
	/// <summary>
	/// -11 is the "not yet recorded" marker; any value under -10 makes Update capture the face
	/// position as the blue bar's start.
	/// </summary>
	private float purangi_started_pos = -11f;
	
	public Transform PurangiBtn;
	public Transform PauseBtn;
	public Transform BonusScore;
	public Transform BonusLuna;
	public Transform TextScore;
	public Transform TextOrb;
	public Transform PurangiStart;
	private Transform trans;
	/// <summary>
	/// Monsters eaten this run at level 4; drives the two eating achievements.
	/// </summary>
	private int eatPetCount;
	public GameObject cloudObj;
	/// <summary>
	/// Static flag other code can raise; Update consumes it by calling stg3death once and clearing
	/// it.
	/// </summary>
	public static bool pinaHitted;
	public Transform wOut;
	/// <summary>
	/// Remembers that the pause branch stopped the pet, so the resume block runs only once after
	/// unpausing.
	/// </summary>
	private bool isPaused;
	
	public void Start () {
		// Keeps the device screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		trans = this.transform;
		gVariables.OrbImage = orbImage;
		gVariables.OrbTextMesh = (tk2dTextMesh)TextOrb.gameObject.GetComponent(typeof(tk2dTextMesh));
		// position setting
		if(Screen.width == 1136 && Screen.height == 640) {
			PurangiBtn.position = new Vector3(-1.545f, PurangiBtn.position.y, PurangiBtn.position.z);
			PurangiStart.position = new Vector3(0.05f, PurangiStart.position.y, PurangiStart.position.z);
			PauseBtn.position = new Vector3(1.575f, PauseBtn.position.y, PauseBtn.position.z);
			TextScore.position = new Vector3(-1.65f, TextScore.position.y, TextScore.position.z);
			TextOrb.position = new Vector3(1.68f, TextOrb.position.y, TextOrb.position.z);
			BonusLuna.position = new Vector3(1.68f, BonusLuna.position.y, BonusLuna.position.z);
			BonusScore.position = new Vector3(-1.65f, BonusScore.position.y, BonusScore.position.z);
			gVariables.OrbImage.position = new Vector3(1.13f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
		} else if(Application.platform == RuntimePlatform.Android) {
			PurangiBtn.position = new Vector3(-1.395f, PurangiBtn.position.y, PurangiBtn.position.z);
			PurangiStart.position = new Vector3(0.2f, PurangiStart.position.y, PurangiStart.position.z);
			PauseBtn.position = new Vector3(1.425f, PauseBtn.position.y, PauseBtn.position.z);
			TextScore.position = new Vector3(-1.5f, TextScore.position.y, TextScore.position.z);
			TextOrb.position = new Vector3(1.53f, TextOrb.position.y, TextOrb.position.z);
			BonusLuna.position = new Vector3(1.53f, BonusLuna.position.y, BonusLuna.position.z);
			BonusScore.position = new Vector3(-1.5f, BonusScore.position.y, BonusScore.position.z);
			gVariables.OrbImage.position = new Vector3(0.98f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
		} else {
			gVariables.OrbImage.position = new Vector3(0.93f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
		}
		
		// Blank until clearStage writes its text in story mode.
		StageCleared.text = string.Empty;
		StageCleared.Commit();
		
		gVariables.stControl = stageControl.GetInstance();
		// The callback is set before Play so every finished pet clip chooses the next clip from
		// the current phase and level.
		gVariables.gPurumiAnim = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiAnim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(animCompleteDelegate);
		gVariables.gPurumiAnim.Play();
		
		// These gVariables fields are reached through the class and would otherwise keep values
		// from the previous run.
		deltaY = 0;
		deltaYFail =0;
		gVariables.shieldTime = 0;
		gVariables.gSPElapsed = 0;
		gVariables.gDashPhase = 0;
		gVariables.gIsBlueDash = false;
		gVariables.gCurPos = 0;
		gVariables.gTotalDist_inf = 0;
		gVariables.gPMode = 0;
		gVariables.gCurCoins = 0;
		gVariables.gBonusPoints = 0;
		gVariables.currentPart = 0;
		
		// Column 4 of the current stage's hMaps row is the length; Update reloads it each frame.
		totalTime = hMaps.stages[gVariables.stControl.getCurStage()][4];
		
		// Caching the animators in shared fields lets the static delegates and other scripts
		// control these effects.
		gVariables.gPurumiDashBolAnim = (tk2dAnimatedSprite)dash_fx_blue_ol.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiDashBulAnim = (tk2dAnimatedSprite)dash_fx_blue_ul.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiDashOolAnim = (tk2dAnimatedSprite)dash_fx_orange_ol.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiDashOulAnim = (tk2dAnimatedSprite)dash_fx_orange_ul.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiDashSolAnim = (tk2dAnimatedSprite)dash_fx_saveme_ol.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiShieldAnim = (tk2dAnimatedSprite)shieldfx.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiLaserAnim = (tk2dAnimatedSprite)laserfx.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiAbsorbAnim = (tk2dAnimatedSprite)absorbfx.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gPurumiInvisFXAnim = (tk2dAnimatedSprite)invisiblefx.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.lvlupNdownAnim = (tk2dAnimatedSprite)lvlupNdown.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.slowfxAnim = (tk2dAnimatedSprite)slowfx.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.lightKeeperfxAnim = (tk2dAnimatedSprite)lightkeeperfx.GetComponent(typeof(tk2dAnimatedSprite));
				
		gVariables.gEnemyDeathAnim = (tk2dAnimatedSprite)enemy_death_fx.GetComponent(typeof(tk2dAnimatedSprite));
		gVariables.gEnemyDeathTransform = enemy_death_fx.transform;
		
		gVariables.gGoldParticle = particle_gold.transform;
		gVariables.gRedParticle = particle_red.transform;
		// Static copies used by the static dash delegates.
		dash_orange_ul_gameobject = dash_fx_orange_ul;
		dash_blue_ul_gameobject = dash_fx_blue_ul;
		
		gVariables.gMaxGoldCombo = 0;
		gVariables.gMaxRedCombo = 0;
		gVariables.gMaxGoldgonTime = 0;
		
		// Story mode shows the progress bar: normal face, and the blue bar stays hidden until a
		// purangi phase.
		if(!gVariables.stControl.getIsSurvival()) {
			dist_face.renderer.material.mainTexture = pinaFace_default;
			
			// init distance
			dist_bg_blue.SetActive(false);
		}
		
		// Matches gCurPurumiLevel, curLevel and light status 15 below, so no level-change effect
		// fires on the first frame.
		curPurumiLvl = 1;
		
		gVariables.ScoreTextMesh = (tk2dTextMesh)TextScore.gameObject.GetComponent(typeof(tk2dTextMesh));
		// Same colour animCompleteDelegate uses for level 1.
		gVariables.ScoreTextMesh.color = new Color(0.3059f, 0.7608f, 0.949f);
		gVariables.ScoreTextMesh.text = "0";
		gVariables.ScoreTextMesh.Commit();
		
		gVariables.orbIcon = orbImage;
		
		// Depth 7 is the resting place of the special item icon; pickups move it to -7 while their
		// phase lasts.
		curSpecialItem.position = new Vector3(curSpecialItem.position.x, curSpecialItem.position.y, 7);
		
		gVariables.TextBonus = TextBonus;
		gVariables.LunaBonus = LunaBonus;
		gVariables.TextBonusObj = TextBonusObj;
		gVariables.LunaBonusObj = LunaBonusObj;
		
		gVariables.gCurPurumiLevel = 1;
		// High value so the sinking check in the game-over branch stays false until another script
		// lowers it.
		gVariables.failedPositionY = 999.99f;
		
		// 15 is at least 10, so the level is (int)(15 * 0.1) = 1.
		gVariables.gLightStatus = 15;
		
		idx_inf = 0;
		eatPetCount = 0;
	}
	
	
	public void Update () {
		// Working copy of the set's position; the running branch edits it and writes it back to
		// purumiSet and the pet.
		position = purumiSet.position;
		curPurumiPosition = trans.position;
		deltaTime = Time.deltaTime;
		
		// Handled before the pause check so a hit raised by another script shows its effect even
		// while paused.
		if(pinaHitted) {
			stg3death();
			pinaHitted = false;
		}

		// Pauses each effect that is playing, hides the breath objects and stops the pet clip;
		// isPaused marks that resume work is owed.
		if(gVariables.gIsPauseMode) {
			if(gVariables.gPurumiLaserAnim.Playing)
				gVariables.gPurumiLaserAnim.Pause();
			if(gVariables.gPurumiAbsorbAnim.Playing)
				gVariables.gPurumiAbsorbAnim.Pause();
			if(gVariables.gPurumiShieldAnim.Playing)
				gVariables.gPurumiShieldAnim.Pause();
			if(gVariables.lightKeeperfxAnim.Playing)
				gVariables.lightKeeperfxAnim.Pause();
			if(gVariables.slowfxAnim.Playing)
				gVariables.slowfxAnim.Pause();
			if(gVariables.gPurumiDashBolAnim.Playing)
				gVariables.gPurumiDashBolAnim.Pause();
			if(gVariables.gPurumiDashOolAnim.Playing)
				gVariables.gPurumiDashOolAnim.Pause();
			if(gVariables.gPurumiDashBulAnim.Playing)
				gVariables.gPurumiDashBulAnim.Pause();
			if(gVariables.gPurumiDashOulAnim.Playing)
				gVariables.gPurumiDashOulAnim.Pause();
			
			purumiBreathLeft.SetActive(false);
			purumiBreathRight.SetActive(false);
			gVariables.gPurumiAnim.Stop();
			
			isPaused = true;
		} else {
			// resume
			if(!gVariables.gPurumiAnim.Playing && isPaused) {
				gVariables.gPurumiLaserAnim.Resume();
				gVariables.gPurumiAbsorbAnim.Resume();
				gVariables.gPurumiShieldAnim.Resume();
				gVariables.lightKeeperfxAnim.Resume();
				gVariables.slowfxAnim.Resume();
				gVariables.gPurumiDashBolAnim.Resume();
				gVariables.gPurumiDashBulAnim.Resume();
				gVariables.gPurumiDashOolAnim.Resume();
				gVariables.gPurumiDashOulAnim.Resume();
					
				purumiBreathLeft.SetActive(true);
				purumiBreathRight.SetActive(true);
				gVariables.gPurumiAnim.Play();
				
				isPaused = false;
			}
			
			// check
			if(gVariables.stControl.getIsSurvival()) {
				if(totalTime != hSurvivalMap.stages_inf[gVariables.currentStage])
					totalTime = hSurvivalMap.stages_inf[gVariables.currentStage];
			} else {
				if(totalTime != hMaps.stages[gVariables.stControl.getCurStage()][4])
					totalTime = hMaps.stages[gVariables.stControl.getCurStage()][4];
			}

			// game over
			if(gVariables.gIsGameOver) {
				// A running laser is cut off when the game ends.
				if(gPetStatus.laserPhase == true) {
					gPetStatus.laserPhase = false;
					gVariables.gPurumiLaserAnim.SetFrame(0);
					gVariables.gPurumiLaserAnim.Stop();
				}
				
				curSpecialItem.position = new Vector3(curSpecialItem.position.x, curSpecialItem.position.y, 7);
				// Restores full opacity in case the icon was mid-blink.
				Color tempCol = curSpecialItem.renderer.material.color;
				tempCol.a = 1;
                curSpecialItem.renderer.material.color = tempCol;
				
				// Sinks 0.5 units per second while above failedPositionY; at 60 frames per second
				// that is about 0.0083 per frame.
				if(gVariables.gIsFailed)
					if(curPurumiPosition.y > gVariables.failedPositionY)
						deltaYFail -= (deltaTime * 0.5f);
						
				purumiBreathLeft.SetActive(false);
				purumiBreathRight.SetActive(false);
					
				// The bob is not applied after game over; only the sinking offset is.
				trans.position = new Vector3(position.x, position.y + deltaYFail, position.z);
				
				// pina death
				if(!gVariables.stControl.getIsSurvival()
					&& dist_face.renderer.material.mainTexture == pinaFace_default) {
					dist_face.renderer.material.mainTexture = pinaFace_defeat;
				}

				// Slides the set right at 1 unit per second until it passes normalPurumiX, then
				// snaps to it and ends the purangi slide.
				if(position.x < gVariables.normalPurumiX) {
					purumiSet.position = new Vector3(purumiSet.position.x + 1f * Time.deltaTime, purumiSet.position.y, purumiSet.position.z);
				} else {
					if(position.x != gVariables.normalPurumiX) {
						position.x = gVariables.normalPurumiX;
						gVariables.gPurangiPhase = false;
						purumiSet.position = new Vector3(position.x, position.y, position.z);
						trans.position = new Vector3(position.x, position.y + deltaY, position.z);
					}
				}

			} else { // game proceeding...
				
				// Hides the cloud in base stage 8 while running; stg3death shows it again.
				if(gVariables.stControl.getBaseStage() == 8) {
					if(cloudObj.active)
						cloudObj.SetActive(false);
				}
				
				purumiBreathLeft.SetActive(true);
				purumiBreathRight.SetActive(true);
				
				if(!gVariables.stControl.getIsSurvival()
					&& dist_face.renderer.material.mainTexture == pinaFace_defeat) {
					dist_face.renderer.material.mainTexture = pinaFace_default;
				}
				
				// Dash phase 2 moves right by lvlupMovingSpeed per frame, not scaled by frame
				// time, until lvlupPurumiX. Speed rises 0.2 per frame until it is at least 4, so
				// from 2.6 it takes about seven frames.
				if(gVariables.gDashPhase == 2) { // goes right and blink
					if(position.x < gVariables.lvlupPurumiX) {
						position.x += gVariables.lvlupMovingSpeed;
					}
					
					if(gVariables.gCurSpeed < 4)			// dash-orange : before map speed is decreased, x4 is maintained
						gVariables.gCurSpeed += 0.2f;
						
					// Keeps the underlayer dash effects 0.001 behind the pet in z as the pet's
					// depth changes.
					float curDashFxPosZ = curPurumiPosition.z + 0.001f;
					dash_orange_ul_gameobject.transform.position = new Vector3(dash_orange_ul_gameobject.transform.position.x,
						dash_orange_ul_gameobject.transform.position.y, curDashFxPosZ);
					dash_blue_ul_gameobject.transform.position = new Vector3(dash_blue_ul_gameobject.transform.position.x,
						dash_blue_ul_gameobject.transform.position.y, curDashFxPosZ);
				} else if(gVariables.gDashPhase == 3) {
					// Dash phase 3 returns left; on arrival the dash ends, blue dash is cleared,
					// the absorb effect stops and a 0.5 second immortality starts.
					if(position.x > gVariables.normalPurumiX) {
						position.x -= gVariables.lvlupMovingSpeed;
					} else {
						gVariables.gDashPhase = 0;
						gVariables.gIsBlueDash = false;
						
						gVariables.gPurumiAbsorbAnim.SetFrame(0);
						gVariables.gPurumiAbsorbAnim.Stop();
						
						StartCoroutine(makePurumiImmortal());		// return normal state, stay immortalPhase before 0.5s
					}
					
					// Normal speed is restored only when purangi is off; otherwise the purangi
					// speed is kept.
					if(gVariables.purangiPhase == 0)
						gVariables.gCurSpeed = gVariables.gNormalSpeed;
						
					// Snaps light status to the middle of its level band, e.g. 37 becomes (int)3.7
					// * 10 + 5 = 35; this runs every frame of phase 3.
					gVariables.gLightStatus = ((int)(gVariables.gLightStatus * 0.1f) * 10) + 5;
				}
				
				// purangi
				if(gVariables.gPurangiPhase) {
					if(position.x < gVariables.normalPurumiX) {
						position.x += 1f * Time.deltaTime;
					} else {
						if(position.x != gVariables.normalPurumiX) {
							position.x = gVariables.normalPurumiX;
							gVariables.gPurangiPhase = false;
						}
					}	
				}
				
				// Shield lasts gShieldDuration seconds of running time; on expiry the expire clip
				// plays and its delegate stops the animator.
				if(gPetStatus.gActiveShield) {
					gVariables.shieldTime += Time.deltaTime;
					
					if(gVariables.shieldTime >= gVariables.gShieldDuration) {
						gVariables.shieldTime = 0;
						gPetStatus.gActiveShield = false;
						gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
						gVariables.gPurumiShieldAnim.animationCompleteDelegate = delegate { fShieldExpireFxDelegate(); };
					}
				}
				
				// countdown special phase
				if(gVariables.gSpecialPhase > 0) {
					gVariables.gSPElapsed -= Time.deltaTime;
					
					if(gVariables.gSPElapsed <= 0) {
						gVariables.gSPElapsed = 0;
						
						// Only the magnet phase stops the absorb effect here.
						if(gVariables.gSpecialPhase == 1) {
							gVariables.gPurumiAbsorbAnim.SetFrame(0);
							gVariables.gPurumiAbsorbAnim.Stop();
						}
						
						gVariables.gSpecialPhase = 0;
						
						// Returns the icon to depth 7 at full opacity when the phase ends.
						curSpecialItem.position = new Vector3(curSpecialItem.position.x, curSpecialItem.position.y, 7);
						Color tempCol = curSpecialItem.renderer.material.color;
						tempCol.a = 1;
		                curSpecialItem.renderer.material.color = tempCol;
					} else {
						// In the last 2 seconds the icon blinks: alpha = sin(t * 25) + 1, between
						// 0 and 2. At t = 1.0, sin(25) is about -0.13, giving about 0.87.
						if(gVariables.gSPElapsed <= 2f) {
							Color tempCol = curSpecialItem.renderer.material.color;
							tempCol.a = Mathf.Sin(gVariables.gSPElapsed * 25) + 1;
			                curSpecialItem.renderer.material.color = tempCol;
						} else {
							Color tempCol = curSpecialItem.renderer.material.color;
							tempCol.a = 1f;
			                curSpecialItem.renderer.material.color = tempCol;
						}
					}
				}
				// Because of the else-if, at most one of these two effects is stopped per frame;
				// the other stops the next frame.
				if(isLightKeepingPhase && gVariables.gSpecialPhase != 3) {
					gVariables.lightKeeperfxAnim.Play("purumi_blank");
					gVariables.lightKeeperfxAnim.Stop();
					isLightKeepingPhase = false;
				} else if(isSlowPhase && gVariables.gSpecialPhase != 2){
					gVariables.slowfxAnim.Play("purumi_blank");
					gVariables.slowfxAnim.Stop();		
					isSlowPhase = false;
				}
				
				// y-movement
				deltaY += directionY * 0.005f;
				if(deltaY > deltaYMax) {
					deltaY = deltaYMax;
					directionY = -1;
				} else if(deltaY < deltaYMin) {
					deltaY = deltaYMin;
					directionY = 1;
				}
				
				// Depth follows height: z = y - 0.93, so y = 0.5 gives z = -0.43 and a higher pet
				// sits further back.
				position.z = -1 * (1f - (position.y + 0.07f));
				purumiSet.position = new Vector3(position.x, position.y, position.z);
				trans.position = new Vector3(position.x, position.y + deltaY, position.z);
				
				// purum face
				if(gVariables.gCurPurumiLevel == 4)
					gVariables.gPMode += deltaTime;
		
		
				/////// dist ///////
				if(!gVariables.isDashNBoss) {
					// Distance only advances until the pet is 3 units past the stage end, or
					// while purangi is off; in purangi the pet stops 3 units past the end.
					if((gVariables.gCurPos - 3f) <= totalTime || gVariables.purangiPhase == 0) {
						// gCurPos is the distance within the current stage and is reset by
						// clearStage; gTotalDist_inf is the run total used for score and
						// achievements.
						gVariables.gCurPos += deltaTime * gVariables.gCurSpeed;
						gVariables.gTotalDist_inf += deltaTime * gVariables.gCurSpeed;
						
						if(gVariables.stControl.getIsSurvival()) {
							// These are reported again every frame once the distance is past each
							// threshold.
							if((gVariables.gTotalDist_inf >= 60)) {
								ControlGameCenter.reportAchievement("achievement_18");
							}
							if((gVariables.gTotalDist_inf >= 300)) {
								ControlGameCenter.reportAchievement("achievement_19");
							}
							if((gVariables.gTotalDist_inf >= 600)) {
								ControlGameCenter.reportAchievement("achievement_20");
							}
						}
					}
				}
				
				// Score is the whole part of total distance times gDistanceScorePerSec plus bonus
				// points; with a rate of 10, distance 120.7 and bonus 50 it shows 1257.
				gVariables.ScoreTextMesh.text = string.Empty + ((int) (gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints);
				gVariables.ScoreTextMesh.Commit();
				
				if(!gVariables.stControl.getIsSurvival()) {
					
					// The first 0.5 units are ignored; after that the fraction is (pos - 0.5) /
					// totalTime. With totalTime 60 and pos 30.5 it is 0.5, so the face is at x 0
					// and the green bar at x -0.465 with width 92.5.
					if(gVariables.gCurPos < 0.5f) {
						curDist = 0;
					} else {
						curDist = (gVariables.gCurPos - 0.5f) / totalTime;
					}
						
					dist_face.transform.position = new Vector3(1.8f * (curDist - 0.5f), dist_face.transform.position.y,
						dist_face.transform.position.z);
					
					dist_bg_green.position = new Vector3((curDist * 0.93f) - 0.93f, dist_bg_green.position.y, dist_bg_green.position.z);
					dist_bg_green.localScale = new Vector3(curDist * 185, 2, 1);
					
					if(gVariables.purangiPhase != 0) {
						// The blue bar marks distance covered during purangi: its start is
						// captured on the first frame, then it is centred halfway to the face with
						// width (face - start) * 100. Once the face reaches 0.9 it stops updating.
						dist_bg_blue.SetActive(true);
						if(purangi_started_pos < -10) {		// init, start position of blue bar
							purangi_started_pos = dist_face.transform.position.x;
							
							dist_bg_blue.transform.position = new Vector3(purangi_started_pos, dist_bg_blue.transform.position.y,
								dist_bg_blue.transform.position.z);
							dist_bg_blue.transform.localScale = new Vector3(1, 2, 1);
						} else if(dist_face.transform.position.x < 0.9f) {
							dist_bg_blue.transform.position = new Vector3(purangi_started_pos + ((dist_face.transform.position.x
								- purangi_started_pos) * 0.5f), dist_bg_blue.transform.position.y, dist_bg_blue.transform.position.z);
							dist_bg_blue.transform.localScale = new Vector3((dist_face.transform.position.x
								- purangi_started_pos) * 100, 2, 1);
						}
					} else {	// no purangi
						// Resets the marker so the next purangi records a new start.
						purangi_started_pos = -11f;
						dist_bg_blue.SetActive(false);
					}
					
					// A green bar x above 0 means the fraction passed 1; the bar and face are
					// clamped at the end and the victory face is shown.
					if(dist_bg_green.position.x > 0) {
						dist_face.transform.position = new Vector3(0.9f, dist_face.transform.position.y, dist_face.transform.position.z);
						dist_bg_green.position = new Vector3(0, dist_bg_green.position.y, dist_bg_green.position.z);
						dist_bg_green.localScale = new Vector3(185, 2, 1);
						dist_face.renderer.material.mainTexture = pinaFace_victory;
					}
				}
				
				// More than 5 units past the end: a dash is forced into its return phase and the
				// stage clears; with no dash and purangi off, a living boss counts as a hit and
				// otherwise the stage clears.
				if((gVariables.gCurPos - 5f) > totalTime) {
					if(gVariables.gDashPhase > 0) {
						gVariables.gDashPhase = 3;
						
						gVariables.gPurumiDashOulAnim.SetFrame(0);
						gVariables.gPurumiDashOulAnim.Stop();
						gVariables.gPurumiDashBulAnim.SetFrame(0);
						gVariables.gPurumiDashBulAnim.Stop();
						gVariables.gPurumiAbsorbAnim.SetFrame(0);
						gVariables.gPurumiAbsorbAnim.Stop();
						
						clearStage();
					} else if(gVariables.purangiPhase == 0) {
						
						// Each living boss case moves wOut to depth -9, sets SaveMe.remainTime to
						// 5 and applies damage; only boss 1 also calls stg3death.
						if(gVariables.bossPhase == 1
							&& ControlVulture.health > 0) {
							wOut.position = new Vector3(wOut.position.x, wOut.position.y, -9);
							if(gVariables.bossPhase > 0)
								SaveMe.remainTime = 5f;
							gVariables.gfDmged();
							stg3death();
						} else if(gVariables.bossPhase == 2
							&& ControlRhino.health > 0) {
							wOut.position = new Vector3(wOut.position.x, wOut.position.y, -9);
							if(gVariables.bossPhase > 0)
								SaveMe.remainTime = 5f;
							gVariables.gfDmged();
						} else if(gVariables.bossPhase == 3
							&& ControlBear.health > 0) {
							wOut.position = new Vector3(wOut.position.x, wOut.position.y, -9);
							if(gVariables.bossPhase > 0)
								SaveMe.remainTime = 5f;
							gVariables.gfDmged();
						} else {
							/////// CLEAR STAGE //////
							clearStage();
						}
					}
				} else if((gVariables.gCurPos - 3f) > totalTime) {
					// Between 3 and 5 units past the end the overlay is locked.
					ControlOverlay.lockOverlay = true;
				}

				
				
				// purum level up/down
				gVariables.gCurPurumiLevel = gVariables.gLightStatus >= 10 ? (int)(gVariables.gLightStatus * 0.1f) : (int)((gVariables.gLightStatus
					+ 5) * 0.1f);
				// Only the first frame of a level change runs this; the warning plays on reaching
				// level 0 and the breath objects move for levels 3 and up.
				if(gVariables.gCurPurumiLevel != curLevel) {
					curLevel = gVariables.gCurPurumiLevel;
					
					// lv0 warning
					if(curLevel == 0 && gameData.optionSfx == 0)
						audio.PlayOneShot(acBlackgonWarning);
					
					if(curLevel >= 3) {
						purumiBreathLeft.transform.position = new Vector3(-0.53f, purumiBreathLeft.transform.position.y,
							purumiBreathLeft.transform.position.z);
						purumiBreathRight.transform.position = new Vector3(-0.675f, purumiBreathRight.transform.position.y,
							purumiBreathRight.transform.position.z);
					} else {
						purumiBreathLeft.transform.position = new Vector3(-0.595f, purumiBreathLeft.transform.position.y,
							purumiBreathLeft.transform.position.z);
						purumiBreathRight.transform.position = new Vector3(-0.741f, purumiBreathRight.transform.position.y,
							purumiBreathRight.transform.position.z);
					}
				}
				
				// achievement
				if(gVariables.gCurCoins > 200)
					ControlGameCenter.reportAchievement("achievement_01");
				if(gVariables.gCurCoins > 400)
					ControlGameCenter.reportAchievement("achievement_02");
				if(gVariables.gCurCoins > 600)
					ControlGameCenter.reportAchievement("achievement_03");
				// Builds up time spent at level 4 for the run's results.
				if(gVariables.gCurPurumiLevel == 4)
					gVariables.gMaxGoldgonTime += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Runs when a pet clip completes. It plays the level up or down effect and recolours the score
	/// when the level has changed, stops the absorb effect unless a magnet or blue dash is active,
	/// then queues the next clip by priority: dash, laser, invisible, slow, magnet, then the idle
	/// loop.
	/// </summary>
	public static void animCompleteDelegate (tk2dAnimatedSprite sprite, int clipId) {
		if(curPurumiLvl != gVariables.gCurPurumiLevel) {
			if(curPurumiLvl < gVariables.gCurPurumiLevel) {
				gVariables.lvlupNdownAnim.Play("purumi_lvlup_fx");
				curPurumiLvl = gVariables.gCurPurumiLevel;
			} else if(curPurumiLvl > gVariables.gCurPurumiLevel) {
				gVariables.lvlupNdownAnim.Play("purumi_lvldwn_fx");
				curPurumiLvl = gVariables.gCurPurumiLevel;
			}
			
			switch(curPurumiLvl) {
				case 0:
					gVariables.ScoreTextMesh.color = new Color(0.6196f, 0.6196f, 0.6196f);
					break;
				case 1:
					gVariables.ScoreTextMesh.color = new Color(0.3059f, 0.7608f, 0.949f);
					break;
				case 2:
					gVariables.ScoreTextMesh.color = new Color(0.0314f, 0.851f, 0.0941f);
					break;
				case 3:
					gVariables.ScoreTextMesh.color = new Color(0.851f, 0.2824f, 0.1137f);
					break;
				case 4:
					gVariables.ScoreTextMesh.color = new Color(0.8667f, 0.8235f, 0.102f);
					break;
			}
			
			gVariables.ScoreTextMesh.Commit();
		}
		
		// Absorb keeps running only for the magnet phase or a blue dash.
		if(gVariables.gSpecialPhase != 1 && !gVariables.gIsBlueDash) {
			gVariables.gPurumiAbsorbAnim.SetFrame(0);
			gVariables.gPurumiAbsorbAnim.Stop();
		}

		// Dash phases 1 and 2 show the lvlup column; phase 3 falls through to the other checks.
		if((gVariables.gDashPhase > 0) && (gVariables.gDashPhase < 3)) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][5]);
		} else if(gPetStatus.laserPhase == true) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][7]);
		} else if(gVariables.gSpecialPhase == 4) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][8]);
		} else if(gVariables.gSpecialPhase == 2) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][6]);
		} else if(gVariables.gSpecialPhase == 1) {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][0]);
		} else {
			gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][4]);
		}
	}
	
	/// <summary>
	/// Runs as a coroutine, so the monster and take-all branches can wait with yield. Nothing
	/// happens after game over or while purangi is on.
	/// </summary>
	public IEnumerator OnTriggerEnter (Collider hit) {
		if(!(gVariables.gIsGameOver) && !((gVariables.purangiPhase > 0))) {
			
			string tag = hit.tag;
			
			// get orbs
			if(tag == "Gold Orbs" || tag == "Red Orbs") {
				// Bonus per orb grows with level: 5 at levels 0 and 1, 7, 9, and 13 at level 4.
				if(gVariables.gCurPurumiLevel == 0 || gVariables.gCurPurumiLevel == 1) {
					gVariables.gBonusPoints += 5;
				} else if(gVariables.gCurPurumiLevel == 2) {
					gVariables.gBonusPoints += 7;
				} else if(gVariables.gCurPurumiLevel == 3) {
					gVariables.gBonusPoints += 9;
				} else if(gVariables.gCurPurumiLevel == 4) {
					gVariables.gBonusPoints += 13;
				}
				
				
				// continuous orb checking
				if(hit.tag == gVariables.gContinuousCoinType) {
					comboItemLevel = (hit.tag == "Gold Orbs" ? gameData.itemShield : gameData.itemLaser);
					countCombo(++gVariables.gContinuousCoinNum, gVariables.gMaxContinuousCoinNum - comboItemLevel, hit.tag);
					
					if(gVariables.gContinuousCoinNum >= (gVariables.gMaxContinuousCoinNum - comboItemLevel)) {
						// 4 coins plus the one added for every orb below make the +5 shown.
						gVariables.gCurCoins += 4;
						gVariables.gBonusPoints += 50;
						
						TextBonus.text = "+50";
						TextBonus.Commit();
						TextBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
						LunaBonus.text = "+5";
						LunaBonus.Commit();
						LunaBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
						
						
						// With a shield up, a gold combo only resets the shield timer; a red combo
						// always casts the laser. fMaxCombo reads gContinuousCoinType, so it must
						// run before the type is cleared.
						if(!gPetStatus.gActiveShield) {
							fMaxCombo();
						} else {
							if(hit.tag == "Red Orbs") {
								fMaxCombo();
							} else {
								gVariables.shieldTime = 0;
							}
						}
						
						castCombo(hit.tag);
						gVariables.gContinuousCoinNum = 0;
						gVariables.gContinuousCoinType = string.Empty;
					}
				} else {
					// A different colour, or the first orb, restarts the streak at 1.
					if(gameData.optionSfx == 0)
						audio.PlayOneShot(eatLuna);
						
					gVariables.gContinuousCoinType = hit.tag;
					gVariables.gContinuousCoinNum = 1;
					
					_curComboCount = 0;
				}
				
				hit.gameObject.transform.position = new Vector3(hit.gameObject.transform.position.x,
					hit.gameObject.transform.position.y, -1f);
				
				// The orb is removed at once if it is behind the pet or a magnet or dash is
				// running; otherwise it lingers 0.15 seconds.
				if((hit.gameObject.transform.position.x < trans.position.x) || (gVariables.gSpecialPhase == 1)
					|| (gVariables.gDashPhase != 0) || (gVariables.purangiPhase != 0)) {
					Destroy(hit.gameObject);
				} else
					Destroy(hit.gameObject, 0.15f);

				Instantiate(expPrefab, new Vector3(curPurumiPosition.x, curPurumiPosition.y, curPurumiPosition.z
					- 0.1f), Quaternion.identity);
					
				// Coin count is bumped and shown; the icon below shifts left as the count reaches
				// 10, 100 and 1000 to make room for digits.
				gVariables.OrbTextMesh.text = string.Empty + ++gVariables.gCurCoins;
				gVariables.OrbTextMesh.Commit();
				
				//temporary
				if(Screen.width == 1136 && Screen.height == 640) {
					if(gVariables.gCurCoins >= 1000) {
						gVariables.OrbImage.position = new Vector3(0.74f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					} else if(gVariables.gCurCoins >= 100) {
						gVariables.OrbImage.position = new Vector3(0.87f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					} else if(gVariables.gCurCoins >= 10) {
						gVariables.OrbImage.position = new Vector3(1.04f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					}
				} else if(Application.platform == RuntimePlatform.Android) {
					if(gVariables.gCurCoins >= 1000) {
						gVariables.OrbImage.position = new Vector3(0.59f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					} else if(gVariables.gCurCoins >= 100) {
						gVariables.OrbImage.position = new Vector3(0.72f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					} else if(gVariables.gCurCoins >= 10) {
						gVariables.OrbImage.position = new Vector3(0.89f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					}
				} else {
					if(gVariables.gCurCoins >= 1000) {
						gVariables.OrbImage.position = new Vector3(0.54f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					} else if(gVariables.gCurCoins >= 100) {
						gVariables.OrbImage.position = new Vector3(0.67f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					} else if(gVariables.gCurCoins >= 10) {
						gVariables.OrbImage.position = new Vector3(0.84f, gVariables.OrbImage.position.y, gVariables.OrbImage.position.z);
					}
				}
				
				// Light rises only when there is no dash or magnet, and only while under
				// gLightMax; the level is recomputed at once so the eat clip uses the new row.
				// During a dash or magnet the light is snapped to the middle of its band.
				if(((gVariables.gDashPhase == 0) && (gVariables.gSpecialPhase != 1))) {
					if(gVariables.gLightStatus < gVariables.gLightMax) {
						gVariables.gLightStatus = (int) (gVariables.gLightStatus + (gVariables.gCurPurumiLevel == 0
							? gVariables.plusOverlayAtLv0 : gVariables.plusOverlay ));
						gVariables.gCurPurumiLevel = (int)(gVariables.gLightStatus >= 10 ? gVariables.gLightStatus * 0.1f :
							(gVariables.gLightStatus + 5) * 0.1f);
					}
					gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
				} else {
					gVariables.gLightStatus = ((int)(gVariables.gLightStatus * 0.1f) * 10) + 5;
				}
				
				// test code
				orbImage.localScale = new Vector3(40, 40, 1);
				
			} else if(tag == "Digging File") {
				// Laser or dash passes through, level 4 is unharmed, an active shield is spent,
				// and otherwise the pet takes damage.
				if(gPetStatus.laserPhase || gVariables.gDashPhase != 0)
				{
				}
				else
				{
					if(gVariables.gCurPurumiLevel == 4)
					{
						// immortal megagon
					}
					else
					{
						if(gPetStatus.gActiveShield) {
							gVariables.shieldTime = 0;
							gPetStatus.gActiveShield = false;
							gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
							gVariables.gPurumiShieldAnim.animationCompleteDelegate = delegate { fShieldExpireFxDelegate(); };
						}
						// no shield state
						else
						{
					      gVariables.gfDmged();
						  stg3death();
						}
					}
				}
				
			} else if(tag == "Monsters") {
				// While immortal, monster contact is ignored entirely.
				if(immortalPhase)
					yield break;
				
				// Laser or dash removes the monster after 0.15 seconds without harming the pet.
				if(gPetStatus.laserPhase || gVariables.gDashPhase != 0) {
					Destroy(hit.gameObject, 0.15f);
				} else {
					// At level 4 the pet eats the monster for 25 bonus and 10 coins, and the chomp
					// image shows for 0.5 seconds via the coroutine wait.
					if(gVariables.gCurPurumiLevel == 4) {
						
						Instantiate(eatMonPrefab, new Vector3(curPurumiPosition.x, curPurumiPosition.y, curPurumiPosition.z
							- 0.1f), Quaternion.identity);
							
						gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
						Destroy(hit.gameObject, 0.15f);
							
						gVariables.gBonusPoints += 25;
						TextBonus.text = "+25";
						TextBonus.Commit();
						TextBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
						
						gVariables.gCurCoins += 10;
						LunaBonus.text = "+10";
						LunaBonus.Commit();
						LunaBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
						
						if(gameData.optionSfx == 0)
							audio.PlayOneShot(acEatMonster);
						
						// eating effect
						Color chompCol = ChompImg.renderer.material.color;
						chompCol.a = 1;
						ChompImg.renderer.material.color = chompCol;
						yield return new WaitForSeconds(0.5f);
						chompCol = ChompImg.renderer.material.color;
						chompCol.a = 0;
						ChompImg.renderer.material.color = chompCol;
						
						// The count is always above 0 after the increment, so the first
						// achievement comes on the first eat and the second from the fifth.
						if((++eatPetCount) > 0)
							ControlGameCenter.reportAchievement("achievement_13");
						if(eatPetCount > 4)
							ControlGameCenter.reportAchievement("achievement_14");
					} else {
						// player's hitted
						if(gVariables.purangiPhase > 0)
							yield break;
							
						if(gameData.optionSfx == 0)
							audio.PlayOneShot(acHitEnemy);
						
						// The retag means checks against "Monsters" no longer match this object;
						// death type 3 is recorded.
						gVariables.gfDmged();
						stg3death();
						hit.tag = "Hitted Monster";
						
						gVariables.resultD.setDeathType(3);
					}
				}
			} else if(tag == "Enemy weapon") {
				
				// Immortality, laser or dash ignores weapons.
				if(immortalPhase || gPetStatus.laserPhase == true || gVariables.gDashPhase != 0) {
					yield break;
				}

				// The shield absorbs the weapon, is used up, and grants 0.5 seconds of
				// immortality; without it the pet takes damage and death type 4 is recorded.
				if(gPetStatus.gActiveShield) {
					hit.tag = "Hitted Monster";
					Destroy(hit.gameObject);
					gVariables.shieldTime = 0;
					gPetStatus.gActiveShield = false;
					gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
					gVariables.gPurumiShieldAnim.animationCompleteDelegate = delegate { fShieldExpireFxDelegate(); };
					
					StartCoroutine(makePurumiImmortal());
				} else {
					gVariables.resultD.setDeathType(4);
					
					Destroy(hit.gameObject);
					gVariables.gfDmged();
					stg3death();
				}
				
			} else if(tag == "EX magnet") {
				// Magnet is refused during a dash.
				if(gVariables.gDashPhase != 0)
					yield break;
					
				gVariables.gSpecialPhase = 1;
				// Duration is the base plus item level minus 1, e.g. base 5 and item level 1 gives
				// 5 seconds.
				gVariables.gSPElapsed = gVariables.gMagnetDuration + gameData.itemMagnet - 1;
				gVariables.gPurumiAbsorbAnim.Play();

				if(gameData.optionSfx == 0)
					audio.PlayOneShot(acMagnet);
				Destroy(hit.gameObject);
				curSpecialItem.renderer.material.mainTexture = curSImagnet;
				curSpecialItem.position = new Vector3(curSpecialItem.position.x, curSpecialItem.position.y, -7);
			} else if(tag == "EX slow") {
				
				// Slow is only taken when no dash is running, and its duration has no item bonus.
				if(gVariables.gDashPhase == 0) {
					gVariables.gSpecialPhase = 2;
					if(gameData.optionSfx == 0)
						audio.PlayOneShot(acSlow);
					gVariables.gSPElapsed = gVariables.gSlowDuration;
					
					gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][6]);
					gVariables.slowfxAnim.Play("purumi_slow_fx");
					isSlowPhase = true;
		
					Destroy(hit.gameObject);
					curSpecialItem.renderer.material.mainTexture = curSIslow;
					curSpecialItem.position = new Vector3(curSpecialItem.position.x, curSpecialItem.position.y, -7);
				}
			} else if(tag == "EX invisible") {
				
				// Invisible also switches the companion sprite to column 8 of its row.
				if(gVariables.gDashPhase != 0)
					yield break;
					
				gVariables.gPurumiInvisFXAnim.Play();
				gVariables.gSpecialPhase = 4;
				gVariables.gSPElapsed = gVariables.gInvisibleDuration + gameData.itemInvisible - 1;
				
				gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][8]);
				gVariables.gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][8]);
				
				if(gameData.optionSfx == 0)
					audio.PlayOneShot(acInvisible);
				Destroy(hit.gameObject);
				curSpecialItem.renderer.material.mainTexture = curSIinvisible;
				curSpecialItem.position = new Vector3(curSpecialItem.position.x, curSpecialItem.position.y, -7);
			} else if(tag == "EX takeall") {
				
				// The take-all collider is brought to depth -1 and shown for 0.2 seconds, then
				// sent back to 5.
				if(gVariables.gDashPhase != 0)
					yield break;
					
				takeAllCollider.position = new Vector3(takeAllCollider.position.x, takeAllCollider.position.y, -1);
				Color tempCol = takeAllCollider.renderer.material.color;
				tempCol.a = 1;
				takeAllCollider.renderer.material.color = tempCol;
				gPetStatus.TakeAllPhase = true;
					
				gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
				
				if(gameData.optionSfx == 0)
					audio.PlayOneShot(acEatAll);
				Destroy(hit.gameObject);

				yield return new WaitForSeconds(0.2f);

				takeAllCollider.position = new Vector3(takeAllCollider.position.x, takeAllCollider.position.y, 5);
				gPetStatus.TakeAllPhase = false;
			} else if(tag == "EX lightkeeper") {
				// Light keeper duration is the base plus item level minus 1.
				if(gVariables.gDashPhase != 0)
					yield break;
					
				gVariables.gSpecialPhase = 3;
				gVariables.gSPElapsed = gVariables.gLightKeepingDuration + gameData.itemLightKeeper - 1;
				
				gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
				gVariables.lightKeeperfxAnim.Play("purumi_lightkeeper_fx");
				isLightKeepingPhase = true;
				
				if(gameData.optionSfx == 0)
					audio.PlayOneShot(acLightKeeper);
				Destroy(hit.gameObject);
				curSpecialItem.renderer.material.mainTexture = curSIlightKeeper;
				curSpecialItem.position = new Vector3(curSpecialItem.position.x, curSpecialItem.position.y, -7);
			} else if(tag == "EX dash orange") {
				// Orange dash starts phase 1 and cancels any laser; gfPurumiDash's delegates move
				// it on to phases 2 and 3.
				if(gVariables.gDashPhase != 0)
					yield break;
					
				gVariables.gDashPhase = 1;
				gVariables.gSPElapsed = 0;
				gPetStatus.laserPhase = false;
				
				gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
				gfPurumiDash("orange");
				
				if(gameData.optionSfx == 0)
					audio.PlayOneShot(acDashO);
				Destroy(hit.gameObject);
			} else if(tag == "EX dash blue") {
				// Blue dash also turns on the absorb effect and gIsBlueDash, which keeps absorb
				// running until the dash ends.
				if(gVariables.gDashPhase != 0)
					yield break;
					
				gVariables.gDashPhase = 1;
				gVariables.gSPElapsed = 0;
				gVariables.gIsBlueDash = true;
				gVariables.gPurumiAbsorbAnim.Play();
				
				gVariables.gPurumiAnim.Play(aPurumiStatus[gVariables.gCurPurumiLevel][2]);
				gfPurumiDash("blue");
				
				if(gameData.optionSfx == 0)
					audio.PlayOneShot(acDashB);
				Destroy(hit.gameObject);
			}
		}
	}

	/// <summary>
	/// Returns the position cached at the start of the latest Update.
	/// </summary>
	public static float getPurumiPositionY() {
		return curPurumiPosition.y;
	}

	/// <summary>
	/// Plays the overlay clip for the dash type and sets the delegate that continues the chain; an
	/// unknown type plays no clip but still switches the companion sprite.
	/// </summary>
	public static void gfPurumiDash(string Type) {
		if(Type == "blue") {
			gVariables.gPurumiDashBolAnim.Play("purumi_dash_fx_blue_ol");
			gVariables.gPurumiDashBolAnim.animationCompleteDelegate = delegate { DashBFxOlDelegate(); };
		} else if(Type == "orange") {
			gVariables.gPurumiDashOolAnim.Play("purumi_dash_fx_orange_ol");
			gVariables.gPurumiDashOolAnim.animationCompleteDelegate = delegate { DashOFxOlDelegate(); };
		} else if(Type == "saveme") {
			gVariables.gPurumiDashSolAnim.Play("purumi_dash_fx_saveme_ol");
			gVariables.gPurumiDashSolAnim.animationCompleteDelegate = delegate { DashSFxOlDelegate(); };
		}
		
		gVariables.gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][4]);
	}
	
	/// <summary>
	/// End of the orange overlay: phase 2 begins, the underlayer is set just behind the pet, and
	/// its completion moves to phase 3.
	/// </summary>
	public static void DashOFxOlDelegate () {
		gVariables.gDashPhase = 2;
		float curPosZ = curPurumiPosition.z + 0.001f;
		dash_orange_ul_gameobject.transform.position = new Vector3(dash_orange_ul_gameobject.transform.position.x,
			dash_orange_ul_gameobject.transform.position.y, curPosZ);
		
		gVariables.gPurumiDashOolAnim.SetFrame(0);
		gVariables.gPurumiDashOolAnim.Stop();
		gVariables.gPurumiDashOulAnim.Play("purumi_dash_fx_orange");
		
		gVariables.gPurumiDashOulAnim.animationCompleteDelegate = delegate { DashOFxUlDelegate(); };
	}
	
	/// <summary>
	/// Update then moves the pet back and sets phase 0 on arrival.
	/// </summary>
	public static void DashOFxUlDelegate () {
		gVariables.gPurumiDashOulAnim.Stop();
		gVariables.gDashPhase = 3;
	}
	
	/// <summary>
	/// Same step as the orange version, for the blue effects.
	/// </summary>
	public static void DashBFxOlDelegate () {
		gVariables.gDashPhase = 2;
		float curPosZ = curPurumiPosition.z + 0.001f;
		dash_blue_ul_gameobject.transform.position = new Vector3(dash_blue_ul_gameobject.transform.position.x,
			dash_blue_ul_gameobject.transform.position.y, curPosZ);
		
		gVariables.gPurumiDashBolAnim.SetFrame(0);
		gVariables.gPurumiDashBolAnim.Stop();
		
		gVariables.gPurumiDashBulAnim.Play("purumi_dash_fx_blue");
		gVariables.gPurumiDashBulAnim.animationCompleteDelegate = delegate { DashBFxUlDelegate(); };
	}
	
	/// <summary>
	/// Also stops the absorb effect that the blue dash started.
	/// </summary>
	public static void DashBFxUlDelegate () {
		gVariables.gPurumiDashBulAnim.Stop();
		gVariables.gDashPhase = 3;
		
		gVariables.gPurumiAbsorbAnim.SetFrame(0);
		gVariables.gPurumiAbsorbAnim.Stop();
	}
	
	/// <summary>
	/// The save-me dash returns straight to phase 0 with no return move.
	/// </summary>
	public static void DashSFxOlDelegate () {
		gVariables.gDashPhase = 0;
		
		gVariables.gPurumiDashSolAnim.SetFrame(0);
		gVariables.gPurumiDashSolAnim.Stop();
	}
	
	/// <summary>
	/// Reads gContinuousCoinType, which still holds the combo colour when OnTriggerEnter calls
	/// this. Gold raises the shield and red starts the laser; each also counts toward the max combo
	/// totals.
	/// </summary>
	public void fMaxCombo() {
		
		if(gVariables.gContinuousCoinType == "Gold Orbs") {
			gVariables.gMaxGoldCombo++;	 //achievement catched
			
			gPetStatus.gActiveShield = true;
			gVariables.gPurumiShieldAnim.Play("purumi_shield_fx");
			gVariables.gPurumiShieldAnim.animationCompleteDelegate = delegate { fShieldFxDelegate(); };
			
			if(gameData.optionSfx == 0)
				audio.PlayOneShot(shieldSound);
				
		} else if(gVariables.gContinuousCoinType == "Red Orbs") {
			gVariables.gMaxRedCombo++;  //achievement catched
			
			gVariables.gPurumiLaserAnim.Play("purumi_laser_fx");
			gVariables.gPurumiLaserAnim.animationCompleteDelegate = delegate { fLaserFxDelegate(); };
			gPetStatus.laserPhase = true;
			
			if(gameData.optionSfx == 0)
				audio.PlayOneShot(acLaser);
		}
	}
	
	/// <summary>
	/// After the shield intro, loops the holding clip if the shield is still up; otherwise plays
	/// the expire clip.
	/// </summary>
	public static void fShieldFxDelegate() {
		if(gPetStatus.gActiveShield) {
			gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_holding");
		} else {
			gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
			gVariables.gPurumiShieldAnim.animationCompleteDelegate = delegate { fShieldExpireFxDelegate(); };
		}
	}
	
	/// <summary>
	/// The laser ends with its clip. The coroutine runs on the pet animator's component because
	/// this static method has no instance of its own.
	/// </summary>
	public static void fLaserFxDelegate() {
		gPetStatus.laserPhase = false;
		gVariables.gPurumiAnim.StartCoroutine(makePurumiImmortal());
	}
	
	public static void fShieldExpireFxDelegate() {
		gVariables.gPurumiShieldAnim.Stop();
	}
	
	/// <summary>
	/// Each call sets the flag and clears it 0.5 seconds later, so overlapping calls end when the
	/// first of them finishes.
	/// </summary>
	public static IEnumerator makePurumiImmortal() {
		
		immortalPhase = true;
		yield return new WaitForSeconds(0.5f);
		
		immortalPhase = false;
	}

	/// <summary>
	/// Below 3 it only plays the basic sound. From 3 up it shows xN and plays one sound per new
	/// count for counts 3 to 6; the full count clears _curComboCount instead.
	/// </summary>
	public void countCombo(int cur, int max, string tag) {
		if(cur >= 3) {
			if(tag == "Gold Orbs") {
				combo_count_gold.text = "x" + cur;
				combo_count_gold.Commit();
				combo_count_gold_obj.localScale = new Vector3(1, 1, 1);
			} else {
				combo_count_red.text = "x" + cur;
				combo_count_red.Commit();
				combo_count_red_obj.localScale = new Vector3(1, 1, 1);
			}
			
			if(_curComboCount != cur) {
				_curComboCount = cur;
				
				if(cur == max) {
					// 100% combo
					_curComboCount = 0;
				} else {
					if(gameData.optionSfx == 0) {
						switch(cur) {
							case 3:
								audio.PlayOneShot(eatLunaCombo3);
								break;
							case 4:
								audio.PlayOneShot(eatLunaCombo4);
								break;
							case 5:
								audio.PlayOneShot(eatLunaCombo5);
								break;
							case 6:
								audio.PlayOneShot(eatLunaCombo6);
								break;
						}
					}
				}
			}
		} else {		// just count increasing
			if(gameData.optionSfx == 0)
				audio.PlayOneShot(eatLuna);
		}
	}

	/// <summary>
	/// Shows the combo name above the streak colour's text object.
	/// </summary>
	public void castCombo(string tag) {
		if(tag == "Gold Orbs") {
			combo_text_gold.text = "BUBBLE SHIELD!";
			combo_text_gold.Commit();
			combo_text_gold_obj.localScale = new Vector3(1, 1.1f, 1);
		} else {
			combo_text_red.text = "FLAME THROWER!";
			combo_text_red.Commit();
			combo_text_red_obj.localScale = new Vector3(1, 1.1f, 1);
		}
	}

	/// <summary>
	/// In survival, the stage goes up by 4 and stages 8 to 11 jump 4 more; from 0 the order runs 0,
	/// 4, 12, 16, then 20 becomes 1. The same pattern gives 1, 5, 13, 17, 21 to 2, then 2, 6, 14,
	/// 18, 22 to 3, then 3, 7, 15, 19, 23, which wraps to 0 and starts the next part.
	/// </summary>
	public void clearStage() {
		if(gVariables.stControl.getIsSurvival()) {
			gVariables.clearStage_inf();
			
			gVariables.currentStage += 4;
			
			// last map ocean pass
			if(gVariables.currentStage > 7 && gVariables.currentStage < 12)
				gVariables.currentStage += 4;
			
			// change part of duration game
			if(gVariables.currentStage == 23) {		// last in part 1
				idx_inf = 0;
				gVariables.currentStage = idx_inf;
				++gVariables.currentPart;
			}
			else if(gVariables.currentStage >= 20)		// change to part 2 order
				gVariables.currentStage = ++idx_inf;		// 20, 21, 22 / 0, 1, 2
			
			// Rounds down to a multiple of 4, e.g. 14 gives 12.
			gVariables.baseStage = (gVariables.currentStage - (gVariables.currentStage % 4));
			
			// set overlay
			if(gVariables.currentPart == 0) {
				// In part 0, the stage's place in its group of four picks overlay row 0, 1 or 2;
				// later parts always use row 2.
				switch(gVariables.currentStage % 4) {
					case 0:
						overlay_type = 0;
						break;
					case 1:
						overlay_type = 1;
						break;
					case 2:
						overlay_type = 2;
						break;
					case 3:
						overlay_type = 2;
						break;
				}
			} else {
				overlay_type = 2;
			}
			
			gVariables.minusOverlay = hSurvivalMap.overlay_inf[overlay_type][0];
			gVariables.minusOverlayAtLv4 = hSurvivalMap.overlay_inf[overlay_type][1];
			gVariables.plusOverlay = hSurvivalMap.overlay_inf[overlay_type][2];
			gVariables.plusOverlayAtLv0 = hSurvivalMap.overlay_inf[overlay_type][3];
			
			// set speed
			if(gVariables.currentPart == 0) {
				gVariables.gCurSpeed = gVariables.gNormalSpeed = hSurvivalMap.speed_inf[gVariables.currentStage];
			} else {
				// Later parts: 2.6 + 2 * (part - 1) + 0.1 * (stage / 4 + (stage % 4) * 5). Part 1,
				// stage 14 gives 2.6 + 0 + 0.1 * (3 + 10) = 3.9.
				gVariables.gCurSpeed = gVariables.gNormalSpeed = 2.6f + (2f * (gVariables.currentPart - 1)) + (0.1f
					* ((int) (gVariables.currentStage * 0.25f) + (gVariables.currentStage % 4 * 5)));
			}
			
			gVariables.stControl.setCurStage(gVariables.currentStage);
			gVariables.stControl.setBaseStage(gVariables.baseStage);
			// Resetting gCurPos ends the past-the-end checks in Update for the new stage.
			gVariables.gCurPos = 0;
			totalTime = hSurvivalMap.stages_inf[gVariables.currentStage];
			
			SurvivalBreak.slideinPhase = 1;
		} else {
			// Story mode shows the cleared text and hands the rest to gVariables.clearStage.
			if(gameData.optionSfx == 0)
				audio.PlayOneShot(acStageClear);
			
			StageCleared.text = "Stage Cleared!";
			StageCleared.Commit();
			
			gVariables.clearStage();
		}
	}

	/// <summary>
	/// Called on each damage path; only base stage 8 reacts, by showing the cloud again.
	/// </summary>
	public void stg3death() {
		if(gVariables.stControl.getBaseStage() == 8)
			cloudObj.SetActive(true);
	}

}
