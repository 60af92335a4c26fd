/*
 * Holds the game's shared run state as static fields and drives the end-of-run flow. A hit calls
 * gfDmged or gfDmged_tutorial, which play damage clips on the two character sprites and chain
 * completion delegates until SaveMe.isSaveMePhase is set; resumeGame then restarts play from that
 * point, while replayGame resets counters for a fresh attempt. clearStage and clearStage_inf end a
 * run in success, and storeData and storeInfData copy score, coins and best values into resultD
 * and infD. setGameData, storeStageInfo and setStageInfo save gameData and hMaps.stages to
 * PlayerPrefs as space-separated strings. gIsGameOver gates each end-of-run entry point so it acts
 * once per run.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class gVariables : MonoBehaviour
{
	[NonSerialized]
	public static int currentStage;

	[NonSerialized]
	public static int baseStage;

	[NonSerialized]
	public static int currentPart;

	[NonSerialized]
	public static bool handlingEvents;

	[NonSerialized]
	public static int tapjoyLuna;

	[NonSerialized]
	public static bool isTutorial;

	[NonSerialized]
	public static GameObject tapsetA;

	[NonSerialized]
	public static GameObject tapsetB;

	[NonSerialized]
	public static stageControl stControl;

	[NonSerialized]
	public static int gSpecialPhase;

	[NonSerialized]
	public static float gSPElapsed;

	[NonSerialized]
	public static int gDashPhase;

	[NonSerialized]
	public static bool gIsBlueDash;

	[NonSerialized]
	public static bool gPurangiPhase;

	[NonSerialized]
	public static float shieldTime;

	[NonSerialized]
	public static int purangiPhase;

	[NonSerialized]
	public static bool isFarFromPurumi;

	[NonSerialized]
	public static bool isNearDeath;

	[NonSerialized]
	public static bool chargedFX;

	[NonSerialized]
	public static bool pinaSpecialPhase;

	[NonSerialized]
	public static tk2dTextMesh TextBonus;

	[NonSerialized]
	public static tk2dTextMesh LunaBonus;

	[NonSerialized]
	public static Transform TextBonusObj;

	[NonSerialized]
	public static Transform LunaBonusObj;

	[NonSerialized]
	public static int gContinuousCoinNum;

	[NonSerialized]
	public static float gCurPos;

	[NonSerialized]
	public static float gTotalDist_inf;

	[NonSerialized]
	public static float gPMode;

	[NonSerialized]
	public static int gCurCoins;

	[NonSerialized]
	public static int gBonusPoints;

	[NonSerialized]
	public static tk2dTextMesh ScoreTextMesh;

	[NonSerialized]
	public static tk2dTextMesh OrbTextMesh;

	[NonSerialized]
	public static Transform OrbImage;

	[NonSerialized]
	public static Transform orbIcon;

	[NonSerialized]
	public static string sTempString;

	[NonSerialized]
	public static string[] aTempString;

	[NonSerialized]
	public static infData infD;

	[NonSerialized]
	public static resultData resultD;

	[NonSerialized]
	public static tk2dAnimatedSprite gPinaAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiDashBolAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiDashBulAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiDashOolAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiDashOulAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiDashSolAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiDashSulAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiShieldAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiLaserAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiAbsorbAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gPinaLaser;

	[NonSerialized]
	public static tk2dAnimatedSprite gPurumiInvisFXAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite lvlupNdownAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite lightKeeperfxAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite slowfxAnim;

	[NonSerialized]
	public static tk2dAnimatedSprite gEnemyDeathAnim;

	[NonSerialized]
	public static Transform gEnemyDeathTransform;

	[NonSerialized]
	public static Transform gGoldParticle;

	[NonSerialized]
	public static Transform gRedParticle;

	[NonSerialized]
	public static bool gIsMusicOff;

	[NonSerialized]
	public static bool gIsPauseMode;

	[NonSerialized]
	public static bool gIsFailed;

	[NonSerialized]
	public static bool refreshPhase;

	[NonSerialized]
	public static bool isDashNBoss;

	[NonSerialized]
	public static int bossPhase;

	[NonSerialized]
	public static bool resetBossPhase;

	[NonSerialized]
	public static Transform TitleMenu;

	[NonSerialized]
	public static Transform PartMenu;

	[NonSerialized]
	public static GameObject PurangiBtn;

	[NonSerialized]
	public static GameObject PauseBtn;

	[NonSerialized]
	public static int gMaxGoldCombo;

	[NonSerialized]
	public static int gMaxRedCombo;

	[NonSerialized]
	public static float gMaxGoldgonTime;

	[NonSerialized]
	public static float gCurSpeed = 1.5f;

	[NonSerialized]
	public static float gNormalSpeed = 1.5f;

	[NonSerialized]
	public static float gBgSpeed01 = 0.03f;

	[NonSerialized]
	public static float gBgSpeed02 = 0.1f;

	[NonSerialized]
	public static float gTreeSpeed = 1f;

	[NonSerialized]
	public static float gMonsterSpeed = 1.3f;

	/// <summary>
	/// Starting light value; replayGame sets it back to 15 outside survival mode, and gLightMax and
	/// gLightMin below are the bounds declared beside it.
	/// </summary>
	[NonSerialized]
	public static int gLightStatus = 15;

	[NonSerialized]
	public static int gLightMax = 45;

	[NonSerialized]
	public static int gLightMin = 5;

	[NonSerialized]
	public static float minusOverlay = 3f;

	[NonSerialized]
	public static float minusOverlayAtLv4 = 3.5f;

	[NonSerialized]
	public static float plusOverlay = 2.3f;

	[NonSerialized]
	public static float plusOverlayAtLv0 = 2.6f;

	[NonSerialized]
	public static int curScene = 1;

	[NonSerialized]
	public static float gMagnetDuration = 5.5f;

	[NonSerialized]
	public static float gSlowDuration = 5.5f;

	[NonSerialized]
	public static float gLightKeepingDuration = 5f;

	[NonSerialized]
	public static float gInvisibleDuration = 4f;

	[NonSerialized]
	public static int gMaxPurumiLevel = 4;

	[NonSerialized]
	public static int gCurPurumiLevel = 1;

	/// <summary>
	/// Reset to 999.99 by replayGame outside survival mode; gfDmged overwrites it with the pet's Y
	/// minus 0.1, while restartPositionY gets the unshifted Y.
	/// </summary>
	[NonSerialized]
	public static float failedPositionY = 999.99f;

	[NonSerialized]
	public static float restartPositionY = 999.99f;

	[NonSerialized]
	public static float normalPurumiX = -0.75f;

	[NonSerialized]
	public static float lvlupPurumiX = 0.7f;

	[NonSerialized]
	public static float lvlupMovingSpeed = 0.08f;

	[NonSerialized]
	public static float gShieldDuration = 5f;

	[NonSerialized]
	public static float minDistanceFromCenter = -1.07f;

	[NonSerialized]
	public static float maxDistanceFromCenter = -1.4f;

	[NonSerialized]
	public static int gMaxContinuousCoinNum = 7;

	[NonSerialized]
	public static string gContinuousCoinType = string.Empty;

	/// <summary>
	/// Per-unit multiplier on gTotalDist_inf in the score formula used by storeData and
	/// storeInfData; a distance of 50.5 gives 505 points before gBonusPoints is added.
	/// </summary>
	[NonSerialized]
	public static int gDistanceScorePerSec = 10;

	[NonSerialized]
	public static int gPModeScorePerSec = 20;

	/// <summary>
	/// Starts true, so every end-of-run method below is a no-op until replayGame or resumeGame
	/// clears it; gfDmged, gfDmged_tutorial, clearStage and clearStage_inf set it again, so
	/// repeated hits or clears in one run act only once.
	/// </summary>
	[NonSerialized]
	public static bool gIsGameOver = true;

	/// <summary>
	/// Builds one string of twelve gameData values joined by single spaces, shields through
	/// isStoryMode, with no trailing space, and stores it under "Game Data". Any reader must split
	/// on spaces in this same order, so adding or reordering a field changes the saved format.
	/// </summary>
	public static void setGameData()
	{
		sTempString = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, gameData.itemShield), " "), gameData.itemLaser), " ");
		sTempString = RuntimeServices.op_Addition(sTempString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameData.itemMagnet, " "), gameData.itemInvisible), " "), gameData.itemLightKeeper), " "));
		sTempString = RuntimeServices.op_Addition(sTempString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameData.spPurangi, " "), gameData.spSaveme), " "), gameData.totalLuna), " "));
		sTempString = RuntimeServices.op_Addition(sTempString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameData.optionMusic, " "), gameData.optionSfx), " "), gameData.gotoMenu), " "), gameData.isStoryMode));
		PlayerPrefs.SetString("Game Data", sTempString);
	}

	/// <summary>
	/// Writes only columns 0 to 3 of each of the 20 hMaps.stages rows, 80 values each followed by a
	/// space; column 4 is never saved and keeps its table value. The order must match
	/// setStageInfo's index arithmetic.
	/// </summary>
	public static void storeStageInfo()
	{
		sTempString = string.Empty;
		for (int i = 0; i < 20; i++)
		{
			sTempString = RuntimeServices.op_Addition(sTempString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(hMaps.stages[i][0], " "), hMaps.stages[i][1]), " "), hMaps.stages[i][2]), " "), hMaps.stages[i][3]), " "));
		}
		PlayerPrefs.SetString("Stage Info", sTempString);
	}

	/// <summary>
	/// Does nothing when the key is absent, so hMaps keeps its built-in defaults on first run.
	/// </summary>
	public static void setStageInfo()
	{
		if (PlayerPrefs.HasKey("Stage Info"))
		{
			sTempString = PlayerPrefs.GetString("Stage Info");
			// Splits on the space character; the trailing space written by storeStageInfo yields
			// an empty 81st token that the loop never reads.
			aTempString = sTempString.Split(" "[0]);
			for (int i = 0; i < 20; i++)
			{
				// Row i's values sit at tokens i*4 to i*4+3, so stage 3 reads tokens 12, 13, 14
				// and 15.
				hMaps.stages[i][0] = UnityBuiltins.parseInt(aTempString[i * 4]);
				hMaps.stages[i][1] = UnityBuiltins.parseInt(aTempString[i * 4 + 1]);
				hMaps.stages[i][2] = UnityBuiltins.parseInt(aTempString[i * 4 + 2]);
				hMaps.stages[i][3] = UnityBuiltins.parseInt(aTempString[i * 4 + 3]);
			}
		}
	}

	/// <summary>
	/// Completion handler set by clearStage; it halts the pet's clear clip once it finishes.
	/// </summary>
	public static void animCleared(tk2dAnimatedSprite sprite, int clipId)
	{
		gPurumiAnim.Stop();
	}

	/// <summary>
	/// Second step of the pet's failure chain: after clip 1 ends it plays clip 3 for the current
	/// level, and that clip's completion calls animStop.
	/// </summary>
	public static void animDmged(tk2dAnimatedSprite sprite, int clipId)
	{
		gPurumiAnim.Play(PetScript.aPurumiStatus[gCurPurumiLevel][3]);
		gPurumiAnim.animationCompleteDelegate = (tk2dAnimatedSprite completedSprite, int completedClipId) => animStop();
	}

	/// <summary>
	/// Final step of the failure chain; raising this flag is what hands control to the save-me
	/// phase.
	/// </summary>
	public static void animStop()
	{
		SaveMe.isSaveMePhase = true;
	}

	/// <summary>
	/// Prepares a fresh attempt by clearing the game-over, pause and pet power flags and the phase
	/// and coin-streak counters.
	/// </summary>
	public static void replayGame()
	{
		gIsGameOver = false;
		gIsFailed = false;
		gIsPauseMode = false;
		gPetStatus.gActiveShield = false;
		gPetStatus.laserPhase = false;
		gPetStatus.TakeAllPhase = false;
		gSpecialPhase = (gDashPhase = (gContinuousCoinNum = 0));
		// In survival mode, level, light, position, coins and bonus points carry over between
		// attempts; only the best-combo and gold-time stats below are reset in both modes.
		if (!stControl.getIsSurvival())
		{
			gCurPurumiLevel = 1;
			failedPositionY = 999.99f;
			gLightStatus = 15;
			gCurPos = (gPMode = 0f);
			gCurCoins = (gBonusPoints = 0);
		}
		gMaxGoldCombo = 0;
		gMaxRedCombo = 0;
		gMaxGoldgonTime = 0f;
	}

	/// <summary>
	/// Continues after a save-me without resetting score or distance, forcing special phase 4 with
	/// 2 seconds already elapsed and triggering the pet's "saveme" dash.
	/// </summary>
	public static void resumeGame()
	{
		gIsGameOver = false;
		gIsFailed = false;
		gIsPauseMode = false;
		gPetStatus.gActiveShield = false;
		gPetStatus.laserPhase = false;
		gPetStatus.TakeAllPhase = false;
		gDashPhase = 0;
		gSpecialPhase = 4;
		gSPElapsed = 2f;
		gIsBlueDash = false;
		PetScript.gfPurumiDash("saveme");
		// Puts back PetScript's normal completion handler, replacing the failure chain that
		// gfDmged installed, before both characters play clip 8.
		gPurumiAnim.animationCompleteDelegate = PetScript.animCompleteDelegate;
		gPurumiAnim.Play(PetScript.aPurumiStatus[gCurPurumiLevel][8]);
		gPinaAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => CharacterScript.PinaCompleteDelegate();
		gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][8]);
	}

	/// <summary>
	/// Second step of the character's failure chain: plays clip 3, then stops on clip 3's
	/// completion via failedPinaDelegate.
	/// </summary>
	public static void dmgedPinaDelegate()
	{
		gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][3]);
		gPinaAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => failedPinaDelegate();
	}

	public static void failedPinaDelegate()
	{
		gPinaAnim.Stop();
	}

	/// <summary>
	/// Runs when the character's clear clip ends. Survival mode does nothing here; otherwise it
	/// records a cleared result and loads a scene chosen by stage index.
	/// </summary>
	public static void clearedPinaDelegate()
	{
		if (!stControl.getIsSurvival())
		{
			storeData(1);
			curScene = 1;
			// Stage 19 is the last of the 20 rows in hMaps, and it and stage 7 load their own
			// scenes; every other stage loads scene 2.
			if (stControl.getCurStage() == 19)
			{
				Application.LoadLevel(8);
			}
			else if (stControl.getCurStage() == 7)
			{
				Application.LoadLevel(10);
			}
			else
			{
				Application.LoadLevel(2);
			}
		}
	}

	/// <summary>
	/// Starts the failure sequence once per run. Character: clip 2, then dmgedPinaDelegate plays
	/// clip 3, then it stops. Pet: clip 1, then animDmged plays clip 3, then animStop enters the
	/// save-me phase.
	/// </summary>
	public static void gfDmged()
	{
		if (!gIsGameOver)
		{
			gIsGameOver = true;
			gIsFailed = true;
			failedPositionY = PetScript.getPurumiPositionY() - 0.1f;
			restartPositionY = PetScript.getPurumiPositionY();
			gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][2]);
			gPinaAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => dmgedPinaDelegate();
			gPurumiAnim.Play(PetScript.aPurumiStatus[gCurPurumiLevel][1]);
			gPurumiAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => animDmged(sprite, clipId);
			gPurumiAbsorbAnim.SetFrame(0);
			gPurumiAbsorbAnim.Stop();
		}
	}

	/// <summary>
	/// Tutorial variant that also saves gameData right away, clears chargedFX and reads positions
	/// and clips from PetScript_tutorial.
	/// </summary>
	public static void gfDmged_tutorial()
	{
		if (!gIsGameOver)
		{
			gIsGameOver = true;
			gIsFailed = true;
			setGameData();
			chargedFX = false;
			failedPositionY = PetScript_tutorial.getPurumiPositionY() - 0.1f;
			restartPositionY = PetScript_tutorial.getPurumiPositionY();
			gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][2]);
			gPinaAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => dmgedPinaDelegate();
			gPurumiAnim.Play(PetScript_tutorial.aPurumiStatus[gCurPurumiLevel][1]);
			gPurumiAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => animDmged(sprite, clipId);
			gPurumiAbsorbAnim.StopAndResetFrame();
			// Rewinds the tutorial stage index to an odd value: odd indices step back 2 and even
			// ones 1, so both 5 and 4 become 3.
			respawnThings_tutorial.nStageIdx = ((respawnThings_tutorial.nStageIdx % 2 != 0) ? (respawnThings_tutorial.nStageIdx - 2) : (respawnThings_tutorial.nStageIdx - 1));
		}
	}

	public static void clearStage()
	{
		if (!gIsGameOver)
		{
			gIsGameOver = true;
			gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][5]);
			gPinaAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => clearedPinaDelegate();
			gPurumiAnim.Play(PetScript.aPurumiStatus[gCurPurumiLevel][0]);
			gPurumiAnim.animationCompleteDelegate = (tk2dAnimatedSprite sprite, int clipId) => animCleared(sprite, clipId);
		}
	}

	/// <summary>
	/// Endless-mode finish: asks respawnThings_inf to refresh the map, drops pet powers and phase
	/// counters, stops the laser, absorb and four dash clips, and plays the clear clips without
	/// assigning new completion handlers.
	/// </summary>
	public static void clearStage_inf()
	{
		if (!gIsGameOver)
		{
			gIsGameOver = true;
			respawnThings_inf.doRefreshMap = true;
			gPetStatus.gActiveShield = false;
			gPetStatus.laserPhase = false;
			gPetStatus.TakeAllPhase = false;
			gSpecialPhase = (gDashPhase = (gContinuousCoinNum = 0));
			gIsBlueDash = false;
			gPurumiLaserAnim.StopAndResetFrame();
			gPurumiAbsorbAnim.StopAndResetFrame();
			gPurumiDashBolAnim.StopAndResetFrame();
			gPurumiDashOolAnim.StopAndResetFrame();
			gPurumiDashBulAnim.StopAndResetFrame();
			gPurumiDashOulAnim.StopAndResetFrame();
			gPurumiAbsorbAnim.SetFrame(0);
			gPurumiAbsorbAnim.Stop();
			gPinaAnim.Play(CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][5]);
			gPurumiAnim.Play(PetScript.aPurumiStatus[gCurPurumiLevel][0]);
		}
	}

	/// <summary>
	/// Raises each best value in infD only when this run beats it; ties keep the stored value.
	/// Score is the distance times gDistanceScorePerSec, converted to int, plus gBonusPoints, so a
	/// distance of 50.5 with 20 bonus gives 525. It then records the run itself through storeData.
	/// </summary>
	public static void storeInfData(int cleared)
	{
		infD.setMaxScore((UnityBuiltins.parseInt(gTotalDist_inf * gDistanceScorePerSec) + gBonusPoints <= infD.getMaxScore()) ? infD.getMaxScore() : (UnityBuiltins.parseInt(gTotalDist_inf * gDistanceScorePerSec) + gBonusPoints));
		infD.setMaxLuna((gCurCoins <= infD.getMaxLuna()) ? infD.getMaxLuna() : gCurCoins);
		if (gTotalDist_inf > infD.getMaxDist())
		{
			infD.setMaxDist(gTotalDist_inf);
		}
		infD.setMaxGoldCombo((gMaxGoldCombo <= infD.getMaxGoldCombo()) ? infD.getMaxGoldCombo() : gMaxGoldCombo);
		infD.setMaxRedCombo((gMaxRedCombo <= infD.getMaxRedCombo()) ? infD.getMaxRedCombo() : gMaxRedCombo);
		if (gMaxGoldgonTime > infD.getMaxGoldgonTime())
		{
			infD.setMaxGoldgonTime(gMaxGoldgonTime);
		}
		storeData(cleared);
	}

	/// <summary>
	/// Writes the current run into resultD; the score uses gTotalDist_inf in every mode, including
	/// the stage-clear path through clearedPinaDelegate.
	/// </summary>
	public static void storeData(int cleared)
	{
		resultD.setCleared(cleared);
		resultD.setScore(UnityBuiltins.parseInt(gTotalDist_inf * gDistanceScorePerSec) + gBonusPoints);
		resultD.setLunas(gCurCoins);
	}
}
