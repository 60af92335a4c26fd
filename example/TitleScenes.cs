/*
 * Builds the splash, opening cutscene, title menu and chapter cutscene scenes in code, using
 * SceneKit's At and Add helpers to create objects and attach components. Each public builder makes
 * the main camera first, then creates a tree of objects, adds the game's scripts and fills their
 * public fields with the objects they drive. BuildTitle adds TitleMain first and passes it to one
 * builder per panel; each builder stores its panel and controls on it. Later builders and Popup
 * read fields that earlier ones set, so the call order in BuildTitle matters. Hidden pieces are
 * either deactivated or parked by position: panels at y 4, popups at y 10, the characters at z 4.
 * The private helpers at the end make the pieces that repeat.
 */
using UnityEngine;
using static SceneKit;

// Scenes 0 (splash), 1 (opening cutscene), 2 (title menu), 8 and 10 (chapter cutscenes) as saved scenes hold them.
// A panel the menu hides is moved 4 or more away from its parent (TitleMain parks them so); show reads it so too.
public static class TitleScenes
{
    // ---- scene 0: the splash, which goes on to the title
    public static void BuildSplash()
    {
        MainCamera();
        // The splash object has no parent, so it sits at the scene root with both its tk2d sprite
        // and OpeningScene.
        GameObject splash = At("Splash", null, 0f, 0f);
        SceneKit.Add<tk2dSprite>(splash);
        SceneKit.Add<OpeningScene>(splash);
        // The game's static holders, kept for the whole run.
        GameObject globals = At("Globals", null, 0f, 0f);
        // gVariables, hMaps and the keep-alive component share one object, so whatever keeps that
        // object alive keeps all three.
        SceneKit.Add<gVariables>(globals);
        SceneKit.Add<hMaps>(globals);
        SceneKit.Add<DontDestroyObjectBetweenLevels>(globals);
    }

    // ---- scene 1: the opening cutscene, its frames, the skip button and the tutorial popup
    public static void BuildOpening()
    {
        MainCamera();
        // The cutscene root holds the AudioSource and OpeningCutscene; every frame, the skip
        // button and both popups hang under it.
        GameObject root = At("OpeningCutscene", null, 0f, 0f);
        SceneKit.Add<AudioSource>(root);
        OpeningCutscene o = SceneKit.Add<OpeningCutscene>(root);
        // Frame deactivates each picture, so nothing shows until OpeningCutscene turns one on
        // through these fields.
        o.bg1 = Frame("bg1", root); o.bg2 = Frame("bg2", root); o.bg3 = Frame("bg3", root);
        // o1_2_1 and o1_3 are children of bg1, not of the root. In Unity a child of an inactive
        // object stays hidden, so these two show only while bg1 is active, and they move with bg1.
        o.o1_1 = Frame("o1_1", root); o.o1_2 = Frame("o1_2", root); o.o1_2_1 = Frame("o1_2_1", o.bg1); o.o1_3 = Frame("o1_3", o.bg1);
        o.o2_1 = Frame("o2_1", root); o.o2_2 = Frame("o2_2", root); o.o2_3 = Frame("o2_3", root);
        o.o3_1 = Frame("o3_1", root); o.o3_1_1 = Frame("o3_1_1", root); o.o3_2 = Frame("o3_2", root); o.o3_3 = Frame("o3_3", root);
        o.o3_3_1 = Frame("o3_3_1", root); o.o3_3_2 = Frame("o3_3_2", root); o.o3_4 = Frame("o3_4", root);
        o.o3_5 = Frame("o3_5", root); o.o3_5_1 = Frame("o3_5_1", root); o.o3_5_2 = Frame("o3_5_2", root);
        // acClick is a name-only clip from Clip below.
        o.acClick = Clip("click");

        // The skip button is kept in no field and is known only by its tag. Unity throws when it
        // sets a tag missing from the project's tag list, so "Skip" and the two tags below must be
        // defined there.
        Tapped("SkipBtn", "Skip", root, 1.4f, -0.8f);
        // Behind everything (z 10) until the cutscene ends or is skipped without "TutorialFlag".
        GameObject popup = At("TutorialPopup", root, 0f, 0f, 10f);
        SceneKit.Add<tk2dSprite>(popup);
        o.popup = popup.transform;
        // The popup's two buttons are Tapped pieces like the skip button; Btn1 and Btn2 get their
        // transforms, not the objects.
        o.Btn1 = Tapped("PlayBtn", "Pause_music", popup, -0.5f, -0.3f).transform;
        o.Btn2 = Tapped("TutorialBtn", "Pause_sfx", popup, 0.5f, -0.3f).transform;
        // The loading picture shares the popup's z of 10 and goes to the cutscene as a transform.
        GameObject loading = At("LoadingScene", root, 0f, 0f, 10f);
        SceneKit.Add<tk2dSprite>(loading);
        o.LoadingScene = loading.transform;

        // FillAll is called at the very end, here and in BuildTitle, after every object and field
        // of the scene is set.
        Fader<WhiteOut2>();
        SceneKit.FillAll();
    }

    // ---- scenes 8 and 10: a chapter's closing picture, then back to the title
    public static void BuildChapterCutscene()
    {
        MainCamera();
        // No scene number reaches this builder, so scenes 8 and 10 get the same object with its
        // sprite and Stage3Cutscene.
        GameObject cut = At("ChapterCutscene", null, 0f, 0f);
        SceneKit.Add<tk2dSprite>(cut);
        SceneKit.Add<Stage3Cutscene>(cut);
        // This scene uses WhiteOut where the opening uses WhiteOut2; Fader places either one the
        // same way.
        Fader<WhiteOut>();
    }

    // ---- scene 2: the title menu
    public static void BuildTitle()
    {
        MainCamera();
        // Title and TitleMain share the object with the music source, and TitleMain is handed that
        // AudioSource directly through audioSrc.
        GameObject main = At("TitleMain", null, 0f, 0f);
        AudioSource music = SceneKit.Add<AudioSource>(main);
        SceneKit.Add<Title>(main);
        TitleMain t = SceneKit.Add<TitleMain>(main);
        t.audioSrc = music;
        // sound, sound1 and the four star clips are all name-only clips made by Clip.
        t.sound = Clip("title music");
        t.sound1 = Clip("menu music");
        t.acClear1 = Clip("star 1"); t.acClear2 = Clip("star 2"); t.acClear3 = Clip("star 3"); t.acClear4 = Clip("star 4");

        // PlaySfx and ControlGameCenter each get a root object of their own, with no fields set
        // here.
        SceneKit.Add<PlaySfx>(At("PlaySfx", null, 0f, 0f));
        SceneKit.Add<ControlGameCenter>(At("ControlGameCenter", null, 0f, 0f));
        // TapjoyControl's object sits at y 10, the spot this scene uses for parked things, so it
        // and its label stay out of view.
        GameObject tapjoy = At("TapjoyControl", null, 0f, 10f);
        SceneKit.Add<TapjoyControl>(tapjoy);
        // The offer wall's earnings arrive here; TitleMain adds them on a phone.
        t.tapjoyLunas = Label("TapjoyLunas", tapjoy, 0f, 0f, "0");
        ((TapjoyControl)tapjoy.GetComponent(typeof(TapjoyControl))).tapjoyLunas = t.tapjoyLunas;

        // The luna counter, shown from menu 2 on.
        GameObject lunas = At("Lunas", null, 1.2f, 0.85f);
        // The frame pieces and the count label all hang under Lunas, so one SetActive(false) at
        // the end of this block hides the whole counter.
        t.Lunas = lunas;
        t.objLunaLeft = Sprite("LunaFrameLeft", lunas, -0.3f, 0f).gameObject;
        t.objLunaMid = Sprite("LunaFrameMid", lunas, 0f, 0f).gameObject;
        t.labelLunas = Label("LunaCount", lunas, 0f, 0f, "0");
        // ControlLunaCount sits on the count label's own object.
        SceneKit.Add<ControlLunaCount>(t.labelLunas.gameObject);
        lunas.SetActive(false);

        // Pina and Purumi: z 4 hides them (the title), z -0.01 shows them.
        GameObject pina = At("PinaNPurumi", null, -1f, -0.3f, 4f);
        t.PinaNPurumi = pina.transform;
        // Each character's Normal and Failed pictures share one spot. The Failed pair starts
        // inactive, so the normal pose shows first.
        t.PinaNormal = Picture("PinaNormal", pina, 0f, 0f);
        t.PinaFailed = Picture("PinaFailed", pina, 0f, 0f);
        t.PurumiNormal = Picture("PurumiNormal", pina, 0.3f, 0f);
        t.PurumiFailed = Picture("PurumiFailed", pina, 0.3f, 0f);
        t.PinaFailed.SetActive(false);
        t.PurumiFailed.SetActive(false);

        // Special items left (menus 3, 6, 7, 10), hidden by z as Pina.
        GameObject special = At("SpecialItems", null, -1.3f, -0.8f, 4f);
        t.SpecialItems = special.transform;
        // Both counts start as the text "3" until a script writes them.
        t.BlitzRemaining = Label("BlitzRemaining", special, 0f, 0f, "3");
        t.PotionRemaining = Label("PotionRemaining", special, 0.3f, 0f, "3");

        // The order matters. BuildTitlePanel reads t.labelLunas, which is set above. Popup, called
        // inside BuildShops and again below, reads t.FacebookLoginButton and the checkboxes from
        // BuildOption, and t.ItemShopScroll and t.LunaSet from BuildShops. Calling these earlier
        // leaves those fields null, and Popup throws on t.FacebookLoginButton.gameObject.
        BuildTitlePanel(t);
        BuildStoryMode(t);
        BuildStage(t);
        BuildSurvival(t);
        BuildSurvivalResult(t);
        BuildOption(t);
        BuildRecord(t);
        BuildShops(t);

        // The particle a newly opened stage or chapter gets.
        GameObject particle = At("HitParticleGold", null, 0f, 0f);
        particle.SetActive(false);
        // It is stored on TitleMain inactive; nothing here places it or shows it.
        t.hitParticleGold = particle;

        // The popups (parked at y 10): the back key on the title brings the first forward, and the shop's
        // (made with the shop) comes up when the lunas fall short; nothing in the scripts opens the option
        // popup (NGUI's own tweens did), but its close button works as it is.
        t.popup3 = Popup("ExitPopup", "Quit the game?", t);
        // The option popup gets no text label, because Popup skips the label when the text is
        // null.
        t.popup2 = Popup("OptionPopup", null, t);

        // This runs last, after every builder has set its panel field. Each of the seven panels
        // moves to world (0, 4, 0), which the header's rule reads as hidden. Title is not in the
        // list, so it stays at the origin as the panel that shows first.
        foreach (GameObject go in new GameObject[] { t.StoryMode, t.SurvivalMode, t.SurvivalModeResult, t.Stage, t.Option, t.Myrecord, t.ItemShop })
            go.transform.position = new Vector3(0f, 4f, 0f);
        SceneKit.FillAll();
    }

    static void BuildTitlePanel(TitleMain t)
    {
        // The menuNum values set across the title pair with button names this way: the back
        // buttons of story, survival, option and record carry 1; story 2; survival 4; the survival
        // result's ok 5; luna shop 6; item shop 7; option 8; record 9.
        GameObject title = t.Title = At("Title", null, 0f, 0f);
        ClickMenu story = Button<ClickMenu>("StoryModeBtn", title, -0.5f, -0.4f);
        story.menuNum = 2;
        // The two mode buttons also get PlaySfx_1 and keep the default targetSfx of 0; the corner
        // buttons pass 2.
        SceneKit.Add<PlaySfx_1>(story.gameObject);
        ClickMenu survival = Button<ClickMenu>("SurvivalModeBtn", title, 0.5f, -0.4f);
        survival.menuNum = 4;
        SceneKit.Add<PlaySfx_1>(survival.gameObject);
        Button<ClickMenu>("OptionBtn", title, -1.4f, 0.8f, 2).menuNum = 8;
        Button<ClickMenu>("MyRecordBtn", title, -1.1f, 0.8f, 2).menuNum = 9;

        // The credits, parked at y 10 until the credit button brings them to y 0.
        GameObject credit = At("Credit", null, 0f, 10f);
        Label("CreditText", credit, 0f, 0.3f, "Credits");
        // The close button and the credit toggle hold the same Credit object, which is the only
        // link between them.
        Button<ToggleCredit_close>("CreditCloseBtn", credit, 1.3f, 0.8f, 2).credit = credit;
        // The corner buttons TitleMain.Awake places by screen and platform (x 3 puts one off screen).
        ToggleCredit toggle = Button<ToggleCredit>("CreditBtn", title, -1.4f, -0.8f, 2);
        toggle.credit = credit;
        t.CreditBtn = toggle.transform;
        ClickToLogInFacebook fb = Button<ClickToLogInFacebook>("FacebookBtn", title, 1.09f, -0.8f, 2);
        // The bonus label is a child of the Facebook button, so it moves and hides with the
        // button. lunaLabel is the counter label made earlier in BuildTitle.
        fb.BonusLabel = Label("FacebookBonus", fb.gameObject, 0f, 0.15f, "+1000 lunas");
        fb.lunaLabel = t.labelLunas;
        t.FaceBookBtn = fb.transform;
        // Follow gives this button the same page and key as the luna shop's follow row.
        t.TwitterBtn = Follow(Button<ClickToSocialPage>("TwitterBtn", title, 1.42f, -0.8f, 2)).transform;
        ClickToGameCenter board = Button<ClickToGameCenter>("LeaderboardBtn", title, 1.09f, -0.5f, 2);
        // The leaderboard and achievement buttons share one script type and differ only in the
        // type string.
        board.type = "leaderboard";
        t.StandBtn = board.transform;
        ClickToGameCenter trophy = Button<ClickToGameCenter>("AchievementsBtn", title, 1.42f, -0.5f, 2);
        trophy.type = "achievement";
        t.TrophyBtn = trophy.transform;
    }

    /// <summary>
    /// The first stage number of each chapter. The entries step by four, one step per stage button
    /// that BuildStage makes; Chapter3Btn (i = 2) gets baseStage 8.
    /// </summary>
    static readonly int[] chapterBase = { 0, 4, 8, 12, 16 };

    static void BuildStoryMode(TitleMain t)
    {
        GameObject story = t.StoryMode = At("StoryMode", null, 0f, 0f);
        // Both arrays have five slots, and locked[0] stays null because chapter 1 gets no locked
        // twin.
        GameObject[] open = new GameObject[5], locked = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The chapters sit 0.6 apart starting at x -1.2, so their x values are -1.2, -0.6, 0,
            // 0.6 and 1.2.
            float x = -1.2f + 0.6f * i;
            ClickChapterFlag chapter = Button<ClickChapterFlag>("Chapter" + (i + 1) + "Btn", story, x, 0f, 2);
            chapter.baseStage = chapterBase[i];
            open[i] = chapter.gameObject;
            // Chapter 1 skips the twin. For chapters 2 to 5 the twin sits on the open button's
            // spot and starts inactive, so every open chapter button shows at first.
            if (i == 0) continue;
            locked[i] = Button<PlaySfx_2>("Chapter" + (i + 1) + "Locked", story, x, 0f).gameObject;
            locked[i].SetActive(false);
        }
        // The fields take the entries by index: the open chapter buttons go to stage1Btn through
        // stage5Btn, and the twins go to stage2BtnOff through stage5BtnOff.
        t.stage1Btn = open[0]; t.stage2Btn = open[1]; t.stage3Btn = open[2]; t.stage4Btn = open[3]; t.stage5Btn = open[4];
        t.stage2BtnOff = locked[1]; t.stage3BtnOff = locked[2]; t.stage4BtnOff = locked[3]; t.stage5BtnOff = locked[4];
        Button<ClickMenu>("LunaShopBtn", story, 0.9f, 0.85f, 2).menuNum = 6;
        Button<ClickMenu>("ItemShopBtn", story, 0.6f, 0.85f, 2).menuNum = 7;
        Button<ClickMenu>("StoryBackBtn", story, -1.4f, 0.85f, 2).menuNum = 1;
    }

    static void BuildStage(TitleMain t)
    {
        GameObject stage = t.Stage = At("Stage", null, 0f, 0f);
        // The chained assignments give StageMenu and TitleMain the same labels and sprite, so a
        // write through either one changes what the other sees.
        StageMenu menu = SceneKit.Add<StageMenu>(stage);
        t.ChapterName = menu.ChapterNameLabel = Label("ChapterName", stage, -0.6f, 0.8f, "");
        t.StageName = menu.StageNameLabel = Label("StageName", stage, -0.6f, 0.65f, "");
        t.stageSprite = menu.stageSprite = Sprite("StagePicture", stage, -0.6f, 0.1f);

        // The four stage buttons of the chosen chapter, each with its four stars; 2 to 4 have a locked twin.
        UISprite[] btn = new UISprite[4];
        GameObject[][] stars = new GameObject[4][];
        GameObject[] locked = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The buttons sit 0.4 apart starting at x 0.1, so at 0.1, 0.5, 0.9 and 1.3, all at y
            // -0.4.
            float x = 0.1f + 0.4f * i;
            StageSelection s = Button<StageSelection>("StageBtn" + (i + 1), stage, x, -0.4f, 2);
            // itemNum is the button's 0-based place in the chapter, from 0 to 3.
            s.itemNum = i;
            // Button has already added the UISprite, so GetComponent finds it. StageMenu keeps the
            // sprites and TitleMain keeps their objects.
            btn[i] = (UISprite)s.GetComponent(typeof(UISprite));
            stars[i] = new GameObject[4];
            for (int k = 0; k < 4; k++)
            {
                // A button's four stars are its children, set 0.08 apart at local x -0.12, -0.04,
                // 0.04 and 0.12, and all start inactive.
                stars[i][k] = Sprite("Stage" + (i + 1) + "Star" + (k + 1), s.gameObject, -0.12f + 0.08f * k, -0.12f).gameObject;
                stars[i][k].SetActive(false);
            }
            // Unlike the chapters, stages 2 to 4 start locked: the open button is deactivated and
            // its twin stays active. Stage 1 has no twin and starts open.
            if (i == 0) continue;
            locked[i] = Button<PlaySfx_2>("StageBtn" + (i + 1) + "Locked", stage, x, -0.4f).gameObject;
            s.gameObject.SetActive(false);
        }
        menu.Btn1 = btn[0]; menu.Btn2 = btn[1]; menu.Btn3 = btn[2]; menu.Btn4 = btn[3];
        t.stg1_star = stars[0]; t.stg2_star = stars[1]; t.stg3_star = stars[2]; t.stg4_star = stars[3];
        // locked[0] is never filled; only indices 1 to 3 are read.
        t.stg2_on = btn[1].gameObject; t.stg2_off = locked[1];
        t.stg3_on = btn[2].gameObject; t.stg3_off = locked[2];
        t.stg4_on = btn[3].gameObject; t.stg4_off = locked[3];

        // The result of the stage just played (hidden when a stage is picked).
        GameObject result = t.stageResultSet = menu.stageResultSet = At("StageResult", stage, 0.7f, 0.3f);
        t.resultScore = Label("ResultScore", result, 0f, 0.3f, "0");
        t.resultLuna = Label("ResultLunas", result, 0f, 0.15f, "0");
        t.grayBall = Sprite("ResultStars", result, 0f, 0f).gameObject;
        // The four yellow stars step 0.1 apart from x -0.15 to 0.15 over the grey row; none of
        // them is hidden here.
        t.yellowBall1 = Sprite("ResultStar1", result, -0.15f, 0f).gameObject;
        t.yellowBall2 = Sprite("ResultStar2", result, -0.05f, 0f).gameObject;
        t.yellowBall3 = Sprite("ResultStar3", result, 0.05f, 0f).gameObject;
        t.yellowBall4 = Sprite("ResultStar4", result, 0.15f, 0f).gameObject;
        t.resultMessageBG = Sprite("ResultMessageBg", result, 0f, -0.05f).gameObject;
        // ResultMessage is a bare object whose only child is the death-message label, placed at
        // the same spot as the message background.
        t.resultMessage = At("ResultMessage", result, 0f, -0.05f);
        t.deathMsg = Label("DeathMessage", t.resultMessage, 0f, 0f, "");

        // NextChapterBtn carries menuNum 2, like the story button, and starts inactive.
        ClickMenu next = Button<ClickMenu>("NextChapterBtn", stage, 1.35f, 0.35f, 2);
        next.menuNum = 2;
        next.gameObject.SetActive(false);
        t.nextChapterBtn = next.gameObject;
        // The play button gets no fields here.
        Button<ClickToPlayStage>("StagePlayBtn", stage, 1.3f, -0.8f, 2);
        Button<ClickMenu>("StageItemShopBtn", stage, -1.3f, -0.55f, 2).menuNum = 7;
        Button<ClickMenu>("StageBackBtn", stage, -1.4f, 0.85f, 2).menuNum = 2;
    }

    static void BuildSurvival(TitleMain t)
    {
        GameObject survival = t.SurvivalMode = At("SurvivalMode", null, 0f, 0f);
        // Signed in to Facebook: the friends' ranking (rows under FacebookCamera); else the best score.
        GameObject active = t.SurvivalActive = At("SurvivalActive", survival, 0f, 5f);
        Label("RankTitle", active, 0f, 0.5f, "My rank");
        t.rank = Label("MyRank", active, 0.3f, 0.5f, "");
        // The Facebook loading spinner lives in the signed-in group and starts inactive.
        t.loadingAnim = Sprite("FacebookLoading", active, 0f, 0f).gameObject;
        t.loadingAnim.SetActive(false);
        // The signed-out group sits at y 0 and the signed-in group at y 5, so the best-score view
        // shows first.
        GameObject inactive = t.SurvivalInactive = At("SurvivalInactive", survival, 0f, 0f);
        Label("BestScoreTitle", inactive, 0f, 0.5f, "Best score");
        t.SurvivalInactiveHightScore = Label("SurvivalBestScore", inactive, 0f, 0.3f, "0");
        t.goBtn = Button<ClickToPlaySurvival>("SurvivalGoBtn", survival, 1.3f, -0.8f, 2).gameObject;
        Button<ClickMenu>("SurvivalBackBtn", survival, -1.4f, 0.85f, 2).menuNum = 1;

        // The ranking camera is a separate root object placed far to the right. It is deactivated
        // after its children are made, so the view and the anchor start hidden along with it.
        GameObject fbCamera = t.FacebookCamera = At("FacebookCamera", null, 4.783513f, 2f);
        SceneKit.Add<Camera>(fbCamera);
        t.FBcameraObj = At("FacebookView", fbCamera, 0f, 0f);
        GameObject anchor = At("FacebookRanking", fbCamera, -0.233513f, 0.15f);
        t.FacebookRankAnchor = anchor.transform;
        fbCamera.SetActive(false);
        // Both row prefabs come from RankRow. MakeFacebookRank gets the filled-row prefab and the
        // same anchor that TitleMain holds; only TitleMain gets the no-rank prefab.
        t.FacebookRankPrefab = RankRow("FacebookRank");
        t.FacebookNullPrefab = RankRow("FacebookNoRank");
        MakeFacebookRank maker = SceneKit.Add<MakeFacebookRank>(At("MakeFacebookRank", null, 0f, 0f));
        maker.FacebookRankPrefab = t.FacebookRankPrefab;
        maker.FacebookRankAnchor = t.FacebookRankAnchor;
    }

    // A ranking row: rank, name, score and the friend's picture; kept inactive for Instantiate.
    static Transform RankRow(string name)
    {
        GameObject row = At(name, null, 0f, 0f);
        // Only the exact name FacebookNoRank gets placeholder texts; any other name gets three
        // empty labels. Both kinds of row get a Profile quad.
        bool empty = name == "FacebookNoRank";
        Label("Rank", row, -0.3f, 0f, empty ? "-" : "");
        Label("Name", row, 0f, 0f, empty ? "invite a friend" : "");
        Label("Score", row, 0.3f, 0f, empty ? "-" : "");
        Profile("Profile", row, -0.2f, 0f);
        // The row is deactivated before it is returned, so the prefab row itself never shows.
        row.SetActive(false);
        return row.transform;
    }

    static void BuildSurvivalResult(TitleMain t)
    {
        GameObject result = t.SurvivalModeResult = At("SurvivalModeResult", null, 0f, 0f);
        t.SurviavalResult_resultScore = Label("SurvivalResultScore", result, -0.6f, 0.5f, "0");
        t.SurviavalResult_resultLuna = Label("SurvivalResultLunas", result, -0.6f, 0.35f, "0");
        t.deathMsg1 = Label("SurvivalDeathMessage", result, -0.6f, 0.1f, "");

        // The ranking group starts at y 5 and the best-score group at y 0, the same start as on
        // the survival panel.
        GameObject active = t.SurvivalResult_Active = At("SurvivalResultActive", result, 0f, 5f);
        // These four headings share one spot and none of them is hidden here, so the survival
        // scripts decide which one is seen.
        t.SurvivalResult_NeedToBeat = Label("NeedToBeat", active, 0.6f, 0.7f, "Need to beat").gameObject;
        t.SurvivalResult_HaveBeaten = Label("HaveBeaten", active, 0.6f, 0.7f, "You have beaten").gameObject;
        t.SurvivalResult_BestScore = Label("NewBestScore", active, 0.6f, 0.7f, "New best score!").gameObject;
        t.SurvivalResult_HighestScore = Label("HighestScore", active, 0.6f, 0.7f, "Highest score").gameObject;
        t.SurvivalResult_HighestScoreCountObj = At("HighestScoreCount", active, 0.6f, 0.6f);
        t.SurvivalResult_HighestScoreCount = Label("HighestScoreValue", t.SurvivalResult_HighestScoreCountObj, 0f, 0f, "");
        // Three rows, set3 the top one (#1 when the player leads).
        t.SurvivalResult_set3 = At("ResultRow1", active, 0.6f, 0.3f);
        t.SurvivalResult_set2 = At("ResultRow2", active, 0.6f, 0f);
        t.SurvivalResult_set1 = At("ResultRow3", active, 0.6f, -0.3f);
        // sets lists the rows from the bottom up, so index 0 is set1, the object named ResultRow3.
        // Tracing i = 0 gives ResultRow3Rank, ResultRow3Name, ResultRow3Score and
        // ResultRow3Picture, which become Rank1, Name1, Score1 and Profile1.
        GameObject[] sets = { t.SurvivalResult_set1, t.SurvivalResult_set2, t.SurvivalResult_set3 };
        UILabel[] names = new UILabel[3], scores = new UILabel[3], ranks = new UILabel[3];
        Transform[] profiles = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Each child name starts with its row object's name, so the labels get unique names
            // across the three rows.
            string row = sets[i].name;
            ranks[i] = Label(row + "Rank", sets[i], -0.3f, 0f, "");
            names[i] = Label(row + "Name", sets[i], 0f, 0f, "");
            scores[i] = Label(row + "Score", sets[i], 0.3f, 0f, "");
            profiles[i] = Profile(row + "Picture", sets[i], -0.2f, 0f);
        }
        t.SurvivalResult_Name1 = names[0]; t.SurvivalResult_Name2 = names[1]; t.SurvivalResult_Name3 = names[2];
        t.SurvivalResult_Score1 = scores[0]; t.SurvivalResult_Score2 = scores[1]; t.SurvivalResult_Score3 = scores[2];
        t.SurvivalResult_Rank1 = ranks[0]; t.SurvivalResult_Rank2 = ranks[1]; t.SurvivalResult_Rank3 = ranks[2];
        t.SurvivalResult_Profile1 = profiles[0]; t.SurvivalResult_Profile2 = profiles[1]; t.SurvivalResult_Profile3 = profiles[2];

        GameObject inactive = t.SurvivalResult_Inactive = At("SurvivalResultInactive", result, 0f, 0f);
        Label("SurvivalResultBestTitle", inactive, 0.6f, 0.3f, "Best score");
        t.SurviavalResult_HighScore = Label("SurvivalResultBest", inactive, 0.6f, 0.15f, "0");
        // What the run fell short of the best by (the ranking clears it).
        t.SurvivalResult_NeedToBeatCountObject = At("NeedToBeatCount", inactive, 0.6f, 0f);
        t.SurvivalResult_NeedToBeatCount = Label("NeedToBeatScore", t.SurvivalResult_NeedToBeatCountObject, 0f, 0f, "");

        // Retry uses the same play script as the survival panel's go button.
        Button<ClickToPlaySurvival>("SurvivalRetryBtn", result, 1.3f, -0.8f, 2);
        Button<ClickMenu>("SurvivalResultOkBtn", result, -1.4f, 0.85f, 2).menuNum = 5;
    }

    static void BuildOption(TitleMain t)
    {
        GameObject option = t.Option = At("Option", null, 0f, 0f);
        Label("MusicText", option, -0.5f, 0.3f, "Music");
        Label("SfxText", option, -0.5f, 0f, "Sound");
        // Each checkbox object is stored under two fields. CheckBoxDelegate gets itemNum 0 for
        // music and 1 for sound.
        t.MusicOption = t.checkbox1 = Checkbox("MusicCheckbox", option, 0f, 0.3f, 0);
        t.SfxOption = t.checkbox2 = Checkbox("SfxCheckbox", option, 0f, 0f, 1);
        ClickToLogInNOut fb = Button<ClickToLogInNOut>("FacebookSignOutBtn", option, 0f, -0.4f, 2);
        // A UIButton is added on top of the sprite, collider and script that Button made. Popup
        // reads this field, so BuildOption must run before any Popup call.
        t.FacebookLoginButton = SceneKit.Add<UIButton>(fb.gameObject);
        // The sign-in state label is a child of that button, and its text stays empty until a
        // script fills it.
        t.FaceBookLoginState = Label("FacebookSignOut", fb.gameObject, 0f, 0f, "");
        t.bonusLunaLabel = Label("FacebookBonusLunas", option, 0f, -0.55f, "Sign in to Facebook: +1000 lunas");
        Button<ClickToPlayTutorial>("TutorialReplayBtn", option, 0f, -0.8f, 2);
        Button<ClickMenu>("OptionBackBtn", option, -1.4f, 0.85f, 2).menuNum = 1;
    }

    static void BuildRecord(TitleMain t)
    {
        GameObject record = t.Myrecord = At("Myrecord", null, 0f, 0f);
        // The six best values stack 0.15 apart from y 0.5 down to -0.25, and each starts as "0".
        t.maxScore = Label("BestScore", record, 0.3f, 0.5f, "0");
        t.maxDist = Label("BestDistance", record, 0.3f, 0.35f, "0");
        t.maxLuna = Label("BestLunas", record, 0.3f, 0.2f, "0");
        t.maxGCombo = Label("BestGoldCombo", record, 0.3f, 0.05f, "0");
        t.maxRCombo = Label("BestRedCombo", record, 0.3f, -0.1f, "0");
        t.maxGoldgonTime = Label("BestGoldgonTime", record, 0.3f, -0.25f, "0");
        Button<ClickMenu>("RecordBackBtn", record, -1.4f, 0.85f, 2).menuNum = 1;
    }

    /// <summary>
    /// itemNames and itemPrices run in parallel. Index i names and prices one item, and that item's
    /// number is i + 1; Laser is index 1, item 2, priced 500.
    /// </summary>
    static readonly string[] itemNames = { "Shield", "Laser", "Magnet", "Invisible", "LightKeeper", "Potion" };
    // The prices set on the buy buttons, in lunas.
    static readonly int[] itemPrices = { 400, 500, 300, 400, 500, 800 };

    static void BuildShops(TitleMain t)
    {
        GameObject shop = t.ItemShop = At("ItemShop", null, 0f, 0f);
        Button<ClickMenu>("ShopBackBtn", shop, -1.4f, 0.85f, 2).menuNum = 2;

        // The item shop: the counts held, and the item list under its own camera (laid out by fControlShop).
        ControlItemShop items = SceneKit.Add<ControlItemShop>(shop);
        GameObject itemSet = t.ItemSet = At("ItemSet", shop, 0f, 0f);
        GameObject itemScroll = t.ItemShopScroll = At("ItemShopScroll", itemSet, 0f, 0f);
        // There are seven count labels, one more than the six items sold below. They stack 0.15
        // apart from y 0.5 down to -0.4.
        string[] counts = { "ShieldCount", "LaserCount", "MagnetCount", "InvisibleCount", "LightKeeperCount", "SaveMeCount", "BlitzCount" };
        items.itemCount = new UILabel[counts.Length];
        for (int i = 0; i < counts.Length; i++)
            items.itemCount[i] = Label(counts[i], itemScroll, -0.9f, 0.5f - 0.15f * i, "0");

        // The item list hangs under its own root camera object, placed off to the side like the
        // ranking camera.
        GameObject cam = t.ItemShopCamera = At("ItemShopCamera", null, 3.783513f, 2.73231f);
        SceneKit.Add<Camera>(cam);
        t.cameraObj = At("ItemShopView", cam, 0f, 0f);
        GameObject[] on = new GameObject[6], off = new GameObject[6];
        ClickToBuyItem[] sell = new ClickToBuyItem[6];
        for (int i = 0; i < 6; i++)
        {
            // The rows step 0.275 down. The pick button sits at 0.66269 - 0.275i and its info row
            // 0.16269 lower; Potion (i = 5) lands at -0.71231 and -0.875.
            ClickItem pick = Button<ClickItem>(itemNames[i] + "Btn", cam, 0f, 0.66269f - 0.275f * i, 2);
            // The pick buttons carry items 1 to 6 and every info row carries 0; the buy buttons
            // carry the same 1 to 6 as the pick buttons.
            pick.itemNum = i + 1;
            on[i] = pick.gameObject;
            ClickItem close = Button<ClickItem>(itemNames[i] + "Info", cam, 0f, 0.5f - 0.275f * i, 2);
            close.itemNum = 0;
            off[i] = close.gameObject;
            // The info rows start inactive, and so do their buy buttons and price labels, which
            // are their children.
            off[i].SetActive(false);
            // The info row sells the item: its price and its buy button.
            sell[i] = Button<ClickToBuyItem>(itemNames[i] + "BuyBtn", off[i], 0.5f, 0f, 2);
            sell[i].itemNum = i + 1;
            sell[i].price = itemPrices[i];
            sell[i].ItemShopScroll = itemScroll;
            // The price label and the buy button's price come from the same array entry, so the
            // figure shown is the one the button holds.
            Label(itemNames[i] + "Price", off[i], 0.3f, 0f, itemPrices[i].ToString());
        }
        t.btn1on = on[0]; t.btn2on = on[1]; t.btn3on = on[2]; t.btn4on = on[3]; t.btn5on = on[4]; t.btn6on = on[5];
        t.btn1off = off[0]; t.btn2off = off[1]; t.btn3off = off[2]; t.btn4off = off[3]; t.btn5off = off[4]; t.btn6off = off[5];
        // The camera is deactivated after its rows are made, which hides the whole item list.
        cam.SetActive(false);

        // The luna shop: four packs, the two social rows, the offer wall, and the notice when billing is out.
        GameObject lunaSet = t.LunaSet = At("LunaSet", shop, 0f, 0f);
        GameObject lunaScroll = t.LunaShopScroll = At("LunaShopScroll", lunaSet, 0f, 0f);
        // The six luna rows step 0.259375 down from y 0.8125. The like and follow rows come first,
        // then the four packs at 0.29375, 0.034375, -0.225 and -0.484375.
        ClickToSocialPage like = Button<ClickToSocialPage>("FacebookLikeLunas", lunaScroll, 0.4f, 0.8125f, 2);
        like.url = "https://www.facebook.com/YOUR_FACEBOOK_PAGE";
        like.key = "FaceBookLike";
        t.Luna1 = like.gameObject;
        t.Luna2 = Follow(Button<ClickToSocialPage>("TwitterFollowLunas", lunaScroll, 0.4f, 0.553125f, 2)).gameObject;
        string[] packs = { "Luna4000Btn", "Luna20000Btn", "Luna75000Btn", "Luna180000Btn" };
        GameObject[] rows = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            BuyLuna buy = Button<BuyLuna>(packs[i], lunaScroll, 0.4f, 0.29375f - 0.259375f * i);
            SceneKit.Add<PlaySfx_3>(buy.gameObject);
            // itemNum is the pack's 0-based index, unlike the item shop's numbers, which start at
            // 1.
            buy.itemNum = i;
            rows[i] = buy.gameObject;
        }
        t.Luna3 = rows[0]; t.Luna4 = rows[1]; t.Luna5 = rows[2]; t.Luna6 = rows[3];
        Button<ClickToFreeLunas>("FreeLunasBtn", lunaScroll, -0.9f, -0.8f, 2);
        // The closed notice is parked at y 10 and handed to ControlIAP below.
        GameObject closed = t.lunaShopOut = At("LunaShopClosed", lunaSet, 0f, 10f);
        Label("LunaShopClosedText", closed, 0f, 0f, "The luna shop is not available.");
        // LunaSet starts inactive, so the luna shop is hidden while the item set shows.
        lunaSet.SetActive(false);

        // The busy spinner over the shop while billing answers.
        GameObject spinner = t.loadingAnim2 = Sprite("ShopLoading", null, 0f, 0f).gameObject;
        GameObject spinnerBg = t.LoadingBg = Sprite("ShopLoadingBg", null, 0f, 0f).gameObject;
        spinner.SetActive(false);
        spinnerBg.SetActive(false);
        // The spinner is made after the packs, so this second pass gives it and its background to
        // each BuyLuna. All four packs and ControlIAP share the one pair.
        foreach (GameObject row in rows)
        {
            BuyLuna buy = (BuyLuna)row.GetComponent(typeof(BuyLuna));
            buy.loadingImg = spinner;
            buy.loadingBg = spinnerBg;
        }
        ControlIAP iap = SceneKit.Add<ControlIAP>(At("ControlIAP", null, 0f, 0f));
        iap.LunaShopScroll = lunaScroll;
        iap.lunaShopOut = closed;
        iap.loadingImg = spinner;
        iap.loadingBg = spinnerBg;

        // The shop's popup: an item the lunas do not cover; its close button gives the list back.
        t.popup1 = Popup("ShopPopup", "Not enough lunas.", t);
        // The popup is made after the buy buttons because Popup reads t.ItemShopScroll and
        // t.LunaSet, which are set above. Every ClickToBuyItem then gets the same popup.
        foreach (ClickToBuyItem b in sell) b.popup = t.popup1;
    }

    // The Twitter page to follow, as the luna shop's row and the title's button both open it.
    static ClickToSocialPage Follow(ClickToSocialPage page)
    {
        page.url = "https://twitter.com/YOUR_TWITTER_ACCOUNT";
        page.key = "TwitterFollow";
        return page;
    }

    // ---- pieces

    static UILabel Label(string name, GameObject parent, float x, float y, string text)
    {
        // The text is set on the returned component after the label is added.
        UILabel label = SceneKit.Add<UILabel>(At(name, parent, x, y));
        label.text = text;
        return label;
    }

    static UISprite Sprite(string name, GameObject parent, float x, float y)
    {
        // This returns the NGUI UISprite, where Picture below returns the object of a tk2d sprite.
        return SceneKit.Add<UISprite>(At(name, parent, x, y));
    }

    static GameObject Picture(string name, GameObject parent, float x, float y)
    {
        GameObject go = At(name, parent, x, y);
        SceneKit.Add<tk2dSprite>(go);
        return go;
    }

    // An NGUI button: its sprite, its collider and its script (with the click sound targetSfx).
    static T Button<T>(string name, GameObject parent, float x, float y, int targetSfx = 0) where T : MonoBehaviour
    {
        // The sprite and the collider go on before the script.
        GameObject go = At(name, parent, x, y);
        SceneKit.Add<UISprite>(go);
        go.AddComponent(typeof(Collider));
        T script = SceneKit.Add<T>(go);
        // The click sound is set by reflection. GetField finds only a public field named
        // targetSfx, and if T has none the value is dropped. Button<ClickMenu>(..., 2) writes 2 if
        // ClickMenu declares that field, and a call without the last argument writes 0.
        System.Reflection.FieldInfo sfx = typeof(T).GetField("targetSfx");
        if (sfx != null) sfx.SetValue(script, targetSfx);
        return script;
    }

    // A checkbox: NGUI's UICheckbox first, so CheckBoxDelegate reads the flipped state.
    static GameObject Checkbox(string name, GameObject parent, float x, float y, int itemNum)
    {
        GameObject go = At(name, parent, x, y);
        go.AddComponent(typeof(Collider));
        SceneKit.Add<UICheckbox>(go);
        CheckBoxDelegate d = SceneKit.Add<CheckBoxDelegate>(go);
        d.Obj = go;
        d.itemNum = itemNum;
        // The delegate's click sound is set directly to 2, the value the corner buttons pass.
        d.targetSfx = 2;
        return go;
    }

    // A popup with its text and its close button, which gives back the controls of the panel under it.
    static Transform Popup(string name, string text, TitleMain t)
    {
        // Every popup is a root object parked at y 10, and its close button reaches it through
        // close.popup.
        GameObject popup = At(name, null, 0f, 10f);
        // A null text gives no label, as with OptionPopup.
        if (text != null) Label(name + "Text", popup, 0f, 0.2f, text);
        ClickToClosePopup close = Button<ClickToClosePopup>(name + "Close", popup, 0.5f, -0.3f, 2);
        close.popup = popup.transform;
        // Every close button gets the same controls from TitleMain, so these fields must already
        // be set; a null FacebookLoginButton throws here.
        close.FBloginBtn = t.FacebookLoginButton.gameObject;
        close.checkbox1 = t.checkbox1;
        close.checkbox2 = t.checkbox2;
        close.ItemShopScroll = t.ItemShopScroll;
        close.LunaSet = t.LunaSet;
        return popup.transform;
    }

    // A friend's picture: a quad whose texture the scripts set.
    static Transform Profile(string name, GameObject parent, float x, float y)
    {
        GameObject go = At(name, parent, x, y);
        SceneKit.Add<Renderer>(go);
        return go.transform;
    }

    // A tapped tk2d button: its sprite, the tag the script reads and a collider for the raycast.
    static GameObject Tapped(string name, string tag, GameObject parent, float x, float y)
    {
        GameObject go = At(name, parent, x, y);
        // The scale is set on the object before the sprite is added.
        go.transform.localScale = new Vector3(0.5f, 0.3f, 1f);
        go.tag = tag;
        go.AddComponent(typeof(Collider));
        SceneKit.Add<tk2dSprite>(go);
        return go;
    }

    // A cutscene frame: hidden until the cutscene's timer shows it.
    static GameObject Frame(string name, GameObject parent)
    {
        GameObject go = Picture(name, parent, 0f, 0f);
        go.SetActive(false);
        return go;
    }

    // A white sheet in front (z below 0) that fades out when the scene starts.
    static void Fader<T>() where T : MonoBehaviour
    {
        GameObject go = At("WhiteSheet", null, 0f, 0f, -1f);
        SceneKit.Add<Renderer>(go);
        // The fade script T shares the object with the Renderer; the two builders that call this
        // pass WhiteOut2 or WhiteOut.
        SceneKit.Add<T>(go);
    }

    static AudioClip Clip(string name)
    {
        // The clip carries only its name; no sample data is set here.
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}
