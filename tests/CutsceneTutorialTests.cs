/*
 * Plays the opening cutscene, the popup it leads to, the seven-section tutorial and the white
 * sheets by feeding command strings to the game, one frame being 1/30 s. Each case starts with
 * Run, goes on with Do, and then either searches the returned text or reads static game state such
 * as respawnThings_tutorial.nStageIdx, CharacterScript.TutFailed and gVariables. Any prefs a case
 * depends on are set ahead of its Run. Waits that hang on play go through Until with a condition,
 * and fixed frame counts are used where the timing is scripted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The opening cutscene (scene 1), the tutorial (scene 9), the chapter cutscenes (8, 10) and the white sheets.
public class CutsceneTutorialTests : Game
{
    /// <summary>
    /// The first 60 frames, two seconds, bring up the title menu, as BootTests checks, before the
    /// clicks start the opening.
    /// </summary>
    const string opening = "frames 60 click StoryModeBtn click Chapter1Btn click StagePlayBtn";
    // From the opening's popup into the tutorial, up to section 1's board.
    const string tutorial = opening + " tap Skip tap Pause_sfx frames 30";

    static string Pictures(string show)
    {
        // First throws InvalidOperationException when no line starts with "pictures:", so a
        // missing picture list fails the test instead of giving empty text.
        return show.Split('\n').First(l => l.StartsWith("pictures:"));
    }

    // Taps the tutorial's Skip as soon as each section's board shows.
    static void SkipSections(int n)
    {
        // Each pass gives the next board 10 frames to show before tapping, so n is a count of
        // sections, and 6 leaves the seventh to be played.
        for (int i = 0; i < n; i++) Do(Commands("frames 10 tap Skip"));
    }

    // From the top back down to the middle lane, where the tutorial's Lunas run.
    static void DownToTheMiddleLane()
    {
        Do(Commands("axis Vertical -1"));
        // Input.axes holds the -1 until it is set again, so the move goes on across the frames
        // Until runs and is zeroed once y is below 0.6.
        Assert.True(Until(() => PetScript_tutorial.curPurumiPosition.y < 0.6f));
        Do(Commands("axis Vertical 0"));
    }

    [Fact]
    public void OpeningShowsItsFramesInTurnThenBringsTheTutorialPopupForward()
    {
        Run(Commands(opening));
        // Counted from the clicks, the outputs come at frames 15, 45, 100, 180, 300 and 310; each
        // name keeps a trailing space so it cannot match a longer name that begins with it.
        Assert.Contains("bg1 o1_1 ", Pictures(Do(Commands("frames 15"))));
        string second = Pictures(Do(Commands("frames 30")));
        Assert.Contains("o1_2 ", second);
        Assert.DoesNotContain("o1_1 ", second);
        string third = Pictures(Do(Commands("frames 55")));
        Assert.Contains("bg2 ", third);
        Assert.Contains("o2_1 ", third);
        Assert.DoesNotContain("bg1 ", third);
        Assert.Contains("o3_2 ", Pictures(Do(Commands("frames 80"))));
        // At frame 300 the last picture is up but the popup is not; the next 10 frames bring it.
        string waiting = Do(Commands("frames 120"));
        Assert.Contains("o3_5 ", waiting);
        Assert.DoesNotContain("TutorialPopup", waiting);

        string popup = Do(Commands("frames 10"));
        Assert.StartsWith("scene 1", popup);
        Assert.Contains("TutorialPopup PlayBtn TutorialBtn", popup);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void OpeningGoesToTheStageWhenTheTutorialIsDoneOrTheStageIsLater()
    {
        // Stored ahead of Run as twenty groups of four values; this run then picks StageBtn2
        // instead of the default stage.
        PlayerPrefs.SetString("Stage Info", "1 0 0 0 1 0 0 0 " + string.Concat(Enumerable.Repeat("0 0 0 0 ", 18)));
        Assert.StartsWith("scene 1", Run(Commands("frames 60 click StoryModeBtn click Chapter1Btn click StageBtn2 click StagePlayBtn frames 300")));
        // After the same 310 frames the stage is loaded, with stage index 1 for StageBtn2 against
        // 0 for the default pick below.
        Assert.StartsWith("scene 3", Do(Commands("frames 10")));
        Assert.Equal(1, gVariables.stControl.getCurStage());

        PlayerPrefs.SetInt("TutorialFlag", 1);
        Run(Commands(opening + " frames 310"));
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(0, gVariables.stControl.getCurStage());
    }

    [Fact]
    public void SkipBringsThePopupAtOnceWhosePlayAndTutorialButtonsLoadTheirScenes()
    {
        string popup = Run(Commands(opening + " frames 15 tap Skip"));
        Assert.StartsWith("scene 1", popup);
        Assert.Contains("TutorialPopup PlayBtn TutorialBtn", popup);
        // These asserts show that in the popup, tapping Pause_music loads scene 3 and tapping
        // Pause_sfx loads scene 9.
        Assert.StartsWith("scene 3", Do(Commands("tap Pause_music")));

        Assert.StartsWith("scene 9", Run(Commands(opening + " tap Skip tap Pause_sfx")));

        PlayerPrefs.SetInt("TutorialFlag", 1);
        // With the flag saved, Skip goes straight to scene 3 and the popup is never shown.
        Assert.StartsWith("scene 3", Run(Commands(opening + " frames 15 tap Skip")));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TutorialRunsItsSectionsFromTheMapAndPassesThoseWhoseGoalIsMet()
    {
        string board = Run(Commands(tutorial));
        Assert.Contains("Tutorial section number: 1", board);
        Assert.Contains("Tutorial goal 1: Tilt to move Purumi up and down.", board);
        // Section 1's map puts two tap prompts beside its Lunas' lane.
        Do(Commands("frames 80"));
        // Only active clones are counted, so prompts that are already parked are left out.
        Assert.Equal(2, Engine.objects.Count(o => o.name == "tap(Clone)" && o.activeSelf));

        Do(Commands("frames 240"));
        // 240 and then 15 frames finish section 1, and the next 90 bring goal 2 up.
        Assert.Contains("Section passed: Great! Nicely done!", Do(Commands("frames 15")));
        string second = Do(Commands("frames 90"));
        Assert.Contains("Tutorial goal 2: Eat 5 Lunas.", second);
        Assert.Equal(4, respawnThings_tutorial.nStageIdx);

        // 310 more frames are enough for goal 2's five Lunas, and the board's Lunas line must
        // match gCurCoins.
        string third = Do(Commands("frames 310"));
        Assert.True(respawnThings_tutorial.sec_cleared_2 >= 5);
        Assert.Contains("  Lunas: " + gVariables.gCurCoins, third);
        Assert.Equal(6, respawnThings_tutorial.nStageIdx);
        Assert.False(CharacterScript.TutFailed);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ASectionWhoseGoalIsMissedSaysTryAgainAndRestarts()
    {
        // Section 3: eat the gold run for the shield, then fly over the monster so the shield never meets it.
        Run(Commands(tutorial + " tap Skip frames 10 tap Skip frames 10"));
        // The steering runs for 112 + 53 + 17 + 100 = 282 frames after the two Skips have ended
        // sections 1 and 2.
        Do(Commands("frames 112 axis Vertical 1 frames 53 axis Vertical -1 frames 17 axis Vertical 0 frames 100"));
        Assert.Equal(0, respawnThings_tutorial.sec_cleared_3);
        Assert.Equal(6, respawnThings_tutorial.nStageIdx);

        // 20 more frames bring the failure message, and TutFailed and nStageIdx change along with
        // it.
        string failed = Do(Commands("frames 20"));
        Assert.Contains("Section failed: Let's Try again!", failed);
        Assert.True(CharacterScript.TutFailed);
        Assert.Equal(5, respawnThings_tutorial.nStageIdx);

        // 110 frames later the section restarts: the message is gone and goal 3 is back on the
        // board.
        string again = Do(Commands("frames 110"));
        Assert.DoesNotContain("Let's Try again!", again);
        Assert.Contains("Tutorial goal 3:", again);
        Assert.Equal(6, respawnThings_tutorial.nStageIdx);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheLightFallsWhileNothingIsEatenAndItsRunningOutFailsTheSectionUntilLunasRaiseIt()
    {
        // Flown at the top, over section 1's Lunas.
        Run(Commands(tutorial + " axis Vertical 1"));
        // Nothing is eaten at the top, so gCurCoins is still 0 when TutFailed turns true.
        Assert.True(Until(() => CharacterScript.TutFailed));
        Assert.Equal(0, gVariables.gCurCoins);
        // One frame later the board shows the light at 0 of 45 together with the failure message.
        string failed = Do(Commands("frames 1"));
        Assert.Contains("light 0 of 45, level 0, near death", failed);
        Assert.Contains("Section failed: Let's Try again!", failed);
        Assert.Equal(1, respawnThings_tutorial.nStageIdx);

        // On the retry, down in the Lunas' lane, they raise the light.
        Assert.True(Until(() => !gVariables.gIsGameOver));
        // The steering waits until gIsGameOver has cleared, so the move lands in the retried
        // section.
        DownToTheMiddleLane();
        Assert.True(Until(() => gVariables.gCurCoins > 0));
        // The light is read once the first Luna is eaten and read again 10 frames on, so only a
        // rise passes.
        int light = gVariables.gLightStatus;
        Do(Commands("frames 10"));
        Assert.True(gVariables.gLightStatus > light);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SkipEndsEachSectionAndAfterTheLastSavesTheFlagAndLoadsTheStage()
    {
        // The first Skip ends section 1 at once, so goal 1 is already gone from the next output.
        Assert.DoesNotContain("Tutorial goal 1", Run(Commands(tutorial + " tap Skip")));
        Assert.Contains("Tutorial goal 2:", Do(Commands("frames 10")));

        // SkipSections runs through sections 2 to 6, which leaves goal 7 on the board.
        SkipSections(5);
        Assert.Contains("Tutorial goal 7:", Do(Commands("frames 10")));
        // The flag is not written until the last section ends.
        Assert.False(PlayerPrefs.HasKey("TutorialFlag"));
        // Skipping section 7 loads scene 3, saves TutorialFlag as 1 and turns isTutorial off.
        Assert.StartsWith("scene 3", Do(Commands("tap Skip")));
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialFlag"));
        Assert.False(gVariables.isTutorial);

        // Played again from the Option menu once the flag is saved, it ends there.
        Assert.StartsWith("scene 9", Run(Commands("frames 60 click OptionBtn click TutorialReplayBtn frames 30")));
        // With the flag saved, all seven sections are skipped, and 30 frames later the title shows
        // menu 8; the trailing space keeps a longer number from matching.
        SkipSections(7);
        string title = Do(Commands("frames 30"));
        Assert.StartsWith("scene 2", title);
        Assert.Contains("menu 8 ", title);
        Assert.Empty(Engine.errors);
    }

    // The special's tap once section 7's monsters are near, no section failing on the way.
    static void TapPinasSpecial()
    {
        // && binds tighter than ||, so the wait ends on any failure, or on nStageIdx 14 once idx
        // reaches 94. Ending on a failure lets the next assert report it at once instead of the
        // wait running on.
        Assert.True(Until(() => CharacterScript.TutFailed || respawnThings_tutorial.nStageIdx == 14 && respawnThings_tutorial.idx >= 94));
        Assert.False(CharacterScript.TutFailed);
        // Do with no commands returns the current output, which is checked for the ready special
        // before Host.Tap taps it.
        Assert.Contains("Pina's special ready", Do());
        Host.Tap("pina special");
    }

    [Fact]
    public void AfterAFailedSection2TheOthersArePlayedAndSection7IsWonByPinasSpecial()
    {
        // Section 2 flown over at the top: it fails, and the special is parked while the game is over.
        Run(Commands(tutorial + " frames 335 axis Vertical 1"));
        // One frame after TutFailed turns true the special shows as hidden, and nStageIdx reads 3.
        Assert.True(Until(() => CharacterScript.TutFailed));
        Assert.Contains("Pina's special hidden", Do(Commands("frames 1")));
        Assert.Equal(3, respawnThings_tutorial.nStageIdx);
        // The steering waits for TutFailed to clear, so it applies to the replayed section.
        Assert.True(Until(() => !CharacterScript.TutFailed));
        DownToTheMiddleLane();
        // Replayed, it passes, and the Lunas keep the light up through the others.
        Assert.True(Until(() => respawnThings_tutorial.nStageIdx == 5));
        // From here TapPinasSpecial waits through the sections in between until section 7.
        TapPinasSpecial();
        // 260 frames after the tap the tutorial is over: scene 3 loads and the flag is saved.
        Assert.StartsWith("scene 3", Do(Commands("frames 260")));
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialFlag"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LastSectionMissedIsRetriedAndWonByPinasSpecial()
    {
        Run(Commands(tutorial));
        // Six skips leave section 7 to be played with no input, and it misses its goal.
        SkipSections(6);
        Assert.True(Until(() => CharacterScript.TutFailed));
        Assert.Equal(0, respawnThings_tutorial.sec_cleared_7);
        Assert.Equal(13, respawnThings_tutorial.nStageIdx);
        Assert.True(Until(() => !CharacterScript.TutFailed));
        // The special is tapped only on the retry, after TutFailed has cleared.
        TapPinasSpecial();
        // 60 frames after the tap sec_cleared_7 is at least 1; 110 more show the start message
        // with the flag already saved, and 90 more load scene 3.
        Do(Commands("frames 60"));
        Assert.True(respawnThings_tutorial.sec_cleared_7 >= 1);
        Assert.Contains("Start message: Let's go!", Do(Commands("frames 110")));
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialFlag"));
        Assert.StartsWith("scene 3", Do(Commands("frames 90")));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WhiteSheetsFadeFromTheFrontThenPark()
    {
        // Scene 1's (WhiteOut2) fades over a second, the chapter cutscene's (WhiteOut) over half a second.
        Assert.Contains("WhiteSheet(alpha 0.50)", Run(Commands(opening + " frames 15")));
        // 15 frames are half a second, so the one-second fade stands at 0.50. 16 more take it past
        // its end, and the sheet is parked at z 9 with alpha back at 1, gone from the output.
        string parked = Do(Commands("frames 16"));
        Assert.DoesNotContain("WhiteSheet", parked);
        Assert.Equal(9f, Engine.Find("WhiteSheet").transform.position.z);
        Assert.Equal(1f, Engine.Find("WhiteSheet").renderer.material.color.a);

        Run(Commands("frames 60"));
        // Once LoadNow(10) brings up scene 10, 8 frames make up about 0.27 s of its half-second
        // fade, leaving alpha near 0.47, and 8 more end the fade.
        Engine.LoadNow(10);
        Assert.Contains("WhiteSheet(alpha 0.47)", Do(Commands("frames 8")));
        Assert.DoesNotContain("WhiteSheet", Do(Commands("frames 8")));
        Assert.Equal(9f, Engine.Find("WhiteSheet").transform.position.z);
    }
}
