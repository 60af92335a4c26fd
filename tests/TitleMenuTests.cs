/*
 * Drives the title scene (scene 2) through scripted input and checks both its visible state and
 * what it stores in PlayerPrefs. Each test starts a session with Run and continues it with Do, so
 * later commands act on the state the earlier ones left. SetStages and Stage write and read the
 * "Stage Info" string, which holds four numbers per stage. Result fakes the return from a story
 * stage by filling the shared result data before reloading the title. Toggled options, stage
 * results and unlocks are read back from PlayerPrefs to prove they were saved.
 */
using UnityEngine;
using Xunit;

// The title menu's jobs (scene 2), driven by the example's commands.
public class TitleMenuTests : Game
{
    // "Stage Info" as gVariables.storeStageInfo writes it: per stage "unlocked best lunas stars ".
    static void SetStages(params string[] rows)
    {
        string s = string.Empty;
        // Always writes 20 stages of four fields each and pads missing rows with "0 0 0 0"
        // (locked, no score). For example, SetStages("1 0 0 0") unlocks only stage 0, and the
        // string ends with a trailing space.
        for (int i = 0; i < 20; i++) s += (i < rows.Length ? rows[i] : "0 0 0 0") + " ";
        PlayerPrefs.SetString("Stage Info", s);
    }

    static string Stage(int n)
    {
        string[] v = PlayerPrefs.GetString("Stage Info").Split(' ');
        // Stage n starts at field n*4, so Stage(3) joins fields 12 to 15. The empty element that
        // the trailing space leaves after Split is never reached for n below 20.
        return v[n * 4] + " " + v[n * 4 + 1] + " " + v[n * 4 + 2] + " " + v[n * 4 + 3];
    }

    // What a story stage leaves behind (gVariables.storeData, curScene 1) before it loads the title.
    static string Result(int stage, int cleared, int score, int lunas, int deathType)
    {
        // Rounds down to the first stage of a four-stage block: stage 3 gives base 0 and stage 5
        // gives base 4.
        gVariables.stControl.setBaseStage(stage / 4 * 4);
        gVariables.stControl.setCurStage(stage);
        gVariables.resultD.setCleared(cleared);
        gVariables.resultD.setScore(score);
        gVariables.resultD.setLunas(lunas);
        gVariables.resultD.setDeathType(deathType);
        // curScene 1 makes the title handle a stage result when it loads. The 90 frames give it
        // time to show the result menu before the output is captured.
        gVariables.curScene = 1;
        Application.LoadLevel(2);
        return Do("frames 90".Split(' '));
    }

    [Fact]
    public void MenuButtonsShowTheirMenusAndPlayButtonsStartARun()
    {
        // Each Run waits 60 frames so the title is ready before the first click.
        Assert.Contains("menu 2 (showing 2)", Run(Commands("frames 60 click StoryModeBtn")));
        Assert.Contains("menu 4 (showing 4)", Run(Commands("frames 60 click SurvivalModeBtn")));
        Assert.Contains("menu 6 (showing 6)", Run(Commands("frames 60 click StoryModeBtn click LunaShopBtn")));
        Assert.Contains("menu 7 (showing 7)", Run(Commands("frames 60 click StoryModeBtn click ItemShopBtn")));
        Assert.Contains("menu 8 (showing 8)", Run(Commands("frames 60 click OptionBtn")));
        Assert.Contains("menu 9 (showing 9)", Run(Commands("frames 60 click MyRecordBtn")));

        // The output starts with the scene that was loaded: story stages load scene 1 and survival
        // loads scene 4. The survival flag tells the two kinds of run apart.
        Assert.StartsWith("scene 1", Run(Commands("frames 60 click StoryModeBtn click Chapter1Btn click StagePlayBtn")));
        Assert.False(gVariables.stControl.getIsSurvival());
        Assert.StartsWith("scene 4", Run(Commands("frames 60 click SurvivalModeBtn click SurvivalGoBtn")));
        Assert.True(gVariables.stControl.getIsSurvival());
    }

    [Fact]
    public void ChaptersShowLockedButtonsAndStagesShowStarsNameAndPicture()
    {
        // Stage 0 has 2 stars, stage 1 has 4, stage 2 is open but unplayed, and stage 3 stays
        // locked. That is why chapter 1 shows StageBtn4Locked and stage 3 shows no stars.
        SetStages("1 2500 40 2", "1 3500 60 4", "1 0 0 0");
        string chapters = Run(Commands("frames 60 click StoryModeBtn"));
        Assert.Contains("Chapter1Btn Chapter2Locked", chapters);
        Assert.DoesNotContain("Chapter2Btn", chapters);

        string stages = Do(Commands("click Chapter1Btn frames 2"));
        Assert.Contains("menu 3 (showing 3)", stages);
        Assert.Contains("ChapterName: Moonlit Meadow", stages);
        Assert.Contains("StageName: Stage 1-1", stages);
        Assert.Contains("StagePicture=s1p1", stages);
        Assert.Contains("StageBtn1 StageBtn2 StageBtn3 StageBtn4Locked", stages);
        Assert.Contains("Stage1Star2 Stage2Star1 Stage2Star2 Stage2Star3 Stage2Star4", stages);
        Assert.DoesNotContain("Stage1Star3", stages);
        Assert.DoesNotContain("Stage3Star1", stages);

        string picked = Do(Commands("click StageBtn2"));
        Assert.Contains("StageName: Stage 1-2", picked);
        Assert.Contains("StagePicture=s1p2", picked);
        Assert.Contains("StageBtn1=stageselect StageBtn2=stageselected", picked);
        // Button names count from 1 but curStage counts from 0, so StageBtn2 selects stage 1.
        Assert.Equal(1, gVariables.stControl.getCurStage());
    }

    [Fact]
    public void ClearedLastStageOfAChapterOpensTheNextChapterAndIsSaved()
    {
        // The eighth field (1000) is the luna total, which the result below raises by 50 to 1050.
        PlayerPrefs.SetString("Game Data", "0 0 0 0 0 3 3 1000 0 0 1 1");
        SetStages("1 0 0 0", "1 0 0 0", "1 0 0 0", "1 0 0 0");
        Run(Commands("frames 60"));
        // Clears stage 3, the last stage of chapter 1, with 2100 points and 50 lunas. That earns 2
        // stars, saves them as stage 3's best, unlocks stage 4 (the first stage of chapter 2) and
        // sets field 7 of "Achievement Data" to 1.
        string result = Result(3, 1, 2100, 50, 0);
        Assert.Contains("menu 3 (showing 3)", result);
        Assert.Contains("ResultScore: 2100", result);
        Assert.Contains("ResultLunas: 50", result);
        Assert.Contains("ResultStar1 ResultStar2", result);
        Assert.DoesNotContain("ResultStar3", result);
        Assert.Contains("NextChapterBtn", result);
        Assert.Equal("1 2100 50 2", Stage(3));
        Assert.StartsWith("1 ", Stage(4));
        Assert.Contains("Game Data=0 0 0 0 0 3 3 1050 ", result);
        Assert.Equal("1", PlayerPrefs.GetString("Achievement Data").Split(' ')[7]);

        Assert.Contains("Chapter1Btn Chapter2Btn Chapter3Locked", Do(Commands("click NextChapterBtn")));

        string again = Run(Commands("frames 60 click StoryModeBtn click Chapter1Btn frames 2"));
        Assert.Contains("StageBtn4", again);
        Assert.DoesNotContain("StageBtn4Locked", again);
        Assert.Contains("Stage4Star1 Stage4Star2", again);
        Assert.DoesNotContain("Stage4Star3", again);
    }

    [Fact]
    public void FailedStageShowsTheDeathMessageAndOpensNothing()
    {
        SetStages("1 0 0 0", "1 0 0 0", "1 0 0 0");
        Run(Commands("frames 60"));
        // Here a cleared value of 2 counts as a failure. The run's score and lunas are still
        // stored with 0 stars, stage 3 stays locked, and the death type is reset to 0 once the
        // message has been shown.
        string result = Result(2, 2, 900, 10, 3);
        Assert.Contains("DeathMessage: \"Rawr...\"", result);
        Assert.Contains("PinaFailed PurumiFailed", result);
        Assert.DoesNotContain("PinaNormal", result);
        Assert.DoesNotContain("ResultStar1", result);
        Assert.DoesNotContain("NextChapterBtn", result);
        Assert.Contains("StageBtn4Locked", result);
        Assert.Equal("1 900 10 0", Stage(2));
        Assert.Equal("0 0 0 0", Stage(3));
        Assert.Equal(0, gVariables.resultD.getDeathType());
    }

    [Fact]
    public void ResultStarsNeedMoreThanTheThresholdBestsStayAndOnlyTheLastStageOpensAChapter()
    {
        // Stage 2's thresholds are 1600 2200 3200: 2200 earns 2 stars, not 3.
        SetStages("1 0 0 0", "1 0 0 0", "1 2500 60 3");
        Run(Commands("frames 60"));
        // Score and lunas below the stored best leave "1 2500 60 3" unchanged. Stage 3 opens, but
        // stage 4 does not, because stage 2 is not the last stage of its chapter. The selection
        // moves on to StageBtn3.
        string result = Result(2, 1, 2200, 10, 0);
        Assert.Contains("ResultStar1 ResultStar2", result);
        Assert.DoesNotContain("ResultStar3", result);
        Assert.DoesNotContain("NextChapterBtn", result);
        Assert.Equal("1 2500 60 3", Stage(2));
        Assert.StartsWith("1 ", Stage(3));
        Assert.StartsWith("0 ", Stage(4));
        Assert.Contains("StageBtn3=stageselected StageBtn4=stageselect ", result);
        Assert.Contains("Chapter2Locked", Do(Commands("click StageBackBtn")));
    }

    [Fact]
    public void OptionsSwitchMusicAndSoundAndShowTheFacebookSession()
    {
        // With default options, music is on and the Facebook line is greyed out with its sign-out
        // button disabled.
        string option = Run(Commands("frames 60 click OptionBtn"));
        Assert.Contains("MusicCheckbox: [x]", option);
        Assert.Contains("FacebookSignOut: [555555]facebook[-]", option);
        Assert.Contains("FacebookSignOutBtn(disabled)", option);

        Do(Commands("click SfxCheckbox"));
        Assert.Equal(1, gameData.optionSfx);
        // The assertions show the options live near the end of "Game Data": sfx is third from last
        // and music fourth from last. A value of 1 means the option is switched off.
        Assert.EndsWith(" 0 1 1 1", PlayerPrefs.GetString("Game Data"));
        string menu = Do(Commands("click OptionBackBtn click StoryModeBtn"));
        // With sfx off, clicks no longer play the UI_1_main sound, but the menu music keeps
        // looping.
        Assert.DoesNotContain("UI_1_main", menu);
        Assert.Contains("TitleMain menu music (loop)", menu);

        string quiet = Do(Commands("click StoryBackBtn click OptionBtn click MusicCheckbox"));
        Assert.Equal(1, gameData.optionMusic);
        Assert.EndsWith(" 1 1 1 1", PlayerPrefs.GetString("Game Data"));
        Assert.DoesNotContain("music (loop)", quiet);

        // FacebookBtn signs in. The two frames let the option menu rebuild its sign-out label.
        string signedIn = Do(Commands("click OptionBackBtn click FacebookBtn click OptionBtn frames 2"));
        Assert.Contains("FacebookSignOut: facebook           [ffaa99]sign out[-]", signedIn);
        Assert.Contains("FacebookSignOut: [555555]facebook[-]", Do(Commands("click FacebookSignOutBtn frames 2")));
        // A second start reads the option back.
        string again = Run(Commands("frames 60 click OptionBtn"));
        Assert.Contains("MusicCheckbox: [ ]", again);
        Assert.DoesNotContain("(loop)", again);
    }

    [Fact]
    public void CreditsToggleAndClosePopupsGiveBackTheControlsUnderThem()
    {
        // CreditBtn toggles the credits on and off, and CreditCloseBtn only closes them.
        Assert.Contains("CreditText: Credits", Run(Commands("frames 60 click CreditBtn")));
        Assert.DoesNotContain("CreditText", Do(Commands("click CreditBtn")));
        Assert.Contains("CreditText", Do(Commands("click CreditBtn")));
        Assert.DoesNotContain("CreditText", Do(Commands("click CreditCloseBtn")));

        // Nothing in the scripts opens the option popup: bring it up as NGUI would, over the option controls.
        Do(Commands("click OptionBtn"));
        // The popup counts as open at y 0. Closing it moves it back to y 10 and re-enables the
        // controls hidden under it.
        Transform popup = Engine.Find("OptionPopup").transform;
        popup.position = new Vector3(popup.position.x, 0f, popup.position.z);
        foreach (string name in new[] { "MusicCheckbox", "SfxCheckbox", "FacebookSignOutBtn" })
            NGUITools.SetActive(Engine.Find(name), false);
        string closed = Do(Commands("click OptionPopupClose"));
        Assert.Equal(10f, popup.position.y);
        Assert.Contains("MusicCheckbox: [x]", closed);
        Assert.Contains("SfxCheckbox: [x]", closed);
        Assert.Contains("FacebookSignOutBtn", closed);
    }

    [Fact]
    public void MyRecordShowsTheSurvivalBests()
    {
        // The six fields are read in order: score, distance, lunas, gold combo, red combo and
        // goldgon time. The decimals are shown as stored.
        PlayerPrefs.SetString("Infinite Data", "12345 678.5 321 45 12 9.25");
        string record = Run(Commands("frames 60 click MyRecordBtn"));
        Assert.Contains("BestScore: 12345", record);
        Assert.Contains("BestDistance: 678.5", record);
        Assert.Contains("BestLunas: 321", record);
        Assert.Contains("BestGoldCombo: 45", record);
        Assert.Contains("BestRedCombo: 12", record);
        Assert.Contains("BestGoldgonTime: 9.25", record);
    }

    [Fact]
    public void BackKeyStepsBackOnAPhoneOnly()
    {
        // Without a platform set, escape is ignored and the stage menu (3) stays open.
        Assert.Contains("menu 3 (showing 3)", Run(Commands("frames 60 click StoryModeBtn click Chapter1Btn key escape")));

        Assert.Contains("menu 2 (showing 2)", Run(Commands("platform Android frames 60 click StoryModeBtn click Chapter1Btn key escape")));
        // On Android each escape goes back one menu. At the title, escape opens the exit popup
        // instead.
        string title = Do(Commands("key escape key escape"));
        Assert.Contains("menu 1 (showing 1)", title);
        Assert.Contains("ExitPopupText: Quit the game?", title);
        Assert.DoesNotContain("ExitPopupText", Do(Commands("click ExitPopupClose")));
    }
}
