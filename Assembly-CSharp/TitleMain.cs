/*
 * Runs every menu screen of the title scene from one component. Awake restores saved game data,
 * fills labels and picks the first screen by leaving the static curMenu unlike curShowing. Each
 * Update then rebuilds the requested screen: it moves panel roots, toggles objects and fills
 * labels, and then sets curShowing to match. Story results run as the showResult coroutine, which
 * records scores, unlocks the next stage and lights star balls over time. Survival screens fetch
 * Facebook scores, parse them into the static FBrankString rows and lay out a three-slot ranking
 * with profile pictures. Persistent values live in gameData, gVariables, hMaps and PlayerPrefs,
 * which this code reads and writes in place.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class TitleMain : MonoBehaviour
{
    /// <summary>
    /// On Android, Update parses this label's text as an integer every frame. Any nonzero amount is
    /// added to gameData.totalLuna and saved, and then the text is set back to 0, so each amount is
    /// credited once. The text must therefore always parse as an integer.
    /// </summary>
    public UILabel tapjoyLunas;
    /// <summary>
    /// Shows gameData.totalLuna. It is refreshed in Awake, on every screen change, after the
    /// first-login bonus and after a credit read from tapjoyLunas.
    /// </summary>
    public UILabel labelLunas;
    /// <summary>
    /// Awake repositions this object and changes objLunaMid's x scale according to how large
    /// totalLuna is; see the two thresholds there.
    /// </summary>
    public GameObject objLunaLeft;
    public GameObject objLunaMid;
    /// <summary>
    /// The screen being requested. Update rebuilds the display whenever this differs from
    /// curShowing. Because the field is static, it keeps its value across scene loads, and the
    /// Escape handling and the login watchdog in this class write it to change screens.
    /// </summary>
    [NonSerialized]
    public static int curMenu = 1;
    // menu0 : Intro호출
    // menu1 : Title호출
    // -------------------------------------------------
    // menu2 : StoryMode 호출
    // menu3 : Result호출
    // menu4 : SurvivalMode 호출('SA_render_to_tex'에 facebook panel넣어야 하기 때문에 따로 추가)
    // menu5 : SurvivalModeResult 호출
    // -------------------------------------------------
    // menu6 : LunaShop 호출
    // menu7 : ItemShop(Myrecord)호출
    // -------------------------------------------------
    // menu8 : Option 호출
    // menu9 : MyRecord 호출
    // ------------------------------------------------
    // menu10 : SurvivalModeResult 호출
    [NonSerialized]
    public static int curShowing = 1;

    /// <summary>
    /// Panel roots, one per screen. A rebuild puts the root of the chosen screen at y 0 and every
    /// other root at y 4, and keeps each root's x and z.
    /// </summary>
    public GameObject Title;
    public GameObject StoryMode;
    public GameObject SurvivalMode;
    public GameObject SurvivalModeResult;
    public GameObject Stage;
    public GameObject Option;
    public GameObject Myrecord;
    public GameObject ItemShop;
    /// <summary>
    /// The shop cases toggle these. The item shop (screen 7) turns on this camera, ItemShopScroll
    /// and ItemSet and turns off LunaSet and LunaShopScroll. The luna shop (screen 6) turns off
    /// this camera, ItemShopScroll and ItemSet and turns on LunaSet.
    /// </summary>
    public GameObject ItemShopCamera;
    public GameObject ItemShopScroll;
    public GameObject LunaShopScroll;
    public GameObject ItemSet;
    public GameObject LunaSet;
    public GameObject Loading;

    // Added 130511
    public Transform CreditBtn;
    /// <summary>
    /// Awake gives these five buttons fixed x positions. One set is used for a 1136x640 screen and
    /// another on Android; any other setup keeps the positions from the scene.
    /// </summary>
    public Transform FaceBookBtn;
    public Transform TwitterBtn;
    public Transform StandBtn;
    public Transform TrophyBtn;

    // Added 130506
    public GameObject stage1Btn;
    /// <summary>
    /// Chapter buttons for screen 2. Buttons 2 to 5 are shown, or swapped for their Off objects, by
    /// the unlock flag at index 0 of stages 4, 8, 12 and 16, because stages are grouped four to a
    /// chapter.
    /// </summary>
    public GameObject stage2Btn;
    public GameObject stage3Btn;
    public GameObject stage4Btn;
    public GameObject stage5Btn;
    public GameObject stage2BtnOff;
    public GameObject stage3BtnOff;
    public GameObject stage4BtnOff;
    public GameObject stage5BtnOff;

    /// <summary>
    /// Stage-result objects follow. Screen 3 shows slots 2 to 4 of the current chapter as on or
    /// off, and each stgN_star array holds four objects of which the first n are lit for a stage
    /// with n stars.
    /// </summary>
    public UISprite[] scoreBall;

    // 130508 추가
    public GameObject stg2_on;
    public GameObject stg2_off;
    public GameObject stg3_on;
    public GameObject stg3_off;
    public GameObject stg4_on;
    public GameObject stg4_off;
    /// <summary>
    /// Each array is indexed 0 to 3, so a stage with 3 stars lights elements 0, 1 and 2 and turns
    /// off element 3.
    /// </summary>
    public GameObject[] stg1_star;
    public GameObject[] stg2_star;
    public GameObject[] stg3_star;
    public GameObject[] stg4_star;
    /// <summary>
    /// Screen 3 sets this sprite from StageMenu.stageImgNames at the current stage index.
    /// </summary>
    public UISprite stageSprite;

    /// <summary>
    /// Moved and scaled for each screen. It gets x 0 and scale 1 on the story, survival, option and
    /// record screens, and x 0.43 and scale 1.1 on the stage, shop and survival-result screens. All
    /// of those put it at z -0.01, while the title screen puts it at z 4.
    /// </summary>
    public Transform PinaNPurumi;
    /// <summary>
    /// The normal and failed poses swap on a failed story result (cleared 2) and on the survival
    /// result. hideResult and a cleared story result restore the normal poses.
    /// </summary>
    public GameObject PinaNormal;
    public GameObject PinaFailed;
    public GameObject PurumiNormal;
    public GameObject PurumiFailed;

    public GameObject Lunas;
    /// <summary>
    /// Placed at z -0.01 on the stage, shop and survival-result screens, and at z 4 on every other
    /// screen.
    /// </summary>
    public Transform SpecialItems;
    /// <summary>
    /// Both labels are refreshed on the stage, shop and survival-result screens: BlitzRemaining
    /// from gameData.spPurangi and PotionRemaining from gameData.spSaveme.
    /// </summary>
    public UILabel BlitzRemaining;
    public UILabel PotionRemaining;
    public UILabel ChapterName;
    public UILabel StageName;
    private bool isLoaded = false;
    // 130508 추가

    private int targetLevel = 0;
    [NonSerialized]
    public static int targetItemBtn;
    [NonSerialized]
    public static int curItemBtn = 0;

    /// <summary>
    /// Hold the raw and the space-split Game Data preference while Awake parses it.
    /// </summary>
    private string sTempString = null;
    private string[] aTempString = null;

    public AudioSource audioSrc;
    /// <summary>
    /// sound plays on the title screen and sound1 on every other screen; both loop while
    /// gameData.optionMusic is 0.
    /// </summary>
    public AudioClip sound;
    public AudioClip sound1;
    /// <summary>
    /// Short clips played one per yellow ball as showResult lights it, and only when
    /// gameData.optionSfx is 0.
    /// </summary>
    public AudioClip acClear1;
    public AudioClip acClear2;
    public AudioClip acClear3;
    public AudioClip acClear4;

    /// <summary>
    /// Awake fetches both checkboxes from MusicOption and SfxOption. Screen 8 checks each one when
    /// its gameData option is 0.
    /// </summary>
    public UICheckbox MusicChk;
    public UICheckbox SfxChk;
    public GameObject MusicOption;
    public GameObject SfxOption;

    // Added 130526
    public UILabel maxScore;
    public UILabel maxDist;
    public UILabel maxLuna;
    public UILabel maxGCombo;
    public UILabel maxRCombo;
    public UILabel maxGoldgonTime;

    // facebook related
    public UIButton FacebookLoginButton;

    /// <summary>
    /// Screen 8 sets this text: normal colors when a Facebook session is valid, greyed out
    /// otherwise.
    /// </summary>
    public UILabel FaceBookLoginState;
    // end

    public Transform FacebookRankPrefab; // 실제 랭킹값이 들어가게되는 프리팹
    public Transform FacebookNullPrefab; // 빈 랭킹값이 들어가게되는 프리팹
    public Transform FacebookRankAnchor; // 실질적으로 랭킹값의 부모가 되는 곳
    // end

    public Transform tempTrans;

    public Texture2D tempTexture;
    public Texture2D tempTexture_default;

    // StageResult 관련
    public GameObject stageResultSet;
    /// <summary>
    /// Ball indicators of a cleared result. grayBall starts on, and showResult lights yellowBall1
    /// to yellowBall4 in turn, one for each star threshold passed.
    /// </summary>
    public GameObject grayBall;
    public GameObject yellowBall1;
    public GameObject yellowBall2;
    public GameObject yellowBall3;
    public GameObject yellowBall4;
    public UILabel resultScore;
    public UILabel resultLuna;
    public GameObject resultMessageBG;
    public GameObject resultMessage;

    /// <summary>
    /// Stars earned by the last cleared story run, from 1 to 4, computed from the hMaps.score_maps
    /// thresholds in showResult.
    /// </summary>
    public int tempResultStar;
    // end

    [NonSerialized]
    public static string[] FBrankString;
    [NonSerialized]
    public static int FBrankStringLength;
    [NonSerialized]
    public static int FBmyRank;

    public GameObject FacebookCamera;

    public GameObject SurvivalActive;
    public GameObject SurvivalInactive;
    public UILabel SurvivalInactiveHightScore;

    /// <summary>
    /// Survival-result panels. Active goes to y 0 and Inactive to y 5 when a session is valid and
    /// the row count isn't 1; the positions are reversed otherwise.
    /// </summary>
    public GameObject SurvivalResult_Active;
    public GameObject SurvivalResult_Inactive;
    public GameObject SurvivalResult_HaveBeaten;
    public GameObject SurvivalResult_BestScore;
    public GameObject SurvivalResult_NeedToBeat;
    public GameObject SurvivalResult_NeedToBeatCountObject;
    public UILabel SurvivalResult_NeedToBeatCount;
    public GameObject SurvivalResult_HighestScore;
    public UILabel SurvivalResult_HighestScoreCount;
    public GameObject SurvivalResult_HighestScoreCountObj;
    /// <summary>
    /// Three ranking slots. Slot 3 always shows rank #1 and slot 2 shows #2. Slot 1 shows #3, or
    /// the user's own rank when the user is lower than third.
    /// </summary>
    public UILabel SurvivalResult_Score1;
    public UILabel SurvivalResult_Score2;
    public UILabel SurvivalResult_Score3;
    public UILabel SurvivalResult_Name1;
    public UILabel SurvivalResult_Name2;
    public UILabel SurvivalResult_Name3;
    public UILabel SurvivalResult_Rank1;
    public UILabel SurvivalResult_Rank2;
    public UILabel SurvivalResult_Rank3;
    public Transform SurvivalResult_Profile1;
    public Transform SurvivalResult_Profile2;
    public Transform SurvivalResult_Profile3;
    public UILabel SurviavalResult_HighScore;
    /// <summary>
    /// Profile texture that screen 10 puts on all three slots before the pictures load.
    /// doImageRequest falls back to it when a fetched image has height 8.
    /// </summary>
    public Texture2D SurviavalResult_defaultTexture;
    public GameObject SurvivalResult_set1;
    public GameObject SurvivalResult_set2;
    public GameObject SurvivalResult_set3;
    /// <summary>
    /// User ids of the three slots. doImageRequest uses them to fetch profile pictures, in the same
    /// order as the slot numbers.
    /// </summary>
    public string SurvivalResult_id1;
    public string SurvivalResult_id2;
    public string SurvivalResult_id3;

    /// <summary>
    /// The row the user's best score would take: the first row whose score it beats or that is the
    /// user's own, or else the row count.
    /// </summary>
    public int curFBrank;

    public UILabel SurviavalResult_resultScore;
    public UILabel SurviavalResult_resultLuna;

    /// <summary>
    /// deathMsg carries the failure line on the story result and deathMsg1 the line on the survival
    /// result, both chosen by resultD's death type.
    /// </summary>
    public UILabel deathMsg;
    public UILabel deathMsg1;

    /// <summary>
    /// Rows of the luna shop. checkSocialBtn stacks them again, 0.259375 apart in y, depending on
    /// which PlayerPrefs keys exist.
    /// </summary>
    public GameObject Luna1;
    public GameObject Luna2;
    public GameObject Luna3;
    public GameObject Luna4;
    public GameObject Luna5;
    public GameObject Luna6;

    /// <summary>
    /// Shown after clearing stage 3, 7, 11 or 15 and hidden otherwise. Screen 3 turns it off on
    /// entry and showResult turns it on again.
    /// </summary>
    public GameObject nextChapterBtn;

    /// <summary>
    /// loadingAnim covers the Facebook loading on the survival screen. If it is still active after
    /// ten seconds, checkFBLogin logs out. loadingAnim2 is shown while the luna shop starts and is
    /// hidden on the next screen change or when a loading flag is consumed.
    /// </summary>
    public GameObject loadingAnim;
    public GameObject loadingAnim2;
    public GameObject goBtn;
    /// <summary>
    /// popup1 and popup2 are moved to y 10 on every screen change. Escape on the title screen moves
    /// popup3 to y 0.
    /// </summary>
    public Transform popup1;
    public Transform popup2;

    /// <summary>
    /// Shows the user's 1-based rank, FBmyRank + 1, after a parse.
    /// </summary>
    public UILabel rank;
    /// <summary>
    /// Screen 8 clears this label once PlayerPrefs holds FacebookFirstLogin, which is the key set
    /// when the 1000-luna first-login bonus is paid.
    /// </summary>
    public UILabel bonusLunaLabel;

    /// <summary>
    /// Particle prefab spawned by showResult and doParticleFromOpenedChapter when a stage becomes
    /// newly unlocked.
    /// </summary>
    public GameObject hitParticleGold;
    public GameObject lunaShopOut;

    /// <summary>
    /// Its x is reset to 4.783513 after rank rows are built or fail.
    /// </summary>
    public GameObject FBcameraObj;

    /// <summary>
    /// Stage index unlocked by the last cleared result in this instance, or -1 until then.
    /// doParticleFromOpenedChapter reads it when screen 2 is built.
    /// </summary>
    public int openedChapter = -1;

    /// <summary>
    /// True when the last cleared result unlocked a stage that was locked before, so showResult
    /// spawns a particle for it.
    /// </summary>
    public bool setParticle;
    [NonSerialized]
    public static bool hideLoading2 = false;
    [NonSerialized]
    public static bool showLoading2 = false;

    /// <summary>
    /// Screen 8 turns both checkbox objects on.
    /// </summary>
    public GameObject checkbox1;
    public GameObject checkbox2;

    public GameObject LoadingBg;

    public Transform popup3;

    [NonSerialized]
    public static int FBrankIdx;

    /// <summary>
    /// Item-shop tabs. Each of the six tabs has an on object and an off object; fControlShop shows
    /// the off object for the selected tab and the on objects for the rest.
    /// </summary>
    public GameObject btn1on;
    public GameObject btn1off;
    public GameObject btn2on;
    public GameObject btn2off;
    public GameObject btn3on;
    public GameObject btn3off;
    public GameObject btn4on;
    public GameObject btn4off;
    public GameObject btn5on;
    public GameObject btn5off;
    public GameObject btn6on;
    public GameObject btn6off;

    /// <summary>
    /// Camera moved by fControlShop: x 3.783513, with y chosen by the selected tab.
    /// </summary>
    public GameObject cameraObj;

    /// <summary>
    /// Runs once before any Update. It lays out buttons, starts Facebook and the gVariables
    /// singletons, restores saved data, fills labels and chooses the first screen. Each branch
    /// leaves curShowing unlike curMenu (unless the saved gotoMenu is 0), so the first Update
    /// builds that screen.
    /// </summary>
    public virtual void Awake()
    {
        // The exact 1136x640 test comes before the platform test, so an Android device at that
        // size gets this layout and not the Android one.
        if (Screen.width == 1136 && Screen.height == 640)
        {
            Vector3 tempV3;
            tempV3 = CreditBtn.position;
            tempV3.x = -1.55f;
            CreditBtn.position = tempV3;
            tempV3 = FaceBookBtn.position;
            tempV3.x = 1.24f;
            FaceBookBtn.position = tempV3;
            tempV3 = StandBtn.position;
            tempV3.x = 1.24f;
            StandBtn.position = tempV3;
            tempV3 = TwitterBtn.position;
            tempV3.x = 1.57f;
            TwitterBtn.position = tempV3;
            tempV3 = TrophyBtn.position;
            tempV3.x = 1.57f;
            TrophyBtn.position = tempV3;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Vector3 tempV3;
            tempV3 = CreditBtn.position;
            tempV3.x = -1.4f;
            CreditBtn.position = tempV3;
            tempV3 = FaceBookBtn.position;
            tempV3.x = 1.09f;
            FaceBookBtn.position = tempV3;
            tempV3 = TwitterBtn.position;
            tempV3.x = 1.42f;
            TwitterBtn.position = tempV3;
            tempV3 = StandBtn.position;
            tempV3.x = 3.0f;
            StandBtn.position = tempV3;
            tempV3 = TrophyBtn.position;
            tempV3.x = 3.0f;
            TrophyBtn.position = tempV3;
        }

        // Facebook SDK
        FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
        // -------------------------
        // facebooksdk end
        // -------------------------

        gVariables.stControl = stageControl.GetInstance();
        gVariables.infD = infData.GetInstance();
        gVariables.resultD = resultData.GetInstance();
        gVariables.setStageInfo();

        // sound check
        MusicChk = (UICheckbox)MusicOption.GetComponent(typeof(UICheckbox));
        SfxChk = (UICheckbox)SfxOption.GetComponent(typeof(UICheckbox));

        // The saved string must hold at least twelve space-separated integers, in this order, at
        // indices 0 to 11. A shorter or non-numeric string makes the index reads or int.Parse
        // throw here. Without the key, gameData keeps its current values.
        if (PlayerPrefs.HasKey("Game Data") == true)
        {
            sTempString = PlayerPrefs.GetString("Game Data");
            aTempString = sTempString.Split(' ');
            gameData.itemShield = int.Parse(aTempString[0]);
            gameData.itemLaser = int.Parse(aTempString[1]);
            gameData.itemMagnet = int.Parse(aTempString[2]);
            gameData.itemInvisible = int.Parse(aTempString[3]);
            gameData.itemLightKeeper = int.Parse(aTempString[4]);
            gameData.spPurangi = int.Parse(aTempString[5]);
            gameData.spSaveme = int.Parse(aTempString[6]);
            gameData.totalLuna = int.Parse(aTempString[7]);
            gameData.optionMusic = int.Parse(aTempString[8]);
            gameData.optionSfx = int.Parse(aTempString[9]);
            gameData.gotoMenu = int.Parse(aTempString[10]);
            gameData.isStoryMode = int.Parse(aTempString[11]);
        }
        // end

        labelLunas.text = string.Empty + gameData.totalLuna;

        // Wider layouts for larger totals. A total of 250,000,000 takes the first branch (x -0.25,
        // width scale 570). A total of 50,000 takes the second (x 0.1, scale 450). A total of
        // 10,000 or less changes nothing.
        if (gameData.totalLuna > 100000000)
        {
            Vector3 tempV3;
            tempV3 = objLunaLeft.transform.position;
            tempV3.x = -0.25f;
            objLunaLeft.transform.position = tempV3;

            // mid
            tempV3 = objLunaMid.transform.localScale;
            tempV3.x = 570;
            objLunaMid.transform.localScale = tempV3;
        }
        else if (gameData.totalLuna > 10000)
        {
            Vector3 tempV3;
            tempV3 = objLunaLeft.transform.position;
            tempV3.x = 0.1f;
            objLunaLeft.transform.position = tempV3;

            // mid
            tempV3 = objLunaMid.transform.localScale;
            tempV3.x = 450;
            objLunaMid.transform.localScale = tempV3;
        }


        // Record

        maxScore.text = string.Empty + gVariables.infD.getMaxScore();
        maxDist.text = string.Empty + gVariables.infD.getMaxDist();
        maxLuna.text = string.Empty + gVariables.infD.getMaxLuna();
        maxGCombo.text = string.Empty + gVariables.infD.getMaxGoldCombo();
        maxRCombo.text = string.Empty + gVariables.infD.getMaxRedCombo();
        maxGoldgonTime.text = string.Empty + gVariables.infD.getMaxGoldgonTime();

        // A saved gotoMenu other than 1 jumps straight to that screen. gotoMenu is then set back
        // to 1 and saved, so the next load goes to the title.
        if (gameData.gotoMenu != 1)
        {
            // OS에서 뒤로 가기 버튼을 눌러 타이틀 화면이 로드됨
            curShowing = 0;
            curMenu = gameData.gotoMenu;

            hideResult();

            gameData.gotoMenu = 1;
            gVariables.setGameData();
        }
        else
        {
            // curScene is set back to 0, and screen 8 is built because curShowing 1 differs from
            // curMenu 8.
            if (gVariables.curScene == 2) // 최초 게임 로드시 스테이지에서 버튼 선택은 없음
            {
                gVariables.curScene = 0;
                curShowing = 1;
                curMenu = 8;
            }
            else if (gVariables.resultD.getCleared() != 0)
            {
                if (gVariables.stControl.getIsSurvival() == true)
                {
                    curShowing = 1;
                    curMenu = 10;

                    // The survival result always uses the failed poses.
                    PinaNormal.SetActive(false);
                    PinaFailed.SetActive(true);
                    PurumiNormal.SetActive(false);
                    PurumiFailed.SetActive(true);
                }
                else
                {
                    curShowing = 1;
                    curMenu = 3;

                    // These write StageMenu's static fields, not this class's. The target is the
                    // stage's offset within its chapter: current stage 6 with base stage 4 gives
                    // 2.
                    StageMenu.curItemBtn = -1;
                    StageMenu.targetItemBtn = gVariables.stControl.getCurStage() - gVariables.stControl.getBaseStage();

                    // StartCoroutine runs showResult at once up to its first wait, so score
                    // records, unlocks and stars are stored before the first Update builds screen
                    // 3.
                    StartCoroutine(showResult());
                }
            }
            else
            {
                // Plain title start. curShowing 0 against curMenu 1 makes the first Update build
                // the title.
                curShowing = 0;
                curMenu = 1;
                hideResult();
            }
        }

        // An optionMusic of 0 means music on. The title gets sound and every other screen sound1.
        // Otherwise the source is muted with volume 0.
        if (gameData.optionMusic == 0)
        {
            if (curMenu == 1)
                audio.clip = sound;
            else
                audio.clip = sound1;
            audio.loop = true;
            audio.Play();
        }
        else
            audio.volume = 0f;

        // With a valid session, at most one of the token and the user id is requested per start,
        // the token first while it is empty.
        if (FacebookAndroid.isSessionValid())
        {
            if (FBdata.accessToken == string.Empty)
                ClickToLogInNOut.getAccessToken();
            else if (FBdata.userId == string.Empty)
                ClickToLogInNOut.getUserId();
        }
    }

    /// <summary>
    /// Per-frame order: Android Escape, the loading flags, music upkeep, the screen rebuild when
    /// curMenu changed, the item-shop tab, then the Android luna credit. A rebuild triggered by
    /// Escape therefore happens in the same frame.
    /// </summary>
    public virtual void Update()
    {
        // OS에서 뒤로 가기 이벤트 처리
        if (Application.platform == RuntimePlatform.Android)
        {
            // Escape is handled only when no switch is pending, so one press can't chain past a
            // screen that hasn't been built yet.
            if (curMenu == curShowing)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    switch (curShowing)
                    {
                        // On the title screen, Escape does not change screen; it brings popup3 to
                        // y 0.
                        case 1:
                            popup3.position = new Vector3(popup3.position.x, 0, popup3.position.z);
                            break;
                        case 2:
                            curMenu = 1;
                            break;
                        case 3:
                            curMenu = 2;
                            break;
                        // Both survival screens go back to the title. Escape on the luna or item
                        // shop goes to the story screen.
                        case 4: // SurvivalMode
                        case 5: // SurvivalMode Result
                            curMenu = 1;
                            break;
                        case 6: // LunaShop
                        case 7: // ItemShop
                            curMenu = 2;
                            break;
                        case 8: // Option, Credit
                        case 9: // MyRecord
                            curMenu = 1;
                            break;
                        // From the survival result, Escape requests screen 5, which shares the
                        // survival-screen build with screen 4.
                        case 10: // SurvivalResult
                            curMenu = 5;
                            break;
                    }
                }
            }
        }

        // Type 1 shows the luna shop scroll and re-stacks its rows. Type 2 hides the scroll and
        // brings lunaShopOut to y 0.
        if (hideLoading2)
        {
            checkSocialBtn(1);

            hideLoading2 = false;
            loadingAnim2.SetActive(false);
            LoadingBg.SetActive(false);
        }
        else if (showLoading2)
        {
            checkSocialBtn(2);

            showLoading2 = false;
            loadingAnim2.SetActive(false);
            LoadingBg.SetActive(false);
        }

        // Music
        if (gameData.optionMusic == 0)
        {
            if (audio.isPlaying == false)
            {
                if (curMenu == 1)
                    audio.clip = sound;
                else
                    audio.clip = sound1;
                audio.loop = true;
                audio.volume = 1;
                audio.Play();
            }
        }
        else
        {
            if (audio.isPlaying == true)
            {
                audio.volume = 0;
                audio.Stop();
            }
        }
        // end

        if (curMenu != curShowing)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android, screen changes refresh the tap-point count, tell TapjoyControl the
                // screen, and show the display ad only on the title screen.
                TapjoyPlugin.GetTapPoints();

                TapjoyControl.curMenu = curMenu;

                if (curMenu != 1)
                    TapjoyPlugin.HideDisplayAd();
                else
                    TapjoyPlugin.GetDisplayAd();
            }

            curShowing = curMenu;

            // Common reset for every screen: the shop loading animation is turned off, the luna
            // total is refreshed, and popup1 and popup2 are moved to y 10.
            loadingAnim2.SetActive(false);
            labelLunas.text = string.Empty + gameData.totalLuna;
            popup1.position = new Vector3(popup1.position.x, 10, popup1.position.z);
            popup2.position = new Vector3(popup2.position.x, 10, popup2.position.z);
            switch (curMenu)
            {
                // Title: only Title at y 0. The character group and special items go to z 4, and
                // the item-shop camera, Facebook camera and luna counter are turned off.
                case 1: // Title
                    NGUITools.SetActive(FacebookCamera, false);
                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 0, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 4, ItemShop.transform.position.z);
                    PinaNPurumi.position = new Vector3(PinaNPurumi.position.x, PinaNPurumi.position.y, 4);
                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, 4);

                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(FacebookCamera, false);
                    NGUITools.SetActive(Lunas, false);

                    // The title restarts its own clip every time it is entered, even if sound was
                    // already set.
                    if (gameData.optionMusic == 0)
                    {
                        audio.Stop();
                        audio.clip = sound;
                        audio.loop = true;
                        audio.Play();
                    }

                    hideResult();
                    break;
                // Story screen: the StoryMode root at y 0, the character group centered at scale
                // 1, and the luna counter on.
                case 2: // Story Mode
                    NGUITools.SetActive(FacebookCamera, false);
                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 0, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 4, ItemShop.transform.position.z);
                    // The second assignment overrides this one's z, so the group ends at x 0 and z
                    // -0.01.
                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1, 1, 1);

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, 4);

                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(FacebookCamera, false);
                    NGUITools.SetActive(Lunas, true);

                    // The clip is swapped only if it isn't already sound1, so music carries on
                    // without a restart between non-title screens.
                    if (gameData.optionMusic == 0 && audio.clip != sound1)
                    {
                        audio.Stop();
                        audio.clip = sound1;
                        audio.loop = true;
                        audio.Play();
                    }

                    // Index 0 of an hMaps.stages row is the unlock flag that showResult sets when
                    // the previous stage is cleared. For example, clearing stage 3 sets
                    // stages[4][0] and turns on the chapter 2 button.
                    if (hMaps.stages[4][0] != 0)
                    {
                        NGUITools.SetActive(stage2Btn, true);
                        NGUITools.SetActive(stage2BtnOff, false);
                    }
                    else
                    {
                        NGUITools.SetActive(stage2Btn, false);
                        NGUITools.SetActive(stage2BtnOff, true);
                    }

                    if (hMaps.stages[8][0] != 0)
                    {
                        NGUITools.SetActive(stage3Btn, true);
                        NGUITools.SetActive(stage3BtnOff, false);
                    }
                    else
                    {
                        NGUITools.SetActive(stage3Btn, false);
                        NGUITools.SetActive(stage3BtnOff, true);
                    }

                    if (hMaps.stages[12][0] != 0)
                    {
                        NGUITools.SetActive(stage4Btn, true);
                        NGUITools.SetActive(stage4BtnOff, false);
                    }
                    else
                    {
                        NGUITools.SetActive(stage4Btn, false);
                        NGUITools.SetActive(stage4BtnOff, true);
                    }

                    if (hMaps.stages[16][0] != 0)
                    {
                        NGUITools.SetActive(stage5Btn, true);
                        NGUITools.SetActive(stage5BtnOff, false);
                    }
                    else
                    {
                        NGUITools.SetActive(stage5Btn, false);
                        NGUITools.SetActive(stage5BtnOff, true);
                    }

                    hideResult();

                    // Starts the delayed particle at the chapter button of a stage unlocked by the
                    // last result in this instance, if any.
                    StartCoroutine(doParticleFromOpenedChapter());
                    break;

                // Stage screen for the chapter of the current stage. It lists the four stages from
                // getBaseStage() with unlock state and stars.
                case 3: // StoryModeResult 새 스테이지 선택시 다시 이리로 옮
                    nextChapterBtn.SetActive(false); // 15를 클리어했는데 버튼이 꺼지지 않았음(Added 130530)

                    // 130528
                    NGUITools.SetActive(FacebookCamera, false);

                    if (gameData.optionMusic == 0 && audio.clip != sound1)
                    {
                        audio.Stop();
                        audio.clip = sound1;
                        audio.loop = true;
                        audio.Play();
                    }
                    // End

                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 0, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 4, ItemShop.transform.position.z);
                    // As on the other large-group screens, the second assignment sets the final z
                    // to -0.01, and the scale goes to 1.1.
                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1.1f, 1.1f, 1); // size up Screen

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, -0.01f);

                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(FacebookCamera, false);
                    NGUITools.SetActive(Lunas, true);
                    BlitzRemaining.text = string.Empty + gameData.spPurangi;
                    PotionRemaining.text = string.Empty + gameData.spSaveme;

                    //130508 테스트
                    ChapterName.text = StageNames.aNames[gVariables.stControl.getBaseStage()][0];
                    StageName.text = "Stage " + StageNames.aNames[gVariables.stControl.getCurStage()][1];
                    stageSprite.spriteName = StageMenu.stageImgNames[gVariables.stControl.getCurStage()];

                    // Slots 2 to 4 read stages base+1 to base+3. Column 0 is the unlock flag and
                    // column 3 the star count. With base 4, slot 2 reads stage 5.
                    if (hMaps.stages[gVariables.stControl.getBaseStage() + 1][0] != 0)
                    {
                        NGUITools.SetActive(stg2_on, true);
                        NGUITools.SetActive(stg2_off, false);

                        int stars = hMaps.stages[gVariables.stControl.getBaseStage() + 1][3];
                        // A star count from 0 to 4 lights that many of the four objects. Any other
                        // value leaves the objects as they were.
                        if (stars == 0)
                        {
                            NGUITools.SetActive(stg2_star[0], false);
                            NGUITools.SetActive(stg2_star[1], false);
                            NGUITools.SetActive(stg2_star[2], false);
                            NGUITools.SetActive(stg2_star[3], false);
                        }
                        else if (stars == 1)
                        {
                            NGUITools.SetActive(stg2_star[0], true);
                            NGUITools.SetActive(stg2_star[1], false);
                            NGUITools.SetActive(stg2_star[2], false);
                            NGUITools.SetActive(stg2_star[3], false);
                        }
                        else if (stars == 2)
                        {
                            NGUITools.SetActive(stg2_star[0], true);
                            NGUITools.SetActive(stg2_star[1], true);
                            NGUITools.SetActive(stg2_star[2], false);
                            NGUITools.SetActive(stg2_star[3], false);
                        }
                        else if (stars == 3)
                        {
                            NGUITools.SetActive(stg2_star[0], true);
                            NGUITools.SetActive(stg2_star[1], true);
                            NGUITools.SetActive(stg2_star[2], true);
                            NGUITools.SetActive(stg2_star[3], false);
                        }
                        else if (stars == 4)
                        {
                            NGUITools.SetActive(stg2_star[0], true);
                            NGUITools.SetActive(stg2_star[1], true);
                            NGUITools.SetActive(stg2_star[2], true);
                            NGUITools.SetActive(stg2_star[3], true);
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(stg2_on, false);
                        NGUITools.SetActive(stg2_off, true);
                    }

                    if (hMaps.stages[gVariables.stControl.getBaseStage() + 2][0] != 0)
                    {
                        NGUITools.SetActive(stg3_on, true);
                        NGUITools.SetActive(stg3_off, false);

                        int stars = hMaps.stages[gVariables.stControl.getBaseStage() + 2][3];
                        if (stars == 0)
                        {
                            NGUITools.SetActive(stg3_star[0], false);
                            NGUITools.SetActive(stg3_star[1], false);
                            NGUITools.SetActive(stg3_star[2], false);
                            NGUITools.SetActive(stg3_star[3], false);
                        }
                        else if (stars == 1)
                        {
                            NGUITools.SetActive(stg3_star[0], true);
                            NGUITools.SetActive(stg3_star[1], false);
                            NGUITools.SetActive(stg3_star[2], false);
                            NGUITools.SetActive(stg3_star[3], false);
                        }
                        else if (stars == 2)
                        {
                            NGUITools.SetActive(stg3_star[0], true);
                            NGUITools.SetActive(stg3_star[1], true);
                            NGUITools.SetActive(stg3_star[2], false);
                            NGUITools.SetActive(stg3_star[3], false);
                        }
                        else if (stars == 3)
                        {
                            NGUITools.SetActive(stg3_star[0], true);
                            NGUITools.SetActive(stg3_star[1], true);
                            NGUITools.SetActive(stg3_star[2], true);
                            NGUITools.SetActive(stg3_star[3], false);
                        }
                        else if (stars == 4)
                        {
                            NGUITools.SetActive(stg3_star[0], true);
                            NGUITools.SetActive(stg3_star[1], true);
                            NGUITools.SetActive(stg3_star[2], true);
                            NGUITools.SetActive(stg3_star[3], true);
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(stg3_on, false);
                        NGUITools.SetActive(stg3_off, true);
                    }

                    if (hMaps.stages[gVariables.stControl.getBaseStage() + 3][0] != 0)
                    {
                        NGUITools.SetActive(stg4_on, true);
                        NGUITools.SetActive(stg4_off, false);

                        int stars = hMaps.stages[gVariables.stControl.getBaseStage() + 3][3];
                        if (stars == 0)
                        {
                            NGUITools.SetActive(stg4_star[0], false);
                            NGUITools.SetActive(stg4_star[1], false);
                            NGUITools.SetActive(stg4_star[2], false);
                            NGUITools.SetActive(stg4_star[3], false);
                        }
                        else if (stars == 1)
                        {
                            NGUITools.SetActive(stg4_star[0], true);
                            NGUITools.SetActive(stg4_star[1], false);
                            NGUITools.SetActive(stg4_star[2], false);
                            NGUITools.SetActive(stg4_star[3], false);
                        }
                        else if (stars == 2)
                        {
                            NGUITools.SetActive(stg4_star[0], true);
                            NGUITools.SetActive(stg4_star[1], true);
                            NGUITools.SetActive(stg4_star[2], false);
                            NGUITools.SetActive(stg4_star[3], false);
                        }
                        else if (stars == 3)
                        {
                            NGUITools.SetActive(stg4_star[0], true);
                            NGUITools.SetActive(stg4_star[1], true);
                            NGUITools.SetActive(stg4_star[2], true);
                            NGUITools.SetActive(stg4_star[3], false);
                        }
                        else if (stars == 4)
                        {
                            NGUITools.SetActive(stg4_star[0], true);
                            NGUITools.SetActive(stg4_star[1], true);
                            NGUITools.SetActive(stg4_star[2], true);
                            NGUITools.SetActive(stg4_star[3], true);
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(stg4_on, false);
                        NGUITools.SetActive(stg4_off, true);
                    }

                    // The first slot of the chapter has no on/off pair and only shows the stars
                    // stored for the base stage.
                    int firstStageStars = hMaps.stages[gVariables.stControl.getBaseStage()][3];
                    if (firstStageStars == 0)
                    {
                        NGUITools.SetActive(stg1_star[0], false);
                        NGUITools.SetActive(stg1_star[1], false);
                        NGUITools.SetActive(stg1_star[2], false);
                        NGUITools.SetActive(stg1_star[3], false);
                    }
                    else if (firstStageStars == 1)
                    {
                        NGUITools.SetActive(stg1_star[0], true);
                        NGUITools.SetActive(stg1_star[1], false);
                        NGUITools.SetActive(stg1_star[2], false);
                        NGUITools.SetActive(stg1_star[3], false);
                    }
                    else if (firstStageStars == 2)
                    {
                        NGUITools.SetActive(stg1_star[0], true);
                        NGUITools.SetActive(stg1_star[1], true);
                        NGUITools.SetActive(stg1_star[2], false);
                        NGUITools.SetActive(stg1_star[3], false);
                    }
                    else if (firstStageStars == 3)
                    {
                        NGUITools.SetActive(stg1_star[0], true);
                        NGUITools.SetActive(stg1_star[1], true);
                        NGUITools.SetActive(stg1_star[2], true);
                        NGUITools.SetActive(stg1_star[3], false);
                    }
                    else if (firstStageStars == 4)
                    {
                        NGUITools.SetActive(stg1_star[0], true);
                        NGUITools.SetActive(stg1_star[1], true);
                        NGUITools.SetActive(stg1_star[2], true);
                        NGUITools.SetActive(stg1_star[3], true);
                    }
                    // End

                    if (gVariables.resultD.getCleared() == 0)
                    {
                        stageResultSet.SetActive(false);
                        hideResult();
                    }
                    break;

                // Survival screen, for both 4 and 5: layout first, then either the Facebook
                // ranking panel or the offline panel with the stored high score.
                case 4: // SurvivalMode
                case 5: // SurvivalMode Result
                    #region SurvivalMode 관련
                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 0, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 4, ItemShop.transform.position.z);
                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1, 1, 1);

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, 4);

                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(Lunas, true);
                    #endregion

                    #region FacebookPanel 처리
                    // 이미 등록된 랭킹 출력물은 지움
                    for (int i = FacebookRankAnchor.childCount - 1; i >= 0; i--)
                        Destroy(FacebookRankAnchor.GetChild(i).gameObject);

                    // With a session, the screen waits on the score request. The loading animation
                    // and the ten-second watchdog start, and the go button stays hidden until
                    // parseFacebookRanking finishes.
                    if (FacebookAndroid.isSessionValid())
                    {
                        try
                        {
                            loadingAnim.SetActive(true);
                            StartCoroutine(checkFBLogin());

                            NGUITools.SetActive(goBtn, false);
                            NGUITools.SetActive(FacebookCamera, true);

                            SurvivalActive.transform.position = new Vector3(SurvivalActive.transform.position.x, 0, SurvivalActive.transform.position.z);
                            SurvivalInactive.transform.position = new Vector3(SurvivalInactive.transform.position.x, 5, SurvivalInactive.transform.position.z);

                            // The chain continues in tokenDelegate, then completionHandler, then
                            // parseFacebookRanking. Any exception thrown while starting it is
                            // caught here and dropped.
                            if (curShowing == 4 || curShowing == 5)
                            {
                                //tokenDelegate을 호출하기 위해서는 해당 FB계정에 app token이 발급된 상태여야 한다
                                if (FBdata.accessToken == string.Empty)
                                    ClickToLogInNOut.getAccessToken();
                                else if (FBdata.userId == string.Empty)
                                    ClickToLogInNOut.getUserId();

                                Facebook.instance.getAppAccessToken("YOUR_FACEBOOK_APP_ID", "YOUR_FACEBOOK_APP_SECRET", tokenDelegate);
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    else
                    {
                        // Without a session, the offline panel goes to y 0 and the active one to y
                        // 5, with the stored maximum score shown and the go button enabled at
                        // once.
                        NGUITools.SetActive(FacebookCamera, false);
                        SurvivalActive.transform.position = new Vector3(SurvivalActive.transform.position.x, 5, SurvivalActive.transform.position.z);
                        SurvivalInactive.transform.position = new Vector3(SurvivalInactive.transform.position.x, 0, SurvivalInactive.transform.position.z);

                        SurvivalInactiveHightScore.text = string.Empty + gVariables.infD.getMaxScore();
                        NGUITools.SetActive(goBtn, true);
                    }
                    #endregion

                    hideResult();
                    break;

                // Luna shop: the ItemShop root at y 0 with LunaSet on. loadingAnim2 stays on until
                // a loading flag is consumed in Update or the next screen change turns it off.
                case 6: // LunaShop
                    // 130528
                    NGUITools.SetActive(FacebookCamera, false);
                    // End

                    // Added 130511
                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 0, ItemShop.transform.position.z);
                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1.1f, 1.1f, 1); // Screen Size Up

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, -0.01f);

                    // lunaShopOut goes to y 10 on entry; checkSocialBtn(2) brings it back to y 0.
                    lunaShopOut.transform.position = new Vector3(lunaShopOut.transform.position.x, 10, lunaShopOut.transform.position.z);

                    NGUITools.SetActive(FacebookCamera, false);
                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(ItemShopScroll, false);
                    NGUITools.SetActive(ItemSet, false);
                    NGUITools.SetActive(LunaSet, true);
                    NGUITools.SetActive(Lunas, true);

                    loadingAnim2.SetActive(true);
                    IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

                    BlitzRemaining.text = string.Empty + gameData.spPurangi;
                    PotionRemaining.text = string.Empty + gameData.spSaveme;

                    hideResult();
                    break;

                // Item shop: the same root as the luna shop, with the item camera, scroll and set
                // on and the luna set off.
                case 7: // ItemShop
                    // 130528
                    NGUITools.SetActive(FacebookCamera, false);
                    // End

                    // Added 130511
                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 0, ItemShop.transform.position.z);
                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1.1f, 1.1f, 1); // Screen Size Up

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, -0.01f);

                    NGUITools.SetActive(FacebookCamera, false);
                    NGUITools.SetActive(ItemShopCamera, true);
                    NGUITools.SetActive(ItemShopScroll, true);
                    NGUITools.SetActive(LunaShopScroll, false);
                    NGUITools.SetActive(ItemSet, true);
                    NGUITools.SetActive(LunaSet, false);
                    NGUITools.SetActive(Lunas, true);

                    lunaShopOut.transform.position = new Vector3(lunaShopOut.transform.position.x, 10, lunaShopOut.transform.position.z);
                    //130508 테스트
                    BlitzRemaining.text = string.Empty + gameData.spPurangi;
                    PotionRemaining.text = string.Empty + gameData.spSaveme;
                    // Opens on the all-tabs view; fControlShop also sets curItemBtn to 0 and marks
                    // ControlItemShop as changed.
                    fControlShop(0);
                    ControlItemShop.isChanged = true;
                    //End

                    hideResult();
                    break;

                // Options: each checkbox is checked when its gameData value is 0, which is the
                // same value that turns music or sound on elsewhere in this class.
                case 8: // Option
                    if (gameData.optionMusic != 0)
                        MusicChk.isChecked = false;
                    else
                        MusicChk.isChecked = true;

                    if (gameData.optionSfx != 0)
                        SfxChk.isChecked = false;
                    else
                        SfxChk.isChecked = true;

                    // Added 130513
                    // 130528
                    NGUITools.SetActive(FacebookCamera, false);
                    // End

                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 0, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 4, ItemShop.transform.position.z);
                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1, 1, 1);

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, 4);

                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(FacebookCamera, false);
                    NGUITools.SetActive(Lunas, true);

                    // facebook
                    if (FacebookAndroid.isSessionValid())
                    {
                        FacebookLoginButton.isEnabled = true;
                        FaceBookLoginState.text = "facebook           [ffaa99]sign out[-]";
                    }
                    else
                    {
                        FacebookLoginButton.isEnabled = false;
                        FaceBookLoginState.text = "[555555]facebook[-]           [883322]sign out[-]";
                    }

                    if (PlayerPrefs.HasKey("FacebookFirstLogin"))
                        bonusLunaLabel.text = string.Empty;
                    // End

                    NGUITools.SetActive(checkbox1, true);
                    NGUITools.SetActive(checkbox2, true);
                    // End

                    hideResult();
                    break;

                case 9: // MyRecord
                    NGUITools.SetActive(FacebookCamera, false);
                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 4, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 0, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 4, ItemShop.transform.position.z);
                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1, 1, 1);

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, 4);

                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(FacebookCamera, false);
                    NGUITools.SetActive(Lunas, true);

                    hideResult();
                    break;

                // Survival result: submits the stored best, shows this run's score and lunas, then
                // builds either the three-slot ranking or the offline panel.
                case 10: // SurvivalModeResult
                    if (FacebookAndroid.isSessionValid())
                        Facebook.instance.postScore(FBdata.userId, gVariables.infD.getMaxScore(), delegate(bool flag) { });
                    ControlGameCenter.reportScore(gVariables.infD.getMaxScore());

                    SurviavalResult_resultScore.text = string.Empty + gVariables.resultD.getScore();
                    SurviavalResult_resultLuna.text = string.Empty + gVariables.resultD.getLunas();

                    #region Survival에서 Story mode로 돌아가는 스타일일 경우(StoryMode 별 처리때문에)
                    // Added 130511
                    this.Title.transform.position = new Vector3(this.Title.transform.position.x, 4, this.Title.transform.position.z);
                    StoryMode.transform.position = new Vector3(StoryMode.transform.position.x, 4, StoryMode.transform.position.z);
                    SurvivalMode.transform.position = new Vector3(SurvivalMode.transform.position.x, 4, SurvivalMode.transform.position.z);
                    SurvivalModeResult.transform.position = new Vector3(SurvivalModeResult.transform.position.x, 0, SurvivalModeResult.transform.position.z);
                    Stage.transform.position = new Vector3(Stage.transform.position.x, 4, Stage.transform.position.z);
                    Option.transform.position = new Vector3(Option.transform.position.x, 4, Option.transform.position.z);
                    Myrecord.transform.position = new Vector3(Myrecord.transform.position.x, 4, Myrecord.transform.position.z);
                    ItemShop.transform.position = new Vector3(ItemShop.transform.position.x, 4, ItemShop.transform.position.z);
                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, PinaNPurumi.position.z);

                    PinaNPurumi.position = new Vector3(0.43f, PinaNPurumi.position.y, -0.01f);
                    PinaNPurumi.localScale = new Vector3(1.1f, 1.1f, 1); // Screen Size UP

                    SpecialItems.position = new Vector3(SpecialItems.position.x, SpecialItems.position.y, -0.01f);

                    NGUITools.SetActive(ItemShopCamera, false);
                    NGUITools.SetActive(Lunas, true);
                    BlitzRemaining.text = string.Empty + gameData.spPurangi;
                    PotionRemaining.text = string.Empty + gameData.spSaveme;

                    // The count is the saved total plus this run's lunas, and each threshold
                    // passed reports its own id. For example, 15,000 passes 1000 and 10000, so
                    // achievement_21 and achievement_22 are reported.
                    ControlLunaCount.lunaCount = gameData.totalLuna + gVariables.resultD.getLunas();
                    if (ControlLunaCount.lunaCount > 1000)
                        ControlGameCenter.reportAchievement("achievement_21");
                    if (ControlLunaCount.lunaCount > 10000)
                        ControlGameCenter.reportAchievement("achievement_22");
                    if (ControlLunaCount.lunaCount > 100000)
                        ControlGameCenter.reportAchievement("achievement_23");
                    if (ControlLunaCount.lunaCount > 1000000)
                        ControlGameCenter.reportAchievement("achievement_24");
                    if (ControlLunaCount.lunaCount > 1000000000)
                        ControlGameCenter.reportAchievement("achievement_25");
                    #endregion

                    // The ranking is used when a session is valid and the row count isn't exactly
                    // 1.
                    if (FacebookAndroid.isSessionValid() && FBrankStringLength != 1)
                    {
                        #region FacebookPanel 처리
                        // 기본 분기값을 그대로 돌려놓음
                        NGUITools.SetActive(FacebookCamera, true);
                        SurvivalResult_Active.transform.position = new Vector3(SurvivalResult_Active.transform.position.x, 0, SurvivalResult_Active.transform.position.z);
                        SurvivalResult_Inactive.transform.position = new Vector3(SurvivalResult_Inactive.transform.position.x, 5, SurvivalResult_Inactive.transform.position.z);

                        // Profile slots start with the default texture until doImageRequest
                        // replaces each one.
                        SurvivalResult_Profile1.renderer.material.mainTexture = SurviavalResult_defaultTexture;
                        SurvivalResult_Profile2.renderer.material.mainTexture = SurviavalResult_defaultTexture;
                        SurvivalResult_Profile3.renderer.material.mainTexture = SurviavalResult_defaultTexture;
                        #endregion

                        // The user is ranked by the higher of this run's score and the stored
                        // maximum. For example, a run of 800 with a stored 650 ranks at 800.
                        int temp_FBscore = gVariables.resultD.getScore() <= gVariables.infD.getMaxScore() ? gVariables.infD.getMaxScore() : gVariables.resultD.getScore();
                        curFBrank = -1;

                        // The scan stops at the first row the user's score beats or the user's own
                        // row, whichever comes first. With row scores 900, 700, 400, the user at
                        // row 1 and a score of 800: row 0 is neither, and row 1 matches, so
                        // curFBrank is 1.
                        for (int i = 0; i < FBrankStringLength; i++)
                        {
                            if (temp_FBscore > int.Parse(FBrankString[i].Split(' ')[1]))
                            {
                                curFBrank = i;
                                break;
                            }

                            if (FBdata.userId == FBrankString[i].Split(' ')[2])
                            {
                                curFBrank = i;
                                break;
                            }
                        }

                        // A score that beats no row and finds no own row ranks after all rows:
                        // with 3 rows, curFBrank becomes 3.
                        if (curFBrank == -1)
                            curFBrank = FBrankStringLength;

                        // When no own row was found at parse time, the computed position stands in
                        // as the user's rank.
                        if (FBmyRank == -1)
                            FBmyRank = curFBrank;

                        // The user ranked first at parse time. The best-score banner is shown and
                        // the user goes into slot 3 as #1.
                        if (FBmyRank == 0)
                        {
                            isBestScore();

                            // 자신이 1위인 경우
                            if (FBdata.userId == FBrankString[0].Split(' ')[2])
                            {
                                SurvivalResult_id2 = FBrankString[1].Split(' ')[2];
                                SurvivalResult_Name2.text = FBrankString[1].Split(' ')[3];
                                SurvivalResult_Score2.text = FBrankString[1].Split(' ')[1];
                                SurvivalResult_Score2.effectColor = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                SurvivalResult_Rank2.text = "#2";

                                // With fewer than three rows there is no third entry to show, so
                                // set1 is moved to y 10.
                                if (FBrankStringLength < 3)
                                    SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 10, SurvivalResult_set1.transform.position.z);
                                else
                                {
                                    SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 0, SurvivalResult_set1.transform.position.z);
                                    SurvivalResult_id1 = FBrankString[2].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[2].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[2].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                }
                            }
                            else
                            {
                                SurvivalResult_id2 = FBrankString[0].Split(' ')[2];
                                SurvivalResult_Name2.text = FBrankString[0].Split(' ')[3];
                                SurvivalResult_Score2.text = FBrankString[0].Split(' ')[1];
                                SurvivalResult_Score2.effectColor = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                SurvivalResult_Rank2.text = "#2";

                                if (FBrankStringLength < 3)
                                {
                                    SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 10, SurvivalResult_set1.transform.position.z);
                                }
                                else if (FBdata.userId == FBrankString[1].Split(' ')[2])
                                {
                                    SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 0, SurvivalResult_set1.transform.position.z);
                                    SurvivalResult_id1 = FBrankString[2].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[2].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[2].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                }
                                else
                                {
                                    SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 0, SurvivalResult_set1.transform.position.z);
                                    SurvivalResult_id1 = FBrankString[1].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[1].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[1].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                }
                            }

                            SurvivalResult_id3 = FBdata.userId;
                            SurvivalResult_Name3.text = FBdata.userName;
                            SurvivalResult_Score3.text = temp_FBscore.ToString();
                            SurvivalResult_Score3.color = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                            SurvivalResult_Rank3.text = "#1";
                        }
                        else if (FBrankStringLength == 2)
                        {
                            // The user's score now takes row 0. The user is shown as #1, and slot
                            // 2 gets whichever of the two rows isn't the user's own.
                            if (curFBrank == 0)
                            {
                                // The FBmyRank 0 case was handled by the branch above, so this
                                // test falls to highestScore here.
                                if (FBmyRank == 0)
                                    isBestScore();
                                else
                                    highestScore();
                                SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 10, SurvivalResult_set1.transform.position.z);
                                SurvivalResult_id3 = FBdata.userId;
                                SurvivalResult_Name3.text = FBdata.userName;
                                SurvivalResult_Score3.text = temp_FBscore.ToString();
                                SurvivalResult_Score3.color = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                                SurvivalResult_Rank3.text = "#1";
                                if (FBrankString[0].Split(' ')[2] != FBdata.userId)
                                {
                                    SurvivalResult_id2 = FBrankString[0].Split(' ')[2];
                                    SurvivalResult_Name2.text = FBrankString[0].Split(' ')[3];
                                    SurvivalResult_Score2.text = FBrankString[0].Split(' ')[1];
                                    SurvivalResult_Score2.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank2.text = "#2";
                                }
                                else
                                {
                                    SurvivalResult_id2 = FBrankString[1].Split(' ')[2];
                                    SurvivalResult_Name2.text = FBrankString[1].Split(' ')[3];
                                    SurvivalResult_Score2.text = FBrankString[1].Split(' ')[1];
                                    SurvivalResult_Score2.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank2.text = "#2";
                                }
                            }
                            else
                            {
                                highestScore();
                                SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 10, SurvivalResult_set1.transform.position.z);
                                SurvivalResult_id2 = FBdata.userId;
                                SurvivalResult_Name2.text = FBdata.userName;
                                SurvivalResult_Score2.text = temp_FBscore.ToString();
                                SurvivalResult_Score2.effectColor = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                                SurvivalResult_Rank2.text = "#2";
                                SurvivalResult_id3 = FBrankString[0].Split(' ')[2];
                                SurvivalResult_Name3.text = FBrankString[0].Split(' ')[3];
                                SurvivalResult_Score3.text = FBrankString[0].Split(' ')[1];
                                SurvivalResult_Score3.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                SurvivalResult_Rank3.text = "#1";
                            }
                        }
                        else
                        {
                            SurvivalResult_set1.transform.position = new Vector3(SurvivalResult_set1.transform.position.x, 0, SurvivalResult_set1.transform.position.z);

                            // The user was second at parse time. Slot 1 shows #3: row 1, or row 2
                            // if row 1 is the user's own.
                            if (FBmyRank == 1)
                            {
                                if (FBrankString[1].Split(' ')[2] != FBdata.userId)
                                {
                                    SurvivalResult_id1 = FBrankString[1].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[1].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[1].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                }
                                else
                                {
                                    SurvivalResult_id1 = FBrankString[2].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[2].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[2].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                }

                                // If the current score beats row 0, the user moves to #1 and row
                                // 0's player to #2. Otherwise the order stays.
                                if (temp_FBscore > int.Parse(FBrankString[0].Split(' ')[1]))
                                {
                                    highestScore();
                                    SurvivalResult_id3 = FBdata.userId;
                                    SurvivalResult_Name3.text = FBdata.userName;
                                    SurvivalResult_Score3.text = temp_FBscore.ToString();
                                    SurvivalResult_Score3.color = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                                    SurvivalResult_Rank3.text = "#1";
                                    SurvivalResult_id2 = FBrankString[0].Split(' ')[2];
                                    SurvivalResult_Name2.text = FBrankString[0].Split(' ')[3];
                                    SurvivalResult_Score2.text = FBrankString[0].Split(' ')[1];
                                    SurvivalResult_Score2.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank2.text = "#2";
                                }
                                else
                                {
                                    highestScore();
                                    SurvivalResult_id2 = FBdata.userId;
                                    SurvivalResult_Name2.text = FBdata.userName;
                                    SurvivalResult_Score2.text = temp_FBscore.ToString();
                                    SurvivalResult_Score2.color = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                                    SurvivalResult_Rank2.text = "#2";
                                    SurvivalResult_id3 = FBrankString[0].Split(' ')[2];
                                    SurvivalResult_Name3.text = FBrankString[0].Split(' ')[3];
                                    SurvivalResult_Score3.text = FBrankString[0].Split(' ')[1];
                                    SurvivalResult_Score3.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank3.text = "#1";
                                }
                            }
                            else if (curFBrank == 0)
                            {
                                highestScore();
                                if (FBdata.userId == FBrankString[0].Split(' ')[2])
                                {
                                    SurvivalResult_id1 = FBrankString[2].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[2].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[2].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                    SurvivalResult_id2 = FBrankString[1].Split(' ')[2];
                                    SurvivalResult_Name2.text = FBrankString[1].Split(' ')[3];
                                    SurvivalResult_Score2.text = FBrankString[1].Split(' ')[1];
                                    SurvivalResult_Score2.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank2.text = "#2";
                                }
                                else
                                {
                                    if (FBdata.userId == FBrankString[1].Split(' ')[2])
                                    {
                                        SurvivalResult_id1 = FBrankString[2].Split(' ')[2];
                                        SurvivalResult_Name1.text = FBrankString[2].Split(' ')[3];
                                        SurvivalResult_Score1.text = FBrankString[2].Split(' ')[1];
                                        SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                        SurvivalResult_Rank1.text = "#3";
                                    }
                                    else
                                    {
                                        SurvivalResult_id1 = FBrankString[1].Split(' ')[2];
                                        SurvivalResult_Name1.text = FBrankString[1].Split(' ')[3];
                                        SurvivalResult_Score1.text = FBrankString[1].Split(' ')[1];
                                        SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                        SurvivalResult_Rank1.text = "#3";
                                    }
                                    SurvivalResult_id2 = FBrankString[0].Split(' ')[2];
                                    SurvivalResult_Name2.text = FBrankString[0].Split(' ')[3];
                                    SurvivalResult_Score2.text = FBrankString[0].Split(' ')[1];
                                    SurvivalResult_Score2.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank2.text = "#2";
                                }
                                SurvivalResult_id3 = FBdata.userId;
                                SurvivalResult_Name3.text = FBdata.userName;
                                SurvivalResult_Score3.text = temp_FBscore.ToString();
                                SurvivalResult_Score3.color = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                                SurvivalResult_Rank3.text = "#1";
                            }
                            else if (curFBrank == 1)
                            {
                                highestScore();
                                if (FBdata.userId == FBrankString[1].Split(' ')[2])
                                {
                                    SurvivalResult_id1 = FBrankString[2].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[2].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[2].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                }
                                else
                                {
                                    SurvivalResult_id1 = FBrankString[1].Split(' ')[2];
                                    SurvivalResult_Name1.text = FBrankString[1].Split(' ')[3];
                                    SurvivalResult_Score1.text = FBrankString[1].Split(' ')[1];
                                    SurvivalResult_Score1.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank1.text = "#3";
                                }
                                SurvivalResult_id3 = FBrankString[0].Split(' ')[2];
                                SurvivalResult_Name3.text = FBrankString[0].Split(' ')[3];
                                SurvivalResult_Score3.text = FBrankString[0].Split(' ')[1];
                                SurvivalResult_Score3.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                SurvivalResult_Rank3.text = "#1";
                                SurvivalResult_id2 = FBdata.userId;
                                SurvivalResult_Name2.text = FBdata.userName;
                                SurvivalResult_Score2.text = temp_FBscore.ToString();
                                SurvivalResult_Score2.color = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                                SurvivalResult_Rank2.text = "#2";
                            }
                            else
                            {
                                highestScore();
                                SurvivalResult_id1 = FBdata.userId;
                                SurvivalResult_Name1.text = FBdata.userName;
                                SurvivalResult_Score1.text = temp_FBscore.ToString();
                                SurvivalResult_Score1.color = new Color(251 / 255.0f, 162 / 255.0f, 146 / 255.0f);
                                SurvivalResult_Rank1.text = "#" + (curFBrank + 1);
                                if (FBdata.userId == FBrankString[curFBrank - 1].Split(' ')[2])
                                {
                                    SurvivalResult_id2 = FBrankString[curFBrank - 2].Split(' ')[2];
                                    SurvivalResult_Name2.text = FBrankString[curFBrank - 2].Split(' ')[3];
                                    SurvivalResult_Score2.text = FBrankString[curFBrank - 2].Split(' ')[1];
                                    SurvivalResult_Score2.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank2.text = "#" + curFBrank;
                                    SurvivalResult_id3 = FBrankString[curFBrank - 3].Split(' ')[2];
                                    SurvivalResult_Name3.text = FBrankString[curFBrank - 3].Split(' ')[3];
                                    SurvivalResult_Score3.text = FBrankString[curFBrank - 3].Split(' ')[1];
                                    SurvivalResult_Score3.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank3.text = "#" + (curFBrank - 1);
                                }
                                else
                                {
                                    SurvivalResult_id2 = FBrankString[curFBrank - 1].Split(' ')[2];
                                    SurvivalResult_Name2.text = FBrankString[curFBrank - 1].Split(' ')[3];
                                    SurvivalResult_Score2.text = FBrankString[curFBrank - 1].Split(' ')[1];
                                    SurvivalResult_Score2.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank2.text = "#" + curFBrank;
                                    SurvivalResult_id3 = FBrankString[curFBrank - 2].Split(' ')[2];
                                    SurvivalResult_Name3.text = FBrankString[curFBrank - 2].Split(' ')[3];
                                    SurvivalResult_Score3.text = FBrankString[curFBrank - 2].Split(' ')[1];
                                    SurvivalResult_Score3.color = new Color(245 / 255.0f, 233 / 255.0f, 169 / 255.0f);
                                    SurvivalResult_Rank3.text = "#" + (curFBrank - 1);
                                }
                            }
                        }

                        // FBmyRank keeps the better, meaning the lower index, of its value and
                        // curFBrank.
                        FBmyRank = FBmyRank > curFBrank ? curFBrank : FBmyRank;

                        // Fetches the three profile pictures for the ids stored in the slots
                        // above.
                        StartCoroutine(doImageRequest());
                    }
                    else
                    {
                        NGUITools.SetActive(FacebookCamera, false);
                        SurvivalResult_Active.transform.position = new Vector3(SurvivalResult_Active.transform.position.x, 5, SurvivalResult_Active.transform.position.z);
                        SurvivalResult_Inactive.transform.position = new Vector3(SurvivalResult_Inactive.transform.position.x, 0, SurvivalResult_Inactive.transform.position.z);

                        // The gap is written only when the stored maximum is higher. For example,
                        // a maximum of 5000 and a run of 3200 show 1800; otherwise the label keeps
                        // its earlier text.
                        if (gVariables.infD.getMaxScore() > gVariables.resultD.getScore())
                        {
                            SurvivalResult_NeedToBeatCount.text = string.Empty + (gVariables.infD.getMaxScore() - gVariables.resultD.getScore());
                        }
                        SurviavalResult_HighScore.text = string.Empty + gVariables.infD.getMaxScore();
                    }

                    // Death types 1 to 5 choose a fixed line, and any other value clears it. The
                    // type is then set back to 0, so a later result without a new death shows no
                    // line.
                    switch (gVariables.resultD.getDeathType())
                    {
                        case 1: deathMsg1.text = "\"Awww nuts!\""; break;
                        case 2: deathMsg1.text = "\"Ahh! Don't eat me!\""; break;
                        case 3: deathMsg1.text = "\"Rawr...\""; break;
                        case 4: deathMsg1.text = "\"Grrr....rawr....\""; break;
                        case 5: deathMsg1.text = "\"Feed Purumi with Lunas!\nOr else he'll sleep!\""; break;
                        default:
                            deathMsg1.text = string.Empty;
                            break;
                    }
                    gVariables.resultD.setDeathType(0);
                    break;
            }
        }

        // Applies a tab change requested through targetItemBtn. curItemBtn is set first, and
        // fControlShop sets it to the same value again.
        if (targetItemBtn != curItemBtn)
        {
            curItemBtn = targetItemBtn;
            fControlShop(curItemBtn);
        }

        // Tapjoy
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, a nonzero label value is added to the total. For example, a label of 25
            // with a total of 300 gives 325, which is saved, and the label goes back to 0.
            if (int.Parse(tapjoyLunas.text) != 0)
            {
                print(tapjoyLunas.text);

                gameData.totalLuna += int.Parse(tapjoyLunas.text);
                labelLunas.text = string.Empty + gameData.totalLuna;
                ControlLunaCount.lunaCount = gameData.totalLuna;
                gVariables.setGameData();

                tapjoyLunas.text = string.Empty + 0;
            }
        }
        // End
    }

    #region Facebook Img Process
    /// <summary>
    /// Runs only while screen 10 is showing. It downloads the three profile pictures one after
    /// another, each waiting for the previous, from the Graph API, using the ids set during the
    /// ranking layout.
    /// </summary>
    public virtual IEnumerator doImageRequest()
    {
        if (curShowing == 10)
        {
            WWW imageRequest1 = new WWW("http://graph.facebook.com/" + SurvivalResult_id1 + "/picture");
            yield return imageRequest1;
            // A new 100x100 RGB24 texture is assigned before loading. LoadImageIntoTexture then
            // replaces its size and pixels with the downloaded image.
            SurvivalResult_Profile1.renderer.material.mainTexture = new Texture2D(100, 100, TextureFormat.RGB24, false);
            imageRequest1.LoadImageIntoTexture((Texture2D)SurvivalResult_Profile1.renderer.material.mainTexture);
            // A loaded image of height 8 is replaced by the default texture. Slots 2 and 3 apply
            // the same test.
            if (SurvivalResult_Profile1.renderer.material.mainTexture.height == 8)
                SurvivalResult_Profile1.renderer.material.mainTexture = SurviavalResult_defaultTexture;

            WWW imageRequest2 = new WWW("http://graph.facebook.com/" + SurvivalResult_id2 + "/picture");
            yield return imageRequest2;
            SurvivalResult_Profile2.renderer.material.mainTexture = new Texture2D(100, 100, TextureFormat.RGB24, false);
            imageRequest2.LoadImageIntoTexture((Texture2D)SurvivalResult_Profile2.renderer.material.mainTexture);
            if (SurvivalResult_Profile2.renderer.material.mainTexture.height == 8)
                SurvivalResult_Profile2.renderer.material.mainTexture = SurviavalResult_defaultTexture;

            WWW imageRequest3 = new WWW("http://graph.facebook.com/" + SurvivalResult_id3 + "/picture");
            yield return imageRequest3;
            SurvivalResult_Profile3.renderer.material.mainTexture = new Texture2D(100, 100, TextureFormat.RGB24, false);
            imageRequest3.LoadImageIntoTexture((Texture2D)SurvivalResult_Profile3.renderer.material.mainTexture);
            if (SurvivalResult_Profile3.renderer.material.mainTexture.height == 8)
                SurvivalResult_Profile3.renderer.material.mainTexture = SurviavalResult_defaultTexture;
        }
    }
    #endregion

    #region Facebook Server 관련 처리
    /// <summary>
    /// Callback for the app access token. Only on a survival screen, and only with a non-empty
    /// token, it requests the app's scores with user and score fields and passes the result on to
    /// completionHandler. Exceptions are caught and dropped.
    /// </summary>
    public virtual void tokenDelegate(string token)
    {
        try
        {
            if (curShowing == 4 || curShowing == 5)
            {
                if (token != string.Empty)
                    Facebook.instance.graphRequest("/YOUR_FACEBOOK_APP_ID/scores?fields=user,score", HTTPVerb.GET, completionHandler);
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Takes the score reply while a survival screen is showing. With no error, it turns the reply
    /// into ranking text through CustomForFacebook.rankingRecords, starts parseFacebookRanking and
    /// then offers the one-time invite post.
    /// </summary>
    public virtual void completionHandler(string error, object obj)
    {
        try
        {
            if (curShowing == 4 || curShowing == 5)
            {
                if (error == null)
                {
                    StartCoroutine(parseFacebookRanking(CustomForFacebook.rankingRecords((Hashtable)obj)));
                    postInviteMsg();
                }
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// The PlayerPrefs key is written before the post, so the message is offered at most once per
    /// device, whatever the post's outcome.
    /// </summary>
    public virtual void postInviteMsg()
    {
        if (PlayerPrefs.HasKey("InviteFacebookFriends") == false)
        {
            PlayerPrefs.SetInt("InviteFacebookFriends", 1);

            Facebook.instance.postMessageWithLink("I've just started playing survival mode in Lumigon!", "http://game.example/", "Lumigon",
                                                  delegate { postHandler(); });
        }
    }

    /// <summary>
    /// Completion callback for the invite post. It ignores the outcome.
    /// </summary>
    public virtual void postHandler()
    {
    }

    /// <summary>
    /// Callback for postScore in parseFacebookRanking. It ignores the flag.
    /// </summary>
    public virtual void postScoreDelegate(bool flag)
    {
    }

    /// <summary>
    /// Builds the Facebook ranking from text where rows are separated by '_' and the fields of a
    /// row by spaces. Without an own row, it posts the stored best and asks again. Otherwise it
    /// builds rank rows and FBrankString, adopts a higher server score, pays the first-login bonus
    /// once and ends the loading state.
    /// </summary>
    public virtual IEnumerator parseFacebookRanking(string str)
    {
        if (curShowing == 4 || curShowing == 5)
        {
            // The text ends with a separator, so the last piece is empty. For example, "x 900 idA
            // nameA_x 700 idB nameB_" splits into three pieces, and the loops stop before the
            // last.
            string[] rankEntries = str.Split('_');
            string[] entryFields = null;
            int i = 0;

            FBmyRank = -1;
            // Finds the user's own row by the id field.
            for (int j = 0; j < rankEntries.Length - 1; j++)
            {
                if (FBdata.userId == rankEntries[j].Split(' ')[2])
                    FBmyRank = j;
            }

            // Not listed yet: the stored best is posted, then after one second the scores are
            // requested again through completionHandler. The loop repeats until the user's row
            // appears or the screen changes.
            if (FBmyRank == -1)
            {
                Facebook.instance.postScore(FBdata.userId, gVariables.infD.getMaxScore(), postScoreDelegate);

                // 해당 FB계정의 score의 평균 postScore 이후 무조건 1초를 쉰다
                yield return new WaitForSeconds(1);

                Facebook.instance.graphRequest("/YOUR_FACEBOOK_APP_ID/scores?fields=user,score", HTTPVerb.GET, completionHandler);
                yield break;
            }

            // rank shows the 1-based row of the user's own entry.
            rank.text = string.Empty + (FBmyRank + 1);

            try
            {
                // More than two pieces means at least two real rows.
                if (rankEntries.Length > 2)
                {
                    FBrankString = new string[rankEntries.Length - 1];

                    for (int j = 0; j < rankEntries.Length - 1; j++)
                    {
                        entryFields = rankEntries[j].Split(' ');

                        // FacebookPanel 처리
                        if (gVariables.curScene == 1)
                            StartCoroutine(makeRankPanel(entryFields[1], entryFields[2], entryFields[3]));
                        // End

                        FBrankString[i++] = rankEntries[j];

                        // A server score above the local maximum is written into infData, so the
                        // local best follows the posted one.
                        if (entryFields[2] == FBdata.userId)
                        {
                            FBmyRank = j;

                            if (int.Parse(entryFields[1]) > gVariables.infD.getMaxScore())
                                gVariables.infD.setMaxScore(int.Parse(entryFields[1]));
                        }
                    }

                    // Fills the list out with empty rows. Three pieces, meaning two real rows, add
                    // one empty row.
                    if (rankEntries.Length < 4)
                    {
                        if (gVariables.curScene == 1)
                            makeFakeRankPanel(4 - rankEntries.Length);
                    }

                    // If no row matched the user, the first row scoring below the stored maximum
                    // gives the position.
                    if (FBmyRank == -1)
                    {
                        for (int j = 0; j < rankEntries.Length - 1; j++)
                        {
                            if (int.Parse(rankEntries[j].Split(' ')[1]) < gVariables.infD.getMaxScore())
                            {
                                FBmyRank = j;
                                break;
                            }
                        }
                    }
                }
                else if (rankEntries.Length > 1)
                {
                    FBrankString = new string[1];

                    entryFields = rankEntries[0].Split(' ');

                    if (gVariables.curScene == 1)
                    {
                        // FacebookPanel 처리(DIsplay the 1st place data)
                        StartCoroutine(makeRankPanel(entryFields[1], entryFields[2], entryFields[3]));
                        //End

                        // Display the rest
                        makeFakeRankPanel(3);
                        // End
                    }

                    // The user counts as first (0) when the single row is the user's own or scores
                    // below the stored maximum, and as second (1) otherwise. The user's own higher
                    // server score is also adopted.
                    if (entryFields[2] == FBdata.userId || int.Parse(entryFields[1]) < gVariables.infD.getMaxScore())
                    {
                        FBmyRank = 0;

                        if (entryFields[2] == FBdata.userId && int.Parse(entryFields[1]) > gVariables.infD.getMaxScore())
                            gVariables.infD.setMaxScore(int.Parse(entryFields[1]));
                    }
                    else
                        FBmyRank = 1;

                    FBrankString[0] = rankEntries[0];
                }
                else
                {
                    // FacebookPanel 처리
                    if (gVariables.curScene == 1)
                    {
                        // 독자적 스코어 요청(처음 이용시 FB계정이 최하위 스코어 일때를 대비한 코드)
                        StartCoroutine(makeRankPanel(string.Empty + gVariables.infD.getMaxScore(), FBdata.userId, FBdata.userName));

                        // Display the rest
                        makeFakeRankPanel(3);
                        // End
                    }

                    //End
                }

                // Loading is over. The go button is enabled, and the watchdog in checkFBLogin will
                // find loadingAnim inactive.
                loadingAnim.SetActive(false);
                NGUITools.SetActive(goBtn, true);

                // First successful parse on this device: 1000 lunas are added, shown and saved,
                // and the PlayerPrefs key stops it from happening again.
                if (PlayerPrefs.HasKey("FacebookFirstLogin") == false)
                {
                    PlayerPrefs.SetInt("FacebookFirstLogin", 1);
                    gameData.totalLuna += 1000;
                    labelLunas.text = string.Empty + gameData.totalLuna;
                    ControlLunaCount.lunaCount = gameData.totalLuna;
                    gVariables.setGameData();
                }

                // The row count used by screen 10 is stored, and FBrankIdx is set back to 0 so the
                // next build starts at the top position.
                FBrankStringLength = FBrankString.Length;
                FBrankIdx = 0;
                FBcameraObj.transform.position = new Vector3(4.783513f, FBcameraObj.transform.position.y, FBcameraObj.transform.position.z);
            }
            catch (Exception e)
            {
                // Any failure above shows the offline survival panel with the stored maximum in
                // place of the ranking.
                NGUITools.SetActive(FacebookCamera, false);
                NGUITools.SetActive(FacebookCamera, true);
                SurvivalActive.SetActive(false);
                SurvivalInactive.SetActive(true);
                SurvivalInactiveHightScore.text = string.Empty + gVariables.infD.getMaxScore();
            }
        }
    }

    // 처음 Facebook 탭 들어갔을 시
    public virtual IEnumerator makeRankPanel(string score, string id, string name)
    {
        // Builds one rank row while a survival screen is showing and level 2 is loaded. The row is
        // created and counted at once, then the coroutine waits for the user's picture and puts it
        // on the row's Profile child.
        if (curShowing == 4 || curShowing == 5)
        {
            Transform tempTrans = null;

            if (Application.loadedLevel != 2)
                yield break;

            try
            {
                // Rows stack downward from y 2.15 in steps of 0.25. FBrankIdx 0, 1 and 2 give y
                // 2.15, 1.90 and 1.65.
                tempTrans = (Transform)Instantiate(FacebookRankPrefab, FacebookRankAnchor.position, Quaternion.identity);
                tempTrans.localScale = new Vector3(0.003f, 0.003f, 0);
                tempTrans.position = new Vector3(4.55f, 2.15f - FBrankIdx * 0.25f, tempTrans.position.z);
                // After parenting, the Score, Name and Rank child labels are filled. The rank is
                // FBrankIdx after it is incremented, so the first row reads 1.
                tempTrans.parent = FacebookRankAnchor;
                ((UILabel)tempTrans.FindChild("Score").GetComponent(typeof(UILabel))).text = string.Empty + score;
                ((UILabel)tempTrans.FindChild("Name").GetComponent(typeof(UILabel))).text = string.Empty + name;
                ((UILabel)tempTrans.FindChild("Rank").GetComponent(typeof(UILabel))).text = string.Empty + ++FBrankIdx;
            }
            catch (Exception e)
            {
                FBcameraObj.transform.position = new Vector3(4.783513f, FBcameraObj.transform.position.y, FBcameraObj.transform.position.z);
            }

            // The picture request starts only after the row exists, and the coroutine resumes when
            // the download ends.
            WWW imageRequest = new WWW("http://graph.facebook.com/" + id + "/picture");
            yield return imageRequest;
            try
            {
                // A 50x50 texture is replaced by the downloaded image. Height 8 falls back to
                // tempTexture_default.
                tempTrans.FindChild("Profile").renderer.material.mainTexture = new Texture2D(50, 50, TextureFormat.RGB24, false);
                imageRequest.LoadImageIntoTexture((Texture2D)tempTrans.FindChild("Profile").renderer.material.mainTexture);
                if (tempTrans.FindChild("Profile").renderer.material.mainTexture.height == 8)
                    tempTrans.FindChild("Profile").renderer.material.mainTexture = tempTexture_default;
            }
            catch (Exception e)
            {
                FBcameraObj.transform.position = new Vector3(4.783513f, FBcameraObj.transform.position.y, FBcameraObj.transform.position.z);
            }

            FBcameraObj.transform.position = new Vector3(4.783513f, FBcameraObj.transform.position.y, FBcameraObj.transform.position.z);
        }
    }

    /// <summary>
    /// Adds idx empty rows from FacebookNullPrefab below the existing ones, using the same 0.25
    /// step and advancing FBrankIdx. It does nothing on other screens and adds no rows outside
    /// level 2.
    /// </summary>
    public virtual void makeFakeRankPanel(int idx)
    {
        if (curShowing == 4 || curShowing == 5)
        {
            if (Application.loadedLevel == 2)
            {
                try
                {
                    for (int i = 0; i < idx; i++)
                    {
                        Transform tempTrans = null;
                        tempTrans = (Transform)Instantiate(FacebookNullPrefab, FacebookRankAnchor.position, Quaternion.identity);
                        tempTrans.localScale = new Vector3(0.003f, 0.003f, 0);
                        tempTrans.position = new Vector3(4.55f, 2.15f - FBrankIdx * 0.25f, tempTrans.position.z);
                        tempTrans.parent = FacebookRankAnchor;
                        FBrankIdx++;
                    }
                }
                catch (Exception e)
                {
                    FBcameraObj.transform.position = new Vector3(4.783513f, FBcameraObj.transform.position.y, FBcameraObj.transform.position.z);
                }
            }
            FBcameraObj.transform.position = new Vector3(4.783513f, FBcameraObj.transform.position.y, FBcameraObj.transform.position.z);
        }
    }
    #endregion

    #region StageMenu to ItemShop
    /// <summary>
    /// Shows item-shop tab idx. Index 0 shows every tab on. Indexes 1 to 6 swap that tab for its
    /// off object and set fixed y positions for the tabs below. Any other index leaves the tabs
    /// unchanged, but the camera and curItemBtn are still set.
    /// </summary>
    public virtual void fControlShop(int idx)
    {
        switch (idx)
        {
            case 0:// 전체
                NGUITools.SetActive(btn1on, true); NGUITools.SetActive(btn2on, true);
                NGUITools.SetActive(btn3on, true);
                NGUITools.SetActive(btn4on, true);
                NGUITools.SetActive(btn5on, true);
                NGUITools.SetActive(btn6on, true);
                NGUITools.SetActive(btn1off, false);
                NGUITools.SetActive(btn2off, false);
                NGUITools.SetActive(btn3off, false);
                NGUITools.SetActive(btn4off, false);
                NGUITools.SetActive(btn5off, false);
                NGUITools.SetActive(btn6off, false);
                // In the all-tabs view, tabs 2 to 6 are spaced 0.275 apart, from y 3.12 down to
                // 2.02.
                btn2on.transform.position = new Vector3(btn2on.transform.position.x, 3.12f, btn2on.transform.position.z);
                btn3on.transform.position = new Vector3(btn3on.transform.position.x, 2.845f, btn3on.transform.position.z);
                btn4on.transform.position = new Vector3(btn4on.transform.position.x, 2.57f, btn4on.transform.position.z);
                btn5on.transform.position = new Vector3(btn5on.transform.position.x, 2.295f, btn5on.transform.position.z);
                btn6on.transform.position = new Vector3(btn6on.transform.position.x, 2.02f, btn6on.transform.position.z);
                break;
            case 1:// 실드
                NGUITools.SetActive(btn1on, false);
                NGUITools.SetActive(btn2on, true); NGUITools.SetActive(btn3on, true); NGUITools.SetActive(btn4on, true); NGUITools.SetActive(btn5on, true); NGUITools.SetActive(btn6on, true);
                NGUITools.SetActive(btn1off, true);
                NGUITools.SetActive(btn2off, false);
                NGUITools.SetActive(btn3off, false);
                NGUITools.SetActive(btn4off, false);
                NGUITools.SetActive(btn5off, false);
                NGUITools.SetActive(btn6off, false);
                // When a tab is selected, its off object sits at its own y, and tabs below it
                // shift to y values about 0.27 apart. For example, selecting tab 1 puts tabs 2 to
                // 6 at 2.825 down to 1.735.
                btn1off.transform.position = new Vector3(btn1off.transform.position.x, 3.245f, btn1off.transform.position.z);
                btn2on.transform.position = new Vector3(btn2on.transform.position.x, 2.825f, btn2on.transform.position.z);
                btn3on.transform.position = new Vector3(btn3on.transform.position.x, 2.555f, btn3on.transform.position.z);
                btn4on.transform.position = new Vector3(btn4on.transform.position.x, 2.275f, btn4on.transform.position.z);
                btn5on.transform.position = new Vector3(btn5on.transform.position.x, 2.0f, btn5on.transform.position.z);
                btn6on.transform.position = new Vector3(btn6on.transform.position.x, 1.735f, btn6on.transform.position.z);
                break;
            
            case 2:// 레이져
                NGUITools.SetActive(btn1on, true);
                NGUITools.SetActive(btn2on, false);
                NGUITools.SetActive(btn3on, true); NGUITools.SetActive(btn4on, true); NGUITools.SetActive(btn5on, true); NGUITools.SetActive(btn6on, true);
                NGUITools.SetActive(btn1off, false);
                NGUITools.SetActive(btn2off, true);
                NGUITools.SetActive(btn3off, false);
                NGUITools.SetActive(btn4off, false);
                NGUITools.SetActive(btn5off, false);
                NGUITools.SetActive(btn6off, false);
                btn2off.transform.position = new Vector3(btn2off.transform.position.x, 2.985f, btn2off.transform.position.z);
                btn3on.transform.position = new Vector3(btn3on.transform.position.x, 2.555f, btn3on.transform.position.z);
                btn4on.transform.position = new Vector3(btn4on.transform.position.x, 2.275f, btn4on.transform.position.z);
                btn5on.transform.position = new Vector3(btn5on.transform.position.x, 2.0f, btn5on.transform.position.z);
                btn6on.transform.position = new Vector3(btn6on.transform.position.x, 1.735f, btn6on.transform.position.z);
                break;

            case 3:// 자석
                NGUITools.SetActive(btn1on, true);
                NGUITools.SetActive(btn2on, true);
                NGUITools.SetActive(btn3on, false);
                NGUITools.SetActive(btn4on, true); NGUITools.SetActive(btn5on, true); NGUITools.SetActive(btn6on, true);
                NGUITools.SetActive(btn1off, false);
                NGUITools.SetActive(btn2off, false);
                NGUITools.SetActive(btn3off, true);
                NGUITools.SetActive(btn4off, false);
                NGUITools.SetActive(btn5off, false);
                NGUITools.SetActive(btn6off, false);
                btn2on.transform.position = new Vector3(btn2on.transform.position.x, 3.12f, btn2on.transform.position.z);
                btn3off.transform.position = new Vector3(btn3off.transform.position.x, 2.71f, btn3off.transform.position.z);
                btn4on.transform.position = new Vector3(btn4on.transform.position.x, 2.275f, btn4on.transform.position.z);
                btn5on.transform.position = new Vector3(btn5on.transform.position.x, 2.0f, btn5on.transform.position.z);
                btn6on.transform.position = new Vector3(btn6on.transform.position.x, 1.735f, btn6on.transform.position.z);
                break;

            case 4: // 투명화
                NGUITools.SetActive(btn1on, true);
                NGUITools.SetActive(btn2on, true);
                NGUITools.SetActive(btn3on, true);
                NGUITools.SetActive(btn4on, false);
                NGUITools.SetActive(btn5on, true); NGUITools.SetActive(btn6on, true);
                NGUITools.SetActive(btn1off, false);
                NGUITools.SetActive(btn2off, false);
                NGUITools.SetActive(btn3off, false);
                NGUITools.SetActive(btn4off, true);
                NGUITools.SetActive(btn5off, false);
                NGUITools.SetActive(btn6off, false);
                btn2on.transform.position = new Vector3(btn2on.transform.position.x, 3.12f, btn2on.transform.position.z);
                btn3on.transform.position = new Vector3(btn3on.transform.position.x, 2.845f, btn3on.transform.position.z);
                btn4off.transform.position = new Vector3(btn4off.transform.position.x, 2.435f, btn4off.transform.position.z);
                btn5on.transform.position = new Vector3(btn5on.transform.position.x, 2.0f, btn5on.transform.position.z);
                btn6on.transform.position = new Vector3(btn6on.transform.position.x, 1.735f, btn6on.transform.position.z);
                break;

            case 5: // 등불
                NGUITools.SetActive(btn1on, true);
                NGUITools.SetActive(btn2on, true);
                NGUITools.SetActive(btn3on, true);
                NGUITools.SetActive(btn4on, true);
                NGUITools.SetActive(btn5on, false);
                NGUITools.SetActive(btn6on, true);
                NGUITools.SetActive(btn1off, false);
                NGUITools.SetActive(btn2off, false);
                NGUITools.SetActive(btn3off, false);
                NGUITools.SetActive(btn4off, false);
                NGUITools.SetActive(btn5off, true);
                NGUITools.SetActive(btn6off, false);
                btn2on.transform.position = new Vector3(btn2on.transform.position.x, 3.12f, btn2on.transform.position.z);
                btn3on.transform.position = new Vector3(btn3on.transform.position.x, 2.845f, btn3on.transform.position.z);
                btn4on.transform.position = new Vector3(btn4on.transform.position.x, 2.57f, btn4on.transform.position.z);
                btn5off.transform.position = new Vector3(btn5off.transform.position.x, 2.165f, btn5off.transform.position.z);
                btn6on.transform.position = new Vector3(btn6on.transform.position.x, 1.735f, btn6on.transform.position.z);
                break;

            case 6: // 포션
                NGUITools.SetActive(btn1on, true);
                NGUITools.SetActive(btn2on, true);
                NGUITools.SetActive(btn3on, true);
                NGUITools.SetActive(btn4on, true);
                NGUITools.SetActive(btn5on, true);
                NGUITools.SetActive(btn6on, false);
                NGUITools.SetActive(btn1off, false);
                NGUITools.SetActive(btn2off, false);
                NGUITools.SetActive(btn3off, false);
                NGUITools.SetActive(btn4off, false);
                NGUITools.SetActive(btn5off, false);
                NGUITools.SetActive(btn6off, true);
                btn2on.transform.position = new Vector3(btn2on.transform.position.x, 3.12f, btn2on.transform.position.z);
                btn3on.transform.position = new Vector3(btn3on.transform.position.x, 2.845f, btn3on.transform.position.z);
                btn4on.transform.position = new Vector3(btn4on.transform.position.x, 2.57f, btn4on.transform.position.z);
                btn5on.transform.position = new Vector3(btn5on.transform.position.x, 2.295f, btn5on.transform.position.z);
                btn6off.transform.position = new Vector3(btn6off.transform.position.x, 1.9f, btn6off.transform.position.z);
                break;
            default: break;
        }

        // The camera x is fixed, and y is 2.43231 for tab 6 or 2.73231 for any other index.
        cameraObj.transform.position = new Vector3(3.783513f, cameraObj.transform.position.y, cameraObj.transform.position.z);
        if (idx == 6)
            cameraObj.transform.position = new Vector3(cameraObj.transform.position.x, 2.43231f, cameraObj.transform.position.z);
        else
            cameraObj.transform.position = new Vector3(cameraObj.transform.position.x, 2.73231f, cameraObj.transform.position.z);
        // Storing idx keeps Update from calling this again for the same target, and the flag tells
        // ControlItemShop that the selection changed.
        curItemBtn = idx;
        ControlItemShop.isChanged = true;
    }
    #endregion

    #region 별 정보 & StageResult
    /// <summary>
    /// Story result sequence. Awake starts it, so the part before the first wait runs inside Awake.
    /// On a clear (1) it stores bests, unlocks the next stage, stores stars, waits, spawns an
    /// unlock particle and lights the balls 0.7 s apart. On a failure (2) it stores bests and shows
    /// the failure message.
    /// </summary>
    public virtual IEnumerator showResult()
    {
        // The stage index taken at the start is used for the records and unlocks, while the star
        // code reads getCurStage() again.
        int cStg = gVariables.stControl.getCurStage();

        resultScore.text = string.Empty + gVariables.resultD.getScore();
        resultLuna.text = string.Empty + gVariables.resultD.getLunas();

        // Same threshold checks as the survival result. Each bound passed by saved total plus run
        // lunas reports its own achievement id.
        ControlLunaCount.lunaCount = gameData.totalLuna + gVariables.resultD.getLunas();
        if (ControlLunaCount.lunaCount > 1000)
            ControlGameCenter.reportAchievement("achievement_21");
        if (ControlLunaCount.lunaCount > 10000)
            ControlGameCenter.reportAchievement("achievement_22");
        if (ControlLunaCount.lunaCount > 100000)
            ControlGameCenter.reportAchievement("achievement_23");
        if (ControlLunaCount.lunaCount > 1000000)
            ControlGameCenter.reportAchievement("achievement_24");
        if (ControlLunaCount.lunaCount > 1000000000)
            ControlGameCenter.reportAchievement("achievement_25");

        if (gVariables.resultD.getCleared() == 1)
        {
            PinaNormal.SetActive(true);
            PinaFailed.SetActive(false);
            PurumiNormal.SetActive(true);
            PurumiFailed.SetActive(false);

            NGUITools.SetActive(resultMessageBG, false);
            NGUITools.SetActive(resultMessage, false);
            NGUITools.SetActive(grayBall, true);
            NGUITools.SetActive(yellowBall1, false);
            NGUITools.SetActive(yellowBall2, false);
            NGUITools.SetActive(yellowBall3, false);
            NGUITools.SetActive(yellowBall4, false);

            // Column 1 of a stage row keeps the best score, and column 2 the most lunas collected.
            // Each is raised only when this run is higher.
            if (hMaps.stages[cStg][1] < gVariables.resultD.getScore())
            {
                hMaps.stages[cStg][1] = gVariables.resultD.getScore();
            }

            if (hMaps.stages[cStg][2] < gVariables.resultD.getLunas())
            {
                hMaps.stages[cStg][2] = gVariables.resultD.getLunas();
            }

            #region 다음 스테이지 해금 정보 저장
            // Stages below 19 unlock the next one. setParticle is true only when that stage was
            // locked, so a replay doesn't spawn the particle again.
            if (cStg < 19)
            {
                if (gVariables.resultD.getCleared() == 1)
                {
                    if (hMaps.stages[cStg + 1][0] == 0)
                    {
                        hMaps.stages[cStg + 1][0] = 1;
                        openedChapter = cStg + 1;
                        setParticle = true;
                    }
                    else
                        setParticle = false;

                    // Stages 3, 7, 11 and 15 end a chapter. They show the next-chapter button and
                    // report the matching chapter achievement.
                    if (cStg == 3)
                    {
                        nextChapterBtn.SetActive(true);
                        ControlGameCenter.reportAchievement("achievement_08");
                    }
                    else if (cStg == 7)
                    {
                        nextChapterBtn.SetActive(true);
                        ControlGameCenter.reportAchievement("achievement_09");
                    }
                    else if (cStg == 11)
                    {
                        nextChapterBtn.SetActive(true);
                        ControlGameCenter.reportAchievement("achievement_10");
                    }
                    else if (cStg == 15)
                    {
                        nextChapterBtn.SetActive(true);
                        ControlGameCenter.reportAchievement("achievement_11");
                    }
                    else
                        nextChapterBtn.SetActive(false);

                    // After clearing an odd stage such as 1, 3 or 5, a rating prompt is requested.
                    if (cStg % 2 == 1)
                        EtceteraAndroid.askForReviewNow("Please rate 'Lumigon'!", "Help us to make Lumigon the most awesome game!", false);
                }
            }
            else if (cStg == 19)
            {
                nextChapterBtn.SetActive(false);
                if (gVariables.resultD.getCleared() == 1)
                    ControlGameCenter.reportAchievement("achievement_12");
            }
            #endregion
            #region 별 개수 처리
            // Stars come from the stage's three score_maps thresholds, with each comparison
            // strict. With thresholds 1000, 2000 and 3000, a score of 2500 gives 3 stars and
            // exactly 3000 also gives 3.
            if (gVariables.resultD.getScore() > hMaps.score_maps[gVariables.stControl.getCurStage()][2])
                tempResultStar = 4;
            else if (gVariables.resultD.getScore() > hMaps.score_maps[gVariables.stControl.getCurStage()][1])
                tempResultStar = 3;
            else if (gVariables.resultD.getScore() > hMaps.score_maps[gVariables.stControl.getCurStage()][0])
                tempResultStar = 2;
            else
                tempResultStar = 1;

            // Column 3 keeps the best star count, so a worse replay doesn't lower it.
            if (hMaps.stages[gVariables.stControl.getCurStage()][3] < tempResultStar)
                hMaps.stages[gVariables.stControl.getCurStage()][3] = tempResultStar;
            #endregion

            // Persists hMaps before the first wait, so the records are saved even if the scene
            // changes during the animation.
            gVariables.storeStageInfo();

            // The first wait. During it the first Update builds screen 3, which also turns the
            // next-chapter button off.
            yield return new WaitForSeconds(1);

            #region 새로운 해금관계에 대한 처리
            if (setParticle)
            {
                // The particle position depends on where the new stage falls in its chapter. For
                // example, clearing stage 3 unlocks 4, and 4 % 4 is 0, so the particle uses (1.35,
                // 0.35).
                int i = (cStg + 1) % 4;
                if (i == 0)
                    Instantiate(hitParticleGold, new Vector3(1.35f, 0.35f, -0.5f), Quaternion.identity);
                else if (i == 1)
                    Instantiate(hitParticleGold, new Vector3(0.5f, -0.4f, -0.5f), Quaternion.identity);
                else if (i == 2)
                    Instantiate(hitParticleGold, new Vector3(0.9f, -0.4f, -0.5f), Quaternion.identity);
                else if (i == 3)
                    Instantiate(hitParticleGold, new Vector3(1.3f, -0.4f, -0.5f), Quaternion.identity);
            }
            #endregion

            // The first ball is always lit on a clear. Each following ball waits 0.7 s and needs
            // the score to beat the next threshold, matching the star count above.
            NGUITools.SetActive(yellowBall1, true);
            if (gameData.optionSfx == 0)
                audio.PlayOneShot(acClear1);
            if (gVariables.resultD.getScore() > hMaps.score_maps[gVariables.stControl.getCurStage()][0])
            {
                yield return new WaitForSeconds(0.7f);
                NGUITools.SetActive(yellowBall2, true);
                if (gameData.optionSfx == 0)
                    audio.PlayOneShot(acClear2);
                if (gVariables.resultD.getScore() > hMaps.score_maps[gVariables.stControl.getCurStage()][1])
                {
                    yield return new WaitForSeconds(0.7f);
                    NGUITools.SetActive(yellowBall3, true);
                    if (gameData.optionSfx == 0)
                        audio.PlayOneShot(acClear3);
                    if (gVariables.resultD.getScore() > hMaps.score_maps[gVariables.stControl.getCurStage()][2])
                    {
                        yield return new WaitForSeconds(0.7f);
                        NGUITools.SetActive(yellowBall4, true);
                        if (gameData.optionSfx == 0)
                            audio.PlayOneShot(acClear4);
                    }
                }
            }

            // Sets the next-chapter button again after the animation, because screen 3's build in
            // the first Update turned it off.
            if (cStg == 3)
                nextChapterBtn.SetActive(true);
            else if (cStg == 7)
                nextChapterBtn.SetActive(true);
            else if (cStg == 11)
                nextChapterBtn.SetActive(true);
            else if (cStg == 15)
                nextChapterBtn.SetActive(true);
            else
                nextChapterBtn.SetActive(false);
        }
        else if (gVariables.resultD.getCleared() == 2)
        {
            PinaNormal.SetActive(false);
            PinaFailed.SetActive(true);
            PurumiNormal.SetActive(false);
            PurumiFailed.SetActive(true);

            if (hMaps.stages[cStg][1] < gVariables.resultD.getScore())
            {
                hMaps.stages[cStg][1] = gVariables.resultD.getScore();
            }

            if (hMaps.stages[cStg][2] < gVariables.resultD.getLunas())
            {
                hMaps.stages[cStg][2] = gVariables.resultD.getLunas();
            }

            gVariables.storeStageInfo();

            NGUITools.SetActive(resultMessageBG, true);
            NGUITools.SetActive(resultMessage, true);
            NGUITools.SetActive(grayBall, false);
            NGUITools.SetActive(yellowBall1, false);
            NGUITools.SetActive(yellowBall2, false);
            NGUITools.SetActive(yellowBall3, false);
            NGUITools.SetActive(yellowBall4, false);

            switch (gVariables.resultD.getDeathType())
            {
                case 1: deathMsg.text = "\"Awww nuts!\""; break;
                case 2: deathMsg.text = "\"Ahh! Don't eat me!\""; break;
                case 3: deathMsg.text = "\"Rawr...\""; break;
                case 4: deathMsg.text = "\"Grrr....rawr....\""; break;
                case 5: deathMsg.text = "\"Feed Purumi with Lunas!\nOr else he'll sleep!\""; break;
                default:
                    deathMsg.text = string.Empty;
                    break;
            }
            gVariables.resultD.setDeathType(0);
        }
    }

    /// <summary>
    /// Deactivates the stage result panel if it exists and is active, restores the normal poses and
    /// syncs both luna counters to the saved total. Every screen build except screen 3 with a clear
    /// calls it.
    /// </summary>
    public virtual void hideResult()
    {
        if (stageResultSet && stageResultSet.active)
            stageResultSet.SetActive(false);
        PinaNormal.SetActive(true);
        PinaFailed.SetActive(false);
        PurumiNormal.SetActive(true);
        PurumiFailed.SetActive(false);

        // Both counters are set to the saved total in one chained assignment, dropping any run
        // lunas added for an earlier result screen.
        ControlLunaCount.curLuna = ControlLunaCount.lunaCount = gameData.totalLuna;
    }
    #endregion

    // Added 130524
    #region SurvivalMode 관련 설정
    public virtual void isBestScore()
    {
        // Facebook Ranking에 결과가 출력되는 부분에 최고기록 달성시에 표시되는 분기
        SurvivalResult_HaveBeaten.SetActive(false);
        // Banner state for a user ranked first: only BestScore is shown, and the need-to-beat and
        // highest-score parts are hidden and emptied.
        SurvivalResult_BestScore.SetActive(true);
        SurvivalResult_NeedToBeat.SetActive(false);
        SurvivalResult_NeedToBeatCount.text = string.Empty;
        SurvivalResult_NeedToBeatCountObject.SetActive(false);
        SurvivalResult_HighestScore.SetActive(false);
        SurvivalResult_HighestScoreCount.text = string.Empty;
        SurvivalResult_HighestScoreCountObj.SetActive(false);
        // End
    }

    /// <summary>
    /// Banner state used in the other ranking cases: HighestScore is shown with the stored maximum,
    /// and the best-score and need-to-beat parts are hidden.
    /// </summary>
    public virtual void highestScore()
    {
        // Facebook Ranking에 결과가 출력되는 부분에 최고기록 달성시에 표시되는 분기
        SurvivalResult_HaveBeaten.SetActive(false);
        SurvivalResult_BestScore.SetActive(false);
        SurvivalResult_NeedToBeat.SetActive(false);
        SurvivalResult_NeedToBeatCountObject.SetActive(false);
        SurvivalResult_NeedToBeatCount.text = string.Empty;

        SurvivalResult_HighestScore.SetActive(true);
        SurvivalResult_HighestScoreCount.text = string.Empty + gVariables.infD.getMaxScore();
        SurvivalResult_HighestScoreCountObj.SetActive(true);
        // End
    }
    #endregion

    /// <summary>
    /// Captures the chapter button positions, waits one second, then spawns a particle just below
    /// and to the right of the chapter button whose first stage (4, 8, 12 or 16) was unlocked last
    /// in this instance. For any other openedChapter value, nothing is spawned.
    /// </summary>
    public virtual IEnumerator doParticleFromOpenedChapter()
    {
        Vector3 pos2 = stage2Btn.transform.position;
        Vector3 pos3 = stage3Btn.transform.position;
        Vector3 pos4 = stage4Btn.transform.position;
        Vector3 pos5 = stage5Btn.transform.position;

        yield return new WaitForSeconds(1);

        switch (openedChapter)
        {
            case 4:
                Instantiate(hitParticleGold, new Vector3(pos2.x + 0.1f, pos2.y - 0.2f, -0.5f), Quaternion.identity);
                break;
            case 8:
                Instantiate(hitParticleGold, new Vector3(pos3.x + 0.1f, pos3.y - 0.2f, -0.5f), Quaternion.identity);
                break;
            case 12:
                Instantiate(hitParticleGold, new Vector3(pos4.x + 0.1f, pos4.y - 0.2f, -0.5f), Quaternion.identity);
                break;
            case 16:
                Instantiate(hitParticleGold, new Vector3(pos5.x + 0.1f, pos5.y - 0.2f, -0.5f), Quaternion.identity);
                break;
        }
    }

    /// <summary>
    /// Watchdog for the survival-screen login. If after ten seconds a survival screen is still
    /// showing and loadingAnim is still active, it logs out and sets curShowing 6 against curMenu
    /// 4. The next Update then rebuilds the survival screen, which now has no session and shows the
    /// offline panel.
    /// </summary>
    public virtual IEnumerator checkFBLogin()
    {
        yield return new WaitForSeconds(10);

        if (curShowing == 4 || curShowing == 5)
        {
            if (loadingAnim.active == true)
            {
                FacebookAndroid.logout();
                loadingAnim.SetActive(false);
                curShowing = 6;
                curMenu = 4;
            }
        }
    }

    /// <summary>
    /// Lays out the luna shop's social area. Type 2 hides the scroll and shows lunaShopOut. Any
    /// other type shows the scroll, moves lunaShopOut to y 10 and re-stacks rows Luna1 to Luna6 by
    /// which PlayerPrefs keys exist.
    /// </summary>
    public virtual void checkSocialBtn(int type)
    {
        if (type == 2) // show
        {
            NGUITools.SetActive(LunaShopScroll, false);
            lunaShopOut.transform.position = new Vector3(lunaShopOut.transform.position.x, 0, lunaShopOut.transform.position.z);
        }
        else
        {
            NGUITools.SetActive(LunaShopScroll, true);
            lunaShopOut.transform.position = new Vector3(lunaShopOut.transform.position.x, 10, lunaShopOut.transform.position.z);

            // With FaceBookLike saved, Luna1 moves to y 10. With TwitterFollow also saved, Luna2
            // moves too, and the rows left shift up one step of 0.259375 for each row removed.
            if (PlayerPrefs.HasKey("FaceBookLike"))
            {
                Luna1.transform.position = new Vector3(Luna1.transform.position.x, 10, Luna1.transform.position.z);

                if (PlayerPrefs.HasKey("TwitterFollow"))
                {
                    Luna2.transform.position = new Vector3(Luna2.transform.position.x, 10, Luna2.transform.position.z);
                    Luna3.transform.position = new Vector3(Luna3.transform.position.x, 0.553125f, Luna3.transform.position.z);
                    Luna4.transform.position = new Vector3(Luna4.transform.position.x, 0.29375f, Luna4.transform.position.z);
                    Luna5.transform.position = new Vector3(Luna5.transform.position.x, 0.034375f, Luna5.transform.position.z);
                    Luna6.transform.position = new Vector3(Luna6.transform.position.x, -0.225f, Luna6.transform.position.z);
                }
                else
                {
                    Luna2.transform.position = new Vector3(Luna2.transform.position.x, 0.553125f, Luna2.transform.position.z);
                    Luna3.transform.position = new Vector3(Luna3.transform.position.x, 0.29375f, Luna3.transform.position.z);
                    Luna4.transform.position = new Vector3(Luna4.transform.position.x, 0.034375f, Luna4.transform.position.z);
                    Luna5.transform.position = new Vector3(Luna5.transform.position.x, -0.225f, Luna5.transform.position.z);
                    Luna6.transform.position = new Vector3(Luna6.transform.position.x, -0.484375f, Luna6.transform.position.z);
                }
            }
            else if (PlayerPrefs.HasKey("TwitterFollow"))
            {
                Luna2.transform.position = new Vector3(Luna2.transform.position.x, 10, Luna2.transform.position.z);
                Luna3.transform.position = new Vector3(Luna3.transform.position.x, 0.29375f, Luna3.transform.position.z);
                Luna4.transform.position = new Vector3(Luna4.transform.position.x, 0.034375f, Luna4.transform.position.z);
                Luna5.transform.position = new Vector3(Luna5.transform.position.x, -0.225f, Luna5.transform.position.z);
                Luna6.transform.position = new Vector3(Luna6.transform.position.x, -0.484375f, Luna6.transform.position.z);
            }
        }
    }
}
