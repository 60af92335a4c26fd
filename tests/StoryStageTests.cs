/*
 * Drives story-mode play in scene 3 through the test host and checks the game's static state,
 * PlayerPrefs and the host's printed output. Tests reach the stage in one of two ways: Run clicks
 * through the title menu, while Stage sets stControl and loads the scene at once. Do then feeds
 * further frames, taps and axis input. Put, At, Pet and Face place or read scene objects by name,
 * and Placed and Column turn spawned clones and map patterns into matching "name@lane" strings.
 * Every test ends by asserting that Engine.errors stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a story stage (scene 3): the run, pick-ups, light, clear, fail and save-me, the pause menu.
public class StoryStageTests : Game
{
    // Stage 0 from the title menu; without "TutorialFlag" the tutorial popup asks first, and "Pause_music" plays.
    static string StageZeroFromTheMenu()
    {
        // The 330 frames cover the move from the menu into scene 3 before the tap. The returned
        // text is the host's output for the whole run, which callers check with StartsWith "scene
        // 3" and Contains.
        return Run(Commands("frames 60 click StoryModeBtn click Chapter1Btn click StagePlayBtn frames 330 tap Pause_music frames 1"));
    }

    // The stage as the title menu leaves it in stControl, loaded straight away.
    static string Stage(int stage)
    {
        // Host.Start comes first, and the scene is loaded only after both stage numbers are stored
        // in the static stControl, so scene 3 starts on the requested stage.
        Host.Start();
        gVariables.stControl = stageControl.GetInstance();
        gVariables.stControl.setCurStage(stage);
        // The base stage is the stage rounded down to a multiple of four by integer division:
        // stage 9 gives 8, stage 19 gives 16 and stage 1 gives 0.
        gVariables.stControl.setBaseStage(stage / 4 * 4);
        Engine.LoadNow(3);
        // One frame lets the loaded scene run its first update; the text returned is only that
        // frame's output.
        return Do(Commands("frames 1"));
    }

    // A copy of the scene's prefab dx ahead of the pet, in its lane.
    static GameObject Put(string prefab, float dx)
    {
        // The pet's position is read at call time, so the copy lands dx to its right at the same
        // height and at z 0. Because placed things scroll left, a positive dx reaches the pet a
        // few frames later.
        Vector3 pet = Engine.Find("Purumi").transform.position;
        // Instantiate returns an Object, hence the cast; the scene object named prefab is only the
        // template for the copy.
        return (GameObject)UnityEngine.Object.Instantiate(Engine.Find(prefab), new Vector3(pet.x + dx, pet.y, 0f), Quaternion.identity);
    }

    static Vector3 At(string name)
    {
        return Engine.Find(name).transform.position;
    }

    static PetScript Pet()
    {
        return (PetScript)Engine.Find("Purumi").GetComponent(typeof(PetScript));
    }

    // The picture on the progress bar's face.
    static Texture Face()
    {
        // Tests compare this texture by reference with Assert.Same against PetScript's face
        // fields, so it must be the very texture object, not an equal one.
        return Engine.Find("Progress face").renderer.material.mainTexture;
    }

    // ---- the run

    [Fact]
    public void StageZeroRunsAtItsChaptersSpeedWithBannerProgressAndTheVerticalAxis()
    {
        string start = StageZeroFromTheMenu();
        Assert.StartsWith("scene 3", start);
        // 1.5 is the speed of the chapter 1 stage, read right after the load.
        Assert.Equal(1.5f, gVariables.gCurSpeed);
        Assert.Contains("sound: Stage ch1 (loop)", start);

        string run = Do(Commands("frames 30"));
        Assert.Contains("Stage name: Stage 1-1", run);
        Assert.Contains("Chapter name: Moonlit Meadow", run);
        float pos = gVariables.gCurPos;
        Assert.InRange(pos, 1.4f, 1.7f);
        // The score text is the distance times ten, truncated, plus the bonus points: a distance
        // of 12.34 with 5 bonus shows "Score: 128".
        Assert.Contains("Score: " + ((int)(gVariables.gTotalDist_inf * 10) + gVariables.gBonusPoints), run);
        // Progress maps the position onto 0..1 over 80 units after the first 0.5: at position 1.5
        // it is 0.0125.
        float progress = (pos - 0.5f) / 80f;
        // The face moves from x -0.9 at progress 0 to 0.9 at progress 1; at 0.0125 it sits at 1.8
        // × -0.4875 = -0.8775.
        Assert.Equal(1.8f * (progress - 0.5f), At("Progress face").x, 3);
        // The bar slides from -0.93 to 0 as progress goes from 0 to 1; at 0.0125 it is at about
        // -0.918.
        Assert.Equal(progress * 0.93f - 0.93f, At("Progress bar").x, 3);
        Assert.Same(Pet().pinaFace_default, Face());

        // Forty frames of up input are enough to reach the top of the pet's range, where it stops.
        Do(Commands("axis Vertical 1 frames 40"));
        Assert.Equal(gPetLimit.top, At("Purumi set").y, 3);
        // Pina takes the pet's height, capped at gCharacterLimit.top.
        Assert.Equal(Math.Min(At("Purumi").y, gCharacterLimit.top), At("Pina").y, 3);
        Do(Commands("axis Vertical -1 frames 4 axis Vertical 0 frames 10"));
        // Four frames of down input move the pet four steps of deltaY2 below the top. The ten
        // neutral frames after add no movement, so the pet holds the height it had when the input
        // stopped.
        Assert.Equal(gPetLimit.top - 4 * gMovingPurumi.deltaY2, At("Purumi set").y, 3);
        Assert.DoesNotContain("Stage name", Do(Commands("axis Vertical -1 frames 60")));
        Assert.Equal(gPetLimit.bottom, At("Purumi set").y, 3);
        Do(Commands("axis Vertical 1 frames 4 axis Vertical 0 frames 10"));
        Assert.Equal(gPetLimit.bottom + 4 * gMovingPurumi.deltaY2, At("Purumi set").y, 3);
        // The run kept going through all the lane changes, gaining more than 5 over these 128
        // frames.
        Assert.True(gVariables.gCurPos > pos + 5f);
        Assert.Empty(Engine.errors);
    }

    // What respawnThings has placed, per section, per column: "name@lane" of each thing, sorted.
    static readonly Dictionary<string, float> pivot = new Dictionary<string, float> {
        { "gold orb", 0.1f }, { "red orb", 0.1f }, { "mole", -0.06f }, { "mole lv2", -0.06f }, { "bird", -0.04f },
        { "turtle", -0.06f }, { "lightkeeper", -0.55f }, { "slow", -0.552f }, { "magnet", -0.01f }, { "takeall", -0.533f },
        { "invisible", -0.535f }, { "dash orange", -0.46f }, { "dash blue", -0.46f } };

    /// <summary>
    /// Steps the engine one frame at a time until the spawner's section index reaches sections or
    /// the game ends. Each frame turns new clones into "name@lane" and drops names missing from
    /// pivot. The lane is the rounded offset of y from the prefab's pivot in 0.24 steps: a gold orb
    /// at y 0.58 gives (0.58 - 0.1) / 0.24 = 2. The list grows to cover the section the spawner
    /// moved into. The sorted text is stored under the column just placed, idx - 1.
    /// </summary>
    static List<Dictionary<int, string>> Placed(int sections)
    {
        List<Dictionary<int, string>> placed = new List<Dictionary<int, string>>();
        // Seeding the set with the objects already present means only clones made during this call
        // count, and seen.Add is true once per object, so no clone is counted twice.
        HashSet<GameObject> seen = new HashSet<GameObject>(Engine.objects);
        while (respawnThings.nStageIdx < sections && !gVariables.gIsGameOver)
        {
            int column = respawnThings.idx, section = respawnThings.nStageIdx;
            Engine.Frame();
            while (placed.Count <= respawnThings.nStageIdx) placed.Add(new Dictionary<int, string>());
            List<string> things = new List<string>();
            foreach (GameObject go in Engine.objects.Where(g => seen.Add(g) && g.name.EndsWith("(Clone)")))
            {
                string name = go.name.Substring(0, go.name.Length - "(Clone)".Length);
                if (pivot.ContainsKey(name)) things.Add(name + "@" + (int)Math.Round((go.transform.position.y - pivot[name]) / 0.24f));
            }
            // A frame in which neither the column nor the section changed placed nothing and is
            // skipped. A column with no known things is stored as an empty string, which Column
            // also returns for an empty pattern column.
            if (respawnThings.idx > 0 && (respawnThings.idx != column || respawnThings.nStageIdx != section))
                placed[respawnThings.nStageIdx][respawnThings.idx - 1] = string.Join(" ", things.OrderBy(t => t));
        }
        return placed;
    }

    // A pattern's column as the spawner would place it (row 0 is the top lane, 4).
    static string Column(int[][] pattern, int column, int chapterBase)
    {
        // Each cell code is looked up in names. With chapterBase 8 both monster codes become birds
        // and code 7 places nothing; otherwise they are moles and code 7 is a turtle. Codes 0, 5
        // and 6 never place anything.
        string monster = chapterBase == 8 ? "bird" : "mole";
        string[] names = { null, "gold orb", "red orb", monster, chapterBase == 8 ? "bird" : "mole lv2", null, null,
            chapterBase == 8 ? null : "turtle", "lightkeeper", "slow", "magnet", "takeall", "invisible", "dash orange", "dash blue" };
        List<string> things = new List<string>();
        // Row 4 - lane holds lane lane, so row 4 is the bottom lane 0: code 1 in
        // pattern[4][column] gives "gold orb@0".
        for (int lane = 0; lane < 5; lane++)
            if (names[pattern[4 - lane][column]] != null) things.Add(names[pattern[4 - lane][column]] + "@" + lane);
        // Sorting the same way Placed does makes equal columns give equal strings.
        return string.Join(" ", things.OrderBy(t => t));
    }

    [Fact]
    public void ALaterStageRunsAtItsChaptersSpeedAndPlacesSectionsAsItsMapOrders()
    {
        // Chapter 3 open: stage 9 ("3-2") is the second stage button of Chapter3Btn.
        string info = string.Empty;
        // Builds twenty groups of four numbers: stages 0 through 9 get "1 0 0 0" and the other ten
        // get "0 0 0 0", each followed by a space.
        for (int i = 0; i < 20; i++) info += (i <= 9 ? "1 0 0 0" : "0 0 0 0") + " ";
        PlayerPrefs.SetString("Stage Info", info);
        // With TutorialFlag set, the tutorial popup does not ask first, so the clicks reach the
        // stage directly.
        PlayerPrefs.SetString("TutorialFlag", "1");
        string start = Run(Commands("frames 60 click StoryModeBtn click Chapter3Btn click StageBtn2 click StagePlayBtn frames 330"));
        Assert.StartsWith("scene 3", start);
        Assert.Equal(9, gVariables.currentStage);
        Assert.Equal(1.8f, gVariables.gCurSpeed);
        Assert.Contains("sound: Stage ch3 (loop)", start);
        Assert.Contains("Stage name: Stage 3-2", Do(Commands("frames 10")));
        Assert.Contains("Chapter name: Cloud Hills", Do());

        // Sections 0 and 1 easy, 2 normal (hMaps.stage_maps[9]); chapter 3's monster is the bird.
        List<Dictionary<int, string>> placed = Placed(3);
        // Indexed by the section's code in hMaps.stage_maps: 0 picks the easy table and 1 the
        // normal one.
        int[][][][] tables = { hOrbs.section_easy, hOrbs.section_normal };
        for (int k = 0; k < 3; k++)
        {
            // More than 50 recorded columns keep the match below from passing on a nearly empty
            // section, since All over an empty set is true.
            Assert.True(placed[k].Count > 50);
            int[][][] table = tables[hMaps.stage_maps[9][k]];
            // Some pattern of the table must agree with every recorded column, read with chapter
            // 3's base of 8 so that the monster is a bird.
            Assert.Contains(table, p => placed[k].All(c => Column(p, c.Key, 8) == c.Value));
        }
        Assert.Contains(placed[2].Values, c => c.Contains("bird@"));

        // Stage 1's section 2 (code 10: a pinkme, then an easy section) picks an easy pattern not yet used.
        Stage(1);
        // Each of stage 1's three sections is matched against the easy table with base 0, where
        // the monster is a mole; FindIndex gives -1 when no pattern fits.
        int[] picked = Placed(3).Select(s => Array.FindIndex(hOrbs.section_easy, p => s.All(c => Column(p, c.Key, 0) == c.Value))).ToArray();
        Assert.DoesNotContain(-1, picked);
        // Sections 1 and 2 used different patterns, so the spawner did not reuse the one it had
        // just placed.
        Assert.NotEqual(picked[1], picked[2]);
        Assert.Empty(Engine.errors);
    }
    [Fact]
    public void PlacedThingsScrollLeftAndGoWhenTheyLeaveTheScreen()
    {
        // Chapter 3: gold orbs scroll, red orbs spin and scroll, birds fly faster; the pet's lane stays out of it.
        Stage(9);
        string[] names = { "gold orb(Clone)", "red orb(Clone)", "bird(Clone)" };
        // The step per frame is gCurSpeed × rate / 30: at chapter 3's 1.8, orbs move 0.078 and
        // birds 0.09 each frame.
        float[] rate = { 1.3f, 1.3f, 1.5f };
        GameObject[] things = new GameObject[3];
        float[] x = new float[3];
        bool[] stepped = new bool[3];
        float petY = At("Purumi").y;
        // The loop stops once all three were found and then destroyed, or after 900 frames. A
        // destroyed object is still a non-null reference but converts to false, which is what t is
        // not null && !t tests.
        for (int n = 0; n < 900 && !things.All(t => t is not null && !t); n++)
        {
            // Positions are taken before the frame, so after the last frame x holds where each
            // thing was just before it went.
            for (int i = 0; i < 3; i++)
                if (things[i]) x[i] = things[i].transform.position.x;
            Engine.Frame();
            for (int i = 0; i < 3; i++)
            {
                // Only a clone more than 0.3 off the pet's height is picked, so the pet cannot eat
                // it during the check.
                if (things[i] is null)
                    things[i] = Engine.objects.FirstOrDefault(g => g.name == names[i] && Math.Abs(g.transform.position.y - petY) > 0.3f);
                else if (!stepped[i])
                {
                    // Only the first frame after a thing is found is checked, against one step at
                    // its rate.
                    Assert.Equal(x[i] - gVariables.gCurSpeed * rate[i] / 30f, things[i].transform.position.x, 4);
                    stepped[i] = true;
                }
            }
        }
        // Each went in the frame it passed the screen's left edge (x -2).
        for (int i = 0; i < 3; i++)
        {
            Assert.True(stepped[i]);
            Assert.False(things[i]);
            // For a bird at speed 1.8 this range is -2 to -1.91.
            Assert.InRange(x[i], -2f, -2f + gVariables.gCurSpeed * rate[i] / 30f);
        }
        Assert.Empty(Engine.errors);
    }
    // ---- pick-ups and light

    [Fact]
    public void OrbsThePetMeetsAreEatenForBonusLunasLightLevelAndCombo()
    {
        Stage(0);
        // Gold, gold, gold at level 1 (light 15 + 2 each), then red at level 2.
        string[] orbs = { "gold orb", "gold orb", "gold orb", "red orb" };
        // Each gold adds 5 bonus and the red adds 7 (15 to 22). Light gains 2 per orb, and the
        // level reads 2 once light reaches 21.
        int[] bonus = { 5, 10, 15, 22 }, light = { 17, 19, 21, 23 }, level = { 1, 1, 2, 2 };
        string shown = null;
        for (int i = 0; i < orbs.Length; i++)
        {
            // Placed 0.25 ahead, each orb reaches the pet within the 8 frames that follow.
            GameObject orb = Put(orbs[i], 0.25f);
            shown = Do(Commands("frames 8"));
            // An eaten orb is destroyed, so the reference converts to false.
            Assert.False(orb);
            Assert.Equal(i + 1, gVariables.gCurCoins);
            Assert.Contains("Lunas: " + (i + 1), shown);
            Assert.Equal(bonus[i], gVariables.gBonusPoints);
            Assert.Equal(light[i], gVariables.gLightStatus);
            Assert.Equal(level[i], gVariables.gCurPurumiLevel);
            // The third gold in a row shows the x3 combo.
            if (i == 2) Assert.Contains("Gold combo count: x3", shown);
        }
        // The red orb breaks the gold chain and starts its own.
        Assert.Equal("Red Orbs", gVariables.gContinuousCoinType);
        Assert.Equal(1, gVariables.gContinuousCoinNum);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ControlOverlayDrainsTheLightToLevelZeroAndWithNoneLeftTheRunIsLost()
    {
        // Down in the bottom lane, where stage 0's first sections hold no orbs, and no magnet to come.
        Stage(0);
        string locked = Do(Commands("axis Vertical -1 frames 55"));
        // Turning the spawner off keeps any later orb or magnet from adding light, so the drain is
        // the only change.
        Engine.Find("Spawner").SetActive(false);
        // No light has drained yet during these 55 frames.
        Assert.Equal(15, gVariables.gLightStatus);
        Assert.Contains("overlay locked", locked);
        Do(Commands("frames 30"));
        // Thirty frames later, between one and four points have drained.
        Assert.InRange(gVariables.gLightStatus, 11, 14);
        float dark = Engine.Find("Darkness").renderer.material.color.a;
        // The darkness alpha rises linearly as light falls from 45: at light 12 it is 0.7 × 33 /
        // 45 ≈ 0.513, and at 0 it reaches the 0.70 checked below.
        Assert.Equal(0.7f * (45 - gVariables.gLightStatus) / 45f, dark, 3);

        while (gVariables.gLightStatus >= 5) Engine.Frame();
        // One frame after light drops under 5, the warning, level 0 and near death all show.
        string warned = Do(Commands("frames 1"));
        Assert.Contains("acBlackgonWarning (one shot)", warned);
        Assert.Equal(0, gVariables.gCurPurumiLevel);
        Assert.True(gVariables.isNearDeath);
        // Near death is not yet a fail; that waits until the light reaches 0.
        Assert.False(gVariables.gIsFailed);

        string lost = Do(Commands("frames 60"));
        Assert.Equal(0, gVariables.gLightStatus);
        Assert.True(gVariables.gIsFailed);
        // The death type is compared as stored in resultD; the monster loss in a later test gives
        // 3.
        Assert.Equal(5, gVariables.resultD.getDeathType());
        Assert.Contains("darkness 0.70", lost);
        Assert.Empty(Engine.errors);
    }
    // ---- clear

    [Fact]
    public void PastTheStagesLengthTheStageClearsStoresTheResultAndTheTitleShowsIt()
    {
        // Stage 0's middle lane is full of gold lunas: the pet keeps its light up and runs to the end.
        Stage(0);
        Until(() => gVariables.gIsGameOver, 2000);
        Assert.False(gVariables.gIsFailed);
        Assert.True(gVariables.gCurPos > 85f);
        string cleared = Do(Commands("frames 1"));
        Assert.Contains("Stage cleared: Stage Cleared!", cleared);
        Assert.Contains("Pina Pina Clear ", cleared);
        Assert.Same(Pet().pinaFace_victory, Face());
        // Until Pina's clip ends the result is not stored: cleared reads 0 here and 1 once the
        // title has loaded.
        Assert.Equal(0, gVariables.resultD.getCleared());
        // Score and lunas are taken now, with the same formula the score text uses, to compare
        // with what the title later shows.
        int score = (int)(gVariables.gTotalDist_inf * 10) + gVariables.gBonusPoints, lunas = gVariables.gCurCoins;
        Assert.True(gVariables.gBonusPoints > 0 && lunas > 0);

        // Her clip ends: the result is stored and the title shows it.
        string title = Do(Commands("frames 20"));
        Assert.StartsWith("scene 2", title);
        Assert.Equal(1, gVariables.resultD.getCleared());
        Assert.Equal(score, gVariables.resultD.getScore());
        Assert.Equal(lunas, gVariables.resultD.getLunas());
        // Ninety more frames let the title open menu 3 with the stored result.
        title = Do(Commands("frames 90"));
        Assert.Contains("menu 3", title);
        Assert.Contains("ResultScore: " + score, title);
        Assert.Contains("ResultLunas: " + lunas, title);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ClearingStageSevenOrNineteenLoadsTheChapterCutsceneWhichGoesBackToTheTitleAfter3Seconds()
    {
        // The run to their end is long: the distance is put there.
        foreach ((int stage, int scene) in new[] { (7, 10), (19, 8), (6, 2) })
        {
            Stage(stage);
            // The position is set 5.1 past the value in column 4 of the stage's row, so the clear
            // happens within the next 20 frames.
            gVariables.gCurPos = hMaps.stages[stage][4] + 5.1f;
            Assert.StartsWith("scene " + scene, Do(Commands("frames 20")));
            Assert.Equal(1, gVariables.resultD.getCleared());
            // Stage 6 is the case without a cutscene: its clear goes straight to the title, scene
            // 2.
            if (scene == 2) continue;
            // The chapter cutscene goes back to the title after 3 seconds.
            Assert.StartsWith("scene " + scene, Do(Commands("frames 85")));
            Assert.StartsWith("scene 2", Do(Commands("frames 3")));
        }
        Assert.Empty(Engine.errors);
    }

    // ---- fail, save-me, retry and back

    // A mole put in the pet's way: the hit, then Pina's and the pet's fail clips, then SaveMe's countdown.
    static string LoseToAMonster()
    {
        // Put 0.4 ahead in the pet's lane, the mole reaches it within the 10 frames.
        Put("mole", 0.4f);
        return Do(Commands("frames 10"));
    }

    [Fact]
    public void AMonsterEndsTheRunAndSaveMeSpendsAPotionToResume()
    {
        Stage(0);
        string hit = LoseToAMonster();
        Assert.True(gVariables.gIsFailed);
        Assert.Equal(3, gVariables.resultD.getDeathType());
        Assert.Contains("Pina Pina Hit at", hit);
        Assert.Contains("Purumi purumi_lv1_dmg at", hit);
        Assert.Same(Pet().pinaFace_defeat, Face());
        // Fifteen frames after the hit the fail clips play, and SaveMe's phase has not started
        // yet.
        string failed = Do(Commands("frames 15"));
        Assert.Contains("Pina Pina Failed at", failed);
        Assert.Contains("Purumi purumi_lv1_failed at", failed);
        Assert.False(SaveMe.isSaveMePhase);

        string three = Do(Commands("frames 20"));
        // By 45 frames after the mole was put, the countdown shows 3, and it drops by one 30
        // frames later.
        Assert.True(SaveMe.isSaveMePhase);
        Assert.Contains("Save me count: 3", three);
        Assert.Contains("Game over: RETRY ?", three);
        Assert.Contains("Save me count: 2", Do(Commands("frames 30")));

        float pos = gVariables.gCurPos;
        // The tap spends one potion: the count falls to 2 and is written to field 6 of "Game Data"
        // at once.
        string saved = Do("tap", "SaveMe button");
        Assert.False(gVariables.gIsFailed);
        Assert.False(SaveMe.isSaveMePhase);
        Assert.DoesNotContain("Save me button", saved);
        Assert.Equal(2, gameData.spSaveme);
        Assert.Equal("2", PlayerPrefs.GetString("Game Data").Split(' ')[6]);
        Assert.Contains("Pina Pina Invisible at", saved);
        Do(Commands("frames 30"));
        // The run goes on after the revive, gaining more than 1 in 30 frames.
        Assert.True(gVariables.gCurPos > pos + 1f);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithNoPotionTheTapDoesNothingTheCountdownClosesThePanelAndBackStoresAFail()
    {
        Stage(0);
        gameData.spSaveme = 0;
        LoseToAMonster();
        Do(Commands("frames 40"));
        string tapped = Do("tap", "SaveMe button");
        Assert.True(SaveMe.isSaveMePhase);
        Assert.Contains("Save me button", tapped);
        Assert.Equal(0, gameData.spSaveme);
        // Nothing was spent, so "Game Data" was never written.
        Assert.False(PlayerPrefs.HasKey("Game Data"));

        // Ninety more frames run the countdown out: the panel closes and the run stays failed.
        string closed = Do(Commands("frames 90"));
        Assert.False(SaveMe.isSaveMePhase);
        Assert.DoesNotContain("Save me button", closed);
        Assert.True(gVariables.gIsFailed);

        string back = Do(Commands("tap gameover_back frames 1"));
        Assert.StartsWith("scene 2", back);
        // Cleared 2 marks a failed stage, against 1 for a clear and 0 before a result is stored.
        Assert.Equal(2, gVariables.resultD.getCleared());
        string result = Do(Commands("frames 90"));
        Assert.Contains("menu 3", result);
        Assert.Contains("DeathMessage: \"Rawr...\"", result);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RetryAddsTheRunsLunasAndPlaysTheStageAgain()
    {
        // Field 7 of the saved data, 100, is the lunas held before this run.
        PlayerPrefs.SetString("Game Data", "0 0 0 0 0 3 3 100 0 0 1 1");
        StageZeroFromTheMenu();
        Put("gold orb", 0.25f);
        // Both orbs, at 0.25 and 0.45 ahead, are eaten within the 8 frames.
        Put("gold orb", 0.45f);
        Do(Commands("frames 8"));
        Assert.Equal(2, gVariables.gCurCoins);
        LoseToAMonster();
        Do(Commands("frames 40"));
        Assert.True(SaveMe.isSaveMePhase);

        string again = Do(Commands("tap gameover_retry frames 1"));
        // Retry adds the run's two lunas to the 100 held and saves the total: 102.
        Assert.Equal(102, gameData.totalLuna);
        Assert.Equal("102", PlayerPrefs.GetString("Game Data").Split(' ')[7]);
        Assert.StartsWith("scene 3", again);
        Assert.False(SaveMe.isSaveMePhase);
        // The new run starts with no lunas.
        Assert.Equal(0, gVariables.gCurCoins);
        Assert.Contains("state running", again);
        Assert.Empty(Engine.errors);
    }
    // ---- the pause menu

    [Fact]
    public void PauseIsRefusedWhileLockedOrInASpecialAndResumeCountsThreeTwoOne()
    {
        Stage(0);
        // The game-over panel's Back is parked off screen while the run goes on: no finger reaches it.
        Assert.Throws<ArgumentException>(() => Host.Tap("gameover_back"));
        // Tapped at once, while the overlay is still locked, the pause is refused.
        Do(Commands("tap Pause_button"));
        Assert.False(gVariables.gIsPauseMode);

        // Sixty frames later the same tap pauses the game.
        string paused = Do(Commands("frames 60 tap Pause_button"));
        Assert.True(gVariables.gIsPauseMode);
        Assert.Contains("Paused: PAUSED", paused);
        float pos = gVariables.gCurPos;
        Do(Commands("frames 30"));
        Assert.Equal(pos, gVariables.gCurPos);

        Do(Commands("tap Pause_resume"));
        Assert.DoesNotContain("Paused: PAUSED", Do(Commands("frames 5")));
        // Each count shows for 30 frames while the game stays paused.
        foreach (string count in new[] { "3", "2", "1" })
        {
            Assert.Contains("Resume countdown: " + count, Do(Commands("frames 30")));
            Assert.True(gVariables.gIsPauseMode);
        }
        // After the three counts, 20 more frames still find the game paused, and it resumes within
        // the 10 after that, about 125 frames from the tap.
        Do(Commands("frames 20"));
        Assert.True(gVariables.gIsPauseMode);
        Assert.Equal(pos, gVariables.gCurPos);
        Do(Commands("frames 10"));
        Assert.False(gVariables.gIsPauseMode);
        Assert.True(gVariables.gCurPos > pos);

        // Purangi's blitz runs: no pause.
        Do(Commands("tap Purangi_button"));
        // A purangiPhase above 0 means the blitz is under way.
        Assert.True(gVariables.purangiPhase > 0);
        Do(Commands("tap Pause_button"));
        Assert.False(gVariables.gIsPauseMode);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PauseMenuFlipsAndSavesTheOptionsAndNewGameOrMainMenuOpensThatMenu()
    {
        Stage(0);
        string off = Do(Commands("frames 70 tap Pause_button tap Pause_music"));
        // An optionMusic of 1 means music off: both the check mark and the looping chapter music
        // leave the output.
        Assert.Equal(1, gameData.optionMusic);
        Assert.DoesNotContain("Music check", off);
        Assert.DoesNotContain("Stage ch1", off);
        // The options are saved at once: field 8 of "Game Data" is music and field 9 is sound
        // effects, each 1 when off.
        Assert.Contains("Game Data=0 0 0 0 0 3 3 0 1 0 ", off);
        string on = Do(Commands("tap Pause_music tap Pause_sfx"));
        Assert.Contains("Music check: x", on);
        Assert.DoesNotContain("Sound check", on);
        Assert.Contains("Game Data=0 0 0 0 0 3 3 0 0 1 ", on);

        // Scene 2 reads the saved gotoMenu and opens that menu: 3, the stages, for a new game; 2 for the main menu.
        string newGame = Do(Commands("tap Pause_newgame frames 1"));
        Assert.StartsWith("scene 2", newGame);
        Assert.Contains("menu 3", newGame);
        // Stage reloads scene 3 so the main-menu button can be tried from a fresh stage.
        Stage(0);
        string mainMenu = Do(Commands("frames 70 tap Pause_button tap Pause_mainmenu frames 1"));
        Assert.StartsWith("scene 2", mainMenu);
        Assert.Contains("menu 2", mainMenu);
        Assert.Empty(Engine.errors);
    }
}
