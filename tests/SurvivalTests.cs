/*
 * Plays survival mode in scene 4 from the title menu and checks the spawner, the breaks between
 * stages, the score and the records kept in "Infinite Data". Each test starts with Run on the
 * start clicks, sometimes after seeding PlayerPrefs or signing in with the friends commands. It
 * then waits on game state with Until, whose cap here is 20000 frames. Score recomputes the shown
 * score, Best reads the saved records and Alpha reads how opaque a cover is.
 * SurvivalBreak.slideinPhase marks the steps of each break between stages, and it is 0 once play
 * resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Survival mode (scene 4), from the title menu's survival start button to the result and the records.
public class SurvivalTests : Game
{
    /// <summary>
    /// Title-menu clicks that begin a survival run; tests append frames or other commands to it.
    /// </summary>
    const string start = "frames 60 click SurvivalModeBtn click SurvivalGoBtn";
    /// <summary>
    /// Adds Ann, Bob and Cid with 5000, 3000 and 2000 points before signing in, so the player
    /// starts below all three.
    /// </summary>
    const string friends = "friend 200 Ann 5000 friend 300 Bob 3000 friend 400 Cid 2000 frames 60 click FacebookBtn frames 2 ";

    // A survival run is long: frames run until done holds, for up to 20000 frames.
    static new bool Until(Func<bool> done, int frames = 20000)
    {
        // Hiding Game.Until makes every wait here default to 20000 frames; a false result means
        // the condition never held in time.
        return Game.Until(done, frames);
    }

    static int Score()
    {
        // Survival scores distance by gDistanceScorePerSec rather than the story's 10, and
        // truncates the product before adding the bonus.
        return (int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints;
    }

    static string[] Best()
    {
        // The record is six space-separated fields; these tests read score, distance and lunas as
        // the first three.
        return PlayerPrefs.GetString("Infinite Data").Split(' ');
    }

    static float Alpha(string name)
    {
        return Engine.Find(name).renderer.material.color.a;
    }

    [Fact]
    public void SectionsFollowTheStagePlanWithPatternsOfTheirTables()
    {
        Run(Commands(start));
        // What respawnThings_inf makes of each cell code, and how far under its lane the prefab's pivot sits.
        string[] names = { "", "gold orb", "red orb", "mole", "", "", "", "turtle", "lightkeeper", "slow", "magnet", "takeall", "invisible", "dash orange", "dash blue" };
        // Both arrays are indexed by cell code. An empty name means the code places nothing here,
        // code 4 included, and pinkme clones are counted on their own. The lane is (y - pivot) /
        // 0.24, rounded: a mole at y 0.42 gives (0.42 + 0.06) / 0.24 = 2.
        float[] pivot = { 0f, 0.1f, 0.1f, -0.06f, 0f, 0f, 0f, -0.06f, -0.55f, -0.552f, -0.01f, -0.533f, -0.535f, -0.46f, -0.46f };
        int[] plan = hSurvivalMap.stage_maps_inf[0];
        List<string>[] placed = plan.Select(s => new List<string>()).ToArray();
        int[] columns = new int[plan.Length];
        HashSet<GameObject> seen = new HashSet<GameObject>(Engine.objects);
        // Each frame records the section's column index so far and the clones it placed, until the
        // spawner passes the plan's last section.
        while (respawnThings_inf.nStageIdx < plan.Length)
        {
            Engine.Frame();
            int s = respawnThings_inf.nStageIdx;
            // Once the frame moves past the last section, nothing of it is recorded.
            if (s >= plan.Length) break;
            columns[s] = respawnThings_inf.idx;
            // seen.Add is true only for objects not seen before, so each clone counts in the
            // section where it first appears.
            foreach (GameObject go in Engine.objects.Where(seen.Add).Where(o => o.name.EndsWith("(Clone)")))
            {
                // IndexOf gives -1 for names outside the table, which the code > 0 test drops.
                int code = Array.IndexOf(names, go.name.Replace("(Clone)", ""));
                if (go.name == "pinkme(Clone)") placed[s].Add("pinkme");
                else if (code > 0) placed[s].Add(code + "@" + Math.Round((go.transform.position.y - pivot[code]) / 0.24f));
            }
        }

        int[][][][] tables = { hOrbs.section_easy, hOrbs.section_normal, hOrbs.section_hard, hOrbs.section_crazy };
        for (int s = 0; s < plan.Length; s++)
        {
            Assert.True(columns[s] > 50);
            // Plan codes of 10 and over put one pinkme in the section, and lower codes none.
            Assert.Equal(plan[s] >= 10 ? 1 : 0, placed[s].Count(p => p == "pinkme"));
            List<string> got = placed[s].Where(p => p != "pinkme").OrderBy(p => p, StringComparer.Ordinal).ToList();
            // The tens are dropped to pick the table: code 12 means a pinkme with a hard pattern,
            // code 1 a normal pattern alone. Only the columns already placed are compared, as
            // "code@lane" strings sorted ordinally, with row 4 - lane holding lane lane.
            Assert.Contains(tables[plan[s] % 10], pattern =>
                Enumerable.Range(0, 5).SelectMany(lane => pattern[4 - lane].Take(columns[s]).Where(c => c < names.Length && names[c] != "").Select(c => c + "@" + lane))
                    .OrderBy(p => p, StringComparer.Ordinal).SequenceEqual(got));
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheRunGoesAtSurvivalSpeedToTheFirstTrackScoresItsDistanceAndReportsTheDistanceAchievements()
    {
        string running = Run(Commands(start + " frames 30"));
        Assert.Contains("sound: Stage ch1 (loop)", running);
        Assert.Equal(1.8f, gVariables.gCurSpeed);
        float far = gVariables.gTotalDist_inf;
        for (int i = 0; i < 60; i++)
        {
            // The score shown is the distance's points plus the bonus as the frame began.
            int bonus = gVariables.gBonusPoints;
            Engine.Frame();
            Assert.Equal((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + bonus, int.Parse(gVariables.ScoreTextMesh.text));
        }
        // 1.8 × 60 / 30 = 3.6: the same per-frame step of speed / 30 seen in story mode.
        Assert.Equal(far + 3.6f, gVariables.gTotalDist_inf, 2);

        // The achievement is not reported at 59 and is reported at 60 with progress 100.
        Assert.True(Until(() => gVariables.gTotalDist_inf >= 59f));
        Assert.False(Social.progress.ContainsKey("achievement_18"));
        Assert.True(Until(() => gVariables.gTotalDist_inf >= 60f));
        Assert.Equal(100, Social.progress["achievement_18"]);
        Assert.False(Social.progress.ContainsKey("achievement_19"));
        // Field 17 of "Achievement Data", the eighteenth, is saved as earned.
        Assert.Equal("1", PlayerPrefs.GetString("Achievement Data").Split(' ')[17]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ClearStageWalksTheStagesByFoursPastEightToElevenAndStartsANewPartAfterTheLast()
    {
        Run(Commands(start + " frames 2"));
        PetScript pet = (PetScript)Engine.Find("Purumi").GetComponent(typeof(PetScript));
        // Clears walk the stages in steps of four, skipping 8 to 11: 4, 12, 16, then 1, 5, 13, 17
        // and on to 19. After 19 comes 0 in part 1.
        int[] order = { 4, 12, 16, 1, 5, 13, 17, 2, 6, 14, 18, 3, 7, 15, 19, 0, 4 };
        for (int i = 0; i < order.Length; i++)
        {
            // Any position works here; clearStage must reset it to 0.
            gVariables.gCurPos = 40f;
            pet.clearStage();
            // The first 15 clears stay in part 0; the sixteenth, back to stage 0, starts part 1.
            int stage = order[i], part = i < 15 ? 0 : 1;
            Assert.Equal(stage, gVariables.currentStage);
            Assert.Equal(part, gVariables.currentPart);
            Assert.Equal(stage, gVariables.stControl.getCurStage());
            Assert.Equal(stage / 4 * 4, gVariables.stControl.getBaseStage());
            Assert.Equal(0f, gVariables.gCurPos);
            Assert.Equal(1, SurvivalBreak.slideinPhase);
            // Part 0 takes the speed from speed_inf. Part 1 computes it: stage 0 gives 2.6 and
            // stage 4 gives 2.6 + 0.1 × 1 = 2.7.
            float speed = part == 0 ? hSurvivalMap.speed_inf[stage] : 2.6f + 0.1f * (stage / 4 + stage % 4 * 5);
            Assert.Equal(speed, gVariables.gCurSpeed, 4);
            Assert.Equal(speed, gVariables.gNormalSpeed, 4);
            // Part 0 picks overlay row stage % 4 capped at 2, so stage 4 uses row 0, 13 row 1 and
            // 15 row 2; part 1 always uses row 2.
            float[] light = hSurvivalMap.overlay_inf[part == 1 ? 2 : Math.Min(stage % 4, 2)];
            Assert.Equal(light, new[] { gVariables.minusOverlay, gVariables.minusOverlayAtLv4, gVariables.plusOverlay, gVariables.plusOverlayAtLv0 });
        }

        // A retry after that long run starts again with the first row's drain and gain.
        Do(Commands("axis Vertical -1"));
        // Holding down loses the run; the wait ends when the title scene 2 has loaded.
        Assert.True(Until(() => Application.loadedLevel == 2));
        Do(Commands("frames 60 click SurvivalRetryBtn frames 2"));
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(hSurvivalMap.overlay_inf[0], new[] { gVariables.minusOverlay, gVariables.minusOverlayAtLv4, gVariables.plusOverlay, gVariables.plusOverlayAtLv0 });
    }

    [Fact]
    public void TheBreakShowsWhatRemainsToBeatThenANewBestAndPlayGoesOnWithTheMapRefreshed()
    {
        // The seeded best of 1500 is above the score at the first break and below the score at the
        // second.
        PlayerPrefs.SetString("Infinite Data", "1500 0 0 0 0 0");
        Run(Commands(start));
        Assert.True(Until(() => SurvivalBreak.slideinPhase == 2));
        string first = Host.Show();
        // The break names the stage play moves into, here 4.
        Assert.Contains("survival stage 4", first);
        Assert.Contains("Best score: 1500", first);
        Assert.Contains("Remaining score: " + (1500 - Score()), first);
        Assert.Contains("To beat: to beat your best", first);
        Assert.DoesNotContain("NEW BEST", first);
        // The map stays marked for refresh during the break and is unmarked once play resumes.
        Assert.True(respawnThings_inf.doRefreshMap);

        Assert.True(Until(() => SurvivalBreak.slideinPhase == 0));
        Assert.False(respawnThings_inf.doRefreshMap);
        Assert.False(ControlOverlay.lockOverlay);
        // The break panel is back at x 2.5, and the spawner restarts at section 0 of the new
        // stage.
        Assert.Equal(2.5f, Engine.Find("Survival break").transform.position.x);
        Assert.Equal(0, respawnThings_inf.nStageIdx);
        Assert.Contains("state running", Do(Commands("frames 30")));
        // Play goes on to the last section of stage 4's plan, and the next break shows stage 12.
        Assert.True(Until(() => respawnThings_inf.nStageIdx == hSurvivalMap.stage_maps_inf[4].Length - 1));

        Assert.True(Until(() => SurvivalBreak.slideinPhase == 2));
        string second = Host.Show();
        Assert.Contains("survival stage 12", second);
        Assert.Contains("New best: NEW BEST SCORE!", second);
        Assert.Contains("Best score: " + Score(), second);
        Assert.DoesNotContain("Remaining score", second);
        Assert.Empty(Engine.errors);
    }

    // Signed in with no friend ranked, the break shows the best score and what remains, as signed out.
    [Fact]
    public void SignedInAloneTheBreakShowsTheBestScoreAndWhatRemains()
    {
        PlayerPrefs.SetString("Infinite Data", "1500 0 0 0 0 0");
        Run(Commands("frames 60 click FacebookBtn frames 2 click SurvivalModeBtn frames 60 click SurvivalGoBtn"));
        // With no friend ranked, the rank list holds one entry.
        Assert.Equal(1, TitleMain.FBrankStringLength);
        Assert.True(Until(() => SurvivalBreak.slideinPhase == 2));
        string shown = Host.Show();
        Assert.Contains("Best score: 1500", shown);
        Assert.Contains("Remaining score: " + (1500 - Score()), shown);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithFacebookTheBreakAndTheResultPlaceThePlayerAmongTheNearestRanks()
    {
        // 9000 lunas held and achievement_21 (over 1000 lunas) earned before.
        PlayerPrefs.SetString("Game Data", "0 0 0 0 0 3 3 9000 0 0 1 1");
        // Thirty-three fields, with only the twenty-first (index 20) set.
        PlayerPrefs.SetString("Achievement Data", string.Join(" ", Enumerable.Range(1, 33).Select(i => i == 21 ? "1" : "0")));
        Run(Commands(friends + "click SurvivalModeBtn frames 60 click SurvivalGoBtn"));
        // Phase 3 is the part of the break that shows ranks.
        Assert.True(Until(() => SurvivalBreak.slideinPhase == 3));
        // Below 2000 at the first break, the player shows as #4 under the two ranks just above:
        // Bob at #2 and Cid at #3.
        string ranks = Host.Show();
        foreach (string row in new[] { "Rank 1 name: Bob", "Rank 1 score: 3000", "Rank 1 rank: #2",
                                       "Rank 2 name: Cid", "Rank 2 score: 2000", "Rank 2 rank: #3",
                                       "Rank 3 name: Player", "Rank 3 score: " + Score(), "Rank 3 rank: #4" })
            Assert.Contains(row, ranks);

        // At the next break the player has passed Cid only: #3 under Bob.
        Assert.True(Until(() => gVariables.currentStage == 12 && SurvivalBreak.slideinPhase == 3));
        // Above 2000 but below 3000 at the stage 12 break, the player is #3 and the rows above
        // become Ann and Bob.
        string passed = Host.Show();
        foreach (string row in new[] { "Rank 1 name: Ann", "Rank 1 rank: #1", "Rank 2 name: Bob", "Rank 2 rank: #2",
                                       "Rank 3 name: Player", "Rank 3 score: " + Score(), "Rank 3 rank: #3" })
            Assert.Contains(row, passed);

        Do(Commands("axis Vertical -1"));
        Assert.True(Until(() => Application.loadedLevel == 2));
        string result = Do(Commands("frames 60"));
        Assert.Contains("menu 10", result);
        foreach (string row in new[] { "ResultRow1Rank: #1", "ResultRow1Name: Ann", "ResultRow2Rank: #2", "ResultRow2Name: Bob",
                                       "ResultRow3Rank: #3", "ResultRow3Name: Player", "ResultRow3Score: " + Score() })
            Assert.Contains(row, result);
        // The run's lunas join the 9000 and the Facebook bonus; the luna achievements are reported once.
        Assert.Contains("lunas " + (10000 + gVariables.gCurCoins), result);
        // 10000 is the 9000 held plus 1000 more, with the run's lunas on top. The run's score is
        // posted once to the leaderboard.
        Assert.Equal(new List<long> { Score() }, Social.scores["leaderboard_01"]);
        // achievement_21, earned before, is not reported again. achievement_22 is reported at 100
        // and saved in field 21, and achievement_23 is not reached.
        Assert.False(Social.progress.ContainsKey("achievement_21"));
        Assert.Equal(100, Social.progress["achievement_22"]);
        Assert.False(Social.progress.ContainsKey("achievement_23"));
        Assert.Equal("1", PlayerPrefs.GetString("Achievement Data").Split(' ')[21]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void OneRevivePerRunThenTheSecondLossIsGameOverAndTheResultAndRecordsShowTheRun()
    {
        Run(Commands(start));
        // Waits until play resumes after the stage 12 break, then holds down to lose.
        Assert.True(Until(() => gVariables.currentStage == 12 && SurvivalBreak.slideinPhase == 0));
        Do(Commands("axis Vertical -1"));
        Assert.True(Until(() => SaveMe.isSaveMePhase));
        Assert.Contains("Save me count: 3", Do(Commands("frames 2")));
        // The tap spends one potion, resumes play and reports achievement_16.
        Host.Tap("SaveMe button");
        Assert.Contains("state running", Host.Show());
        Assert.Equal(2, gameData.spSaveme);
        Assert.Equal(100, Social.progress["achievement_16"]);

        Assert.True(Until(() => gVariables.gIsFailed));
        // A second loss in the same run skips SaveMe: game over shows within 60 frames and no
        // potion is spent.
        Assert.True(Until(() => Host.Show().Contains("Game over: GAME OVER"), 60));
        Assert.False(SaveMe.isSaveMePhase);
        Assert.Equal(2, gameData.spSaveme);
        Assert.Equal(4, Application.loadedLevel);
        int score = Score(), lunas = gVariables.gCurCoins;
        // The distance is truncated to hundredths: 133.937 gives 13393 / 100 = 133.93.
        string[] best = { score.ToString(), ((int)(gVariables.gTotalDist_inf * 100) / 100f).ToString(), lunas.ToString() };

        // After 150 frames the title shows the survival result in menu 10.
        string result = Do(Commands("frames 150"));
        Assert.Contains("scene 2", result);
        Assert.Contains("menu 10", result);
        Assert.Contains("SurvivalResultScore: " + score, result);
        Assert.Contains("SurvivalResultLunas: " + lunas, result);
        Assert.Contains("SurvivalDeathMessage: \"Rawr...\"", result);
        // The first three saved fields equal this run's score, distance and lunas.
        Assert.Equal(best, Best().Take(3));

        // The record menu, 9, shows the same values.
        string record = Do(Commands("click SurvivalResultOkBtn click SurvivalBackBtn click MyRecordBtn"));
        Assert.Contains("menu 9", record);
        Assert.Contains("BestScore: " + best[0], record);
        Assert.Contains("BestDistance: " + best[1], record);
        Assert.Contains("BestLunas: " + best[2], record);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WhenTheCountdownRunsOutTheRunEndsAndOnlyBetterRecordsAreKept()
    {
        // Bests cut to hundredths that a float holds just below (133.93 is 133.9299...): kept as they are.
        PlayerPrefs.SetString("Infinite Data", "99999 133.93 5 99 99 19.3");
        Run(Commands(start));
        Assert.True(Until(() => SurvivalBreak.slideinPhase == 2));
        Do(Commands("axis Vertical -1"));
        Assert.True(Until(() => SaveMe.isSaveMePhase));
        // Without a tap the countdown runs out and the run ends in game over.
        Assert.True(Until(() => !SaveMe.isSaveMePhase));
        Assert.Contains("Game over: GAME OVER", Host.Show());
        int score = Score(), lunas = gVariables.gCurCoins;

        string result = Do(Commands("frames 60"));
        Assert.Contains("menu 10", result);
        Assert.Contains("SurvivalResultScore: " + score, result);
        Assert.Contains("SurvivalResultBest: 99999", result);
        Assert.Contains("NeedToBeatScore: " + (99999 - score), result);
        // Only the lunas field changes, to this run's count; the other five, the 133.93 distance
        // among them, keep their stored text.
        Assert.Equal(new[] { "99999", "133.93", lunas.ToString(), "99", "99", "19.3" }, Best());
        // No revive was taken, so all three potions remain.
        Assert.Equal(3, gameData.spSaveme);
        Assert.Contains("BestDistance: 133.93", Do(Commands("click SurvivalResultOkBtn click SurvivalBackBtn click MyRecordBtn")));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SurvivalRefreshFadesItsCoverOutAsPlayGoesOnAfterTheBreak()
    {
        Run(Commands(start));
        // The cover is clear before the first break, more than half opaque in phase 3, and clear
        // again 4 frames later.
        Assert.Equal(0f, Alpha("Refresh cover"));
        Assert.True(Until(() => SurvivalBreak.slideinPhase == 3));
        Assert.True(Alpha("Refresh cover") > 0.5f);
        Assert.Contains("refresh cover", Host.Show());
        Do(Commands("frames 4"));
        Assert.Equal(0f, Alpha("Refresh cover"));
        Assert.DoesNotContain("refresh cover", Host.Show());
    }
}
