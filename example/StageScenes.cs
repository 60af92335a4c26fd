/*
 * Builds the stage scenes 3, 4 and 9 as object trees with their scripts wired, and reports a
 * stage's live state as text. Each Build method starts with Common, which makes the camera, the
 * prefabs, the HUD, the pause menu, the darkness, Pina and the pet, plus Purangi outside the
 * tutorial. Common collects the pieces several scripts share in a Parts, and the scene's own
 * spawner and panels are then wired from it. Later steps read Parts entries that earlier steps
 * set, so the order of these calls matters. SceneKit.FillAll always runs last, so blanks go only
 * to engine-type fields that no step wired. ShowLines reads static game state while a stage is
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using static SceneKit;

// Scenes 3 (story stage), 4 (survival stage) and 9 (tutorial) as saved scenes hold them.
// Lanes: the spawners place row i (0 at the bottom) at y = 0.24 i plus each prefab's own pivot offset; an orb sits at
// 0.24 i + 0.1, and the pet (y 0 to 1, bobbing 0.05 up) takes it from about y 0.24 i + 0.075. A monster's box sits at
// its pivot, a little under its lane, so it meets the pet in its own lane and the one below. Objects in play are on
// layer 2 (Ignore Raycast), so taps reach the buttons behind them.
public static class StageScenes
{
    /// <summary>
    /// Layer for play objects and prefabs; Button sets no layer, so buttons keep the layer a new
    /// object starts on, and the Pina special button is moved to layer 8 by hand.
    /// </summary>
    const int ignoreRaycast = 2;

    // Stage pieces that several scripts share.
    class Parts
    {
        /// <summary>
        /// Filled by Common, Hud, Pet and Purangi; purangiBtn and purangiStart stay null in the
        /// tutorial, where Common returns before Purangi.
        /// </summary>
        public GameObject pina, purumiSet, pet, pauseBtn, purangiBtn, purangiStart, overlay, distFace, wOut;
        public Transform distGreen;
        public GameObject distBlue;
        public Texture2D faceDefault;
        public GameObject hud;
        public tk2dTextMesh score, lunas, bonus, lunaBonus, cleared;
        public tk2dTextMesh comboCountGold, comboCountRed, comboGold, comboRed;
        public GameObject itemIcon, orbIcon, chomp, takeAll;
        /// <summary>
        /// Keyed by the name given to Fx without its " fx" suffix, plus "shield", "laser" and
        /// "absorb" set in Pet; a repeated name overwrites the earlier entry.
        /// </summary>
        public Dictionary<string, GameObject> fx = new Dictionary<string, GameObject>();
        /// <summary>
        /// Keyed by the names Prefabs uses; reading a name Prefabs never stored throws
        /// KeyNotFoundException, so a spawner field and its key must match.
        /// </summary>
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
    }

    // ---- scene 3: a story stage, the one stControl holds
    public static void BuildStory()
    {
        // With false, Common also builds Purangi and hands its button to PetScript.
        Parts p = Common(false);
        // With no parent, At places the spawner at world (2.2, 0, 0).
        respawnThings r = SceneKit.Add<respawnThings>(At("Spawner", null, 2.2f, 0f));
        r.gold_orb = p.prefabs["gold orb"]; r.red_orb = p.prefabs["red orb"];
        r.mole_lv1 = p.prefabs["mole"]; r.mole_lv2 = p.prefabs["mole lv2"]; r.bird = p.prefabs["bird"];
        r.aligator = p.prefabs["aligator"]; r.aligator_armor = p.prefabs["armoured aligator"]; r.wolf = p.prefabs["wolf"];
        r.turtle = p.prefabs["turtle"]; r.turtle_lv2 = p.prefabs["turtle lv2"];
        r.lightkeeper = p.prefabs["lightkeeper"]; r.slow = p.prefabs["slow"]; r.magnet = p.prefabs["magnet"];
        r.invisible = p.prefabs["invisible"]; r.takeall = p.prefabs["takeall"];
        r.dash_orange = p.prefabs["dash orange"]; r.dash_blue = p.prefabs["dash blue"]; r.pinkme = p.prefabs["pinkme"];

        // The banners respawnThings calls up.
        GameObject banner = At("Stage banner", null, 0f, 0.8f, -6f);
        StageNames names = SceneKit.Add<StageNames>(banner);
        // The chained assignment makes StageNames and respawnThings hold the same text mesh, so
        // either script's writes show in one place.
        names.StartMsg = r.StartMsg = Text("Stage name", banner, 0f, 0f, "");
        names.StartMsgSub = r.StartMsgSub = Text("Chapter name", banner, 0f, -0.15f, "");
        r.StartText = banner.transform;
        GameObject bossBanner = At("Boss banner", null, 0f, 0.8f, -6f);
        StageNames_Boss bossNames = SceneKit.Add<StageNames_Boss>(bossBanner);
        bossNames.BossMsg = r.BossMsg = Text("Boss warning", bossBanner, 0f, 0f, "");
        bossNames.BossMsgSub = r.BossMsgSub = Text("Boss warning sub", bossBanner, 0f, -0.15f, "");
        r.BossText = bossBanner.transform;

        // Bosses reads Camera.main, so it needs the MainCamera that Common made first.
        Bosses(p);
        // SaveMePanel reads p.purangiBtn and p.pauseBtn, which Common and Hud have set by now.
        SaveMePanel(p);
        // Must stay last: it fills only engine-type fields still null, so anything wired after it
        // would just replace a blank.
        SceneKit.FillAll();
    }

    // ---- scene 4: the survival stage
    public static void BuildSurvival()
    {
        Parts p = Common(false);
        // respawnThings_inf gets no mole lv2 or bird, unlike the story spawner.
        respawnThings_inf r = SceneKit.Add<respawnThings_inf>(At("Spawner", null, 2.2f, 0f));
        r.gold_orb = p.prefabs["gold orb"]; r.red_orb = p.prefabs["red orb"];
        r.mole_lv1 = p.prefabs["mole"]; r.aligator = p.prefabs["aligator"];
        r.aligator_armor = p.prefabs["armoured aligator"]; r.wolf = p.prefabs["wolf"];
        r.turtle = p.prefabs["turtle"]; r.turtle_lv2 = p.prefabs["turtle lv2"];
        r.lightkeeper = p.prefabs["lightkeeper"]; r.slow = p.prefabs["slow"]; r.magnet = p.prefabs["magnet"];
        r.invisible = p.prefabs["invisible"]; r.takeall = p.prefabs["takeall"];
        r.dash_orange = p.prefabs["dash orange"]; r.dash_blue = p.prefabs["dash blue"]; r.pinkme = p.prefabs["pinkme"];

        // The break between stages slides in from x 2.5 to -0.67; its holder sits so that show counts it off screen
        // while it is parked.
        GameObject holder = At("Survival HUD", null, -1f, 0f);
        // World position is the holder's x -1 plus 3.5, so the panel starts at x 2.5, y 0.5, where
        // the slide begins.
        GameObject panel = At("Survival break", holder, 3.5f, 0.5f);
        SurvivalBreak b = SceneKit.Add<SurvivalBreak>(panel);
        b.wOut = p.wOut.transform;
        // Child offsets add to the panel's world position: x 2.5 + 0.67 = 3.17, y 0.5 + 0.45 =
        // 0.95.
        b.CountTimer = Text("Break countdown", panel, 0.67f, 0.45f, "");
        b.TotalDist = Text("Best score", panel, 0.67f, 0.25f, "");
        GameObject remain = At("Remaining score", panel, 0.67f, 0.1f);
        // The text mesh goes on the remain object itself, so RemainDist and RemainDistCount are
        // parts of one object.
        b.RemainDist = Text(remain, "");
        b.RemainDistCount = remain;
        b.RemainDistText = Text("To beat", panel, 0.67f, -0.05f, "to beat your best").gameObject;
        // Hidden deactivates the object and returns it, so the field holds the inactive text
        // object.
        b.BestScoreText = Hidden(Text("New best", panel, 0.67f, 0.1f, "NEW BEST SCORE!").gameObject);
        b.YouHaveBeatenText = Hidden(Text("Beaten", panel, 0.67f, 0.1f, "YOU HAVE BEATEN").gameObject);
        b.inactiveSet = At("Personal best", panel, 0f, 0f);
        // z is the panel's 0 plus 5, so the friends set sits at z 5 and its rank sets one deeper,
        // at 6.
        b.activeSet = At("Friends", panel, 0f, -0.35f, 5f);
        // The sets stand 0.61 apart from the left; "Rank 3" is leftmost and goes to set1, "Rank 1"
        // rightmost to set3.
        b.set1 = RankSet(b.activeSet, "Rank 3", 0f, out b.set1_Profile, out b.set1_Name, out b.set1_Score, out b.set1_Rank);
        b.set2 = RankSet(b.activeSet, "Rank 2", 0.61f, out b.set2_Profile, out b.set2_Name, out b.set2_Score, out b.set2_Rank);
        b.set3 = RankSet(b.activeSet, "Rank 1", 1.22f, out b.set3_Profile, out b.set3_Name, out b.set3_Score, out b.set3_Rank);

        GameObject cover = At("Refresh cover", null, 0f, 0f, -8f);
        SceneKit.Add<SurvivalRefresh>(cover);

        SaveMePanel(p);
        SceneKit.FillAll();
    }

    // ---- scene 9: the tutorial
    public static void BuildTutorial()
    {
        // With true, Common skips Purangi and puts PetScript_tutorial on the pet instead of
        // PetScript.
        Parts p = Common(true);
        respawnThings_tutorial r = SceneKit.Add<respawnThings_tutorial>(At("Spawner", null, 2.2f, 0f));
        r.gold_orb = p.prefabs["gold orb"]; r.red_orb = p.prefabs["red orb"]; r.mole_lv1 = p.prefabs["mole"];
        r.magnet = p.prefabs["magnet"]; r.invisible = p.prefabs["invisible"]; r.takeall = p.prefabs["takeall"];
        r.pinkme = p.prefabs["pinkme"];
        // An inactive prefab with a 0.2 box on layer 2; its "TAP" text is added while it is
        // inactive.
        GameObject tap = Prefab("tap", null, ignoreRaycast, 0.2f, 0.2f, typeof(ScrollAndDestroy));
        Text(tap, "TAP");
        r.tap = tap.transform;

        // No parent, so these texts sit at world (0, 0.9).
        r.EndMsgSuccess = Text("Section passed", null, 0f, 0.9f, "");
        r.EndMsgFail = Text("Section failed", null, 0f, 0.9f, "");
        GameObject ui = At("Tutorial", null, 0f, 0f, -6f);
        // Hidden returns its argument, so the field stores the deactivated board.
        r.tut_bg = Hidden(At("Tutorial board", ui, 0f, 0.6f));
        r.tut_section = Hidden(Text("Tutorial section", ui, -0.2f, 0.95f, "SECTION").gameObject);
        // The number's text mesh is added before the object is hidden, so the script gets an
        // inactive object with its text already committed.
        r.tut_section_num = At("Tutorial section number", ui, 0.3f, 0.95f);
        r.tut_section_num1 = Text(r.tut_section_num, "");
        Hidden(r.tut_section_num);
        r.tut_skip_btn = Hidden(Button("Skip", "Skip", ui, 1.6f, -0.7f, 0.3f, 0.2f));
        Text(r.tut_skip_btn, "Skip");
        string[] goals = {
            "Tilt to move Purumi up and down.",
            "Eat 5 Lunas.",
            "Eat gold Lunas in a row for a bubble shield, then bump a monster.",
            "Eat red Lunas in a row for a flame thrower, then burn a monster.",
            "Keep eating: at the brightest light Purumi eats monsters.",
            "Take an item.",
            "Tap Pina for her special, and hit a monster with it." };
        // One slot per goal (7); each goal i is named "Tutorial goal i+1" and all sit at the same
        // spot, hidden until shown.
        r.tut_sec = new GameObject[goals.Length];
        for (int i = 0; i < goals.Length; i++)
            r.tut_sec[i] = Hidden(Text("Tutorial goal " + (i + 1), ui, 0f, 0.6f, goals[i]).gameObject);
        r.clearStageObj = At("Section flash", null, 0f, 0.5f, 5f).transform;
        // The z overload puts the start message at z 7.
        r.startMsg = Text("Start message", null, 0f, 0.6f, 7f, "Let's go!").transform;
        // Type 0 stands at Pina's x (minDistanceFromCenter), type 1 at x 0.55; see TapSet.
        r.tapsetA = TapSet("Tap hint A", p, 0);
        r.tapsetB = TapSet("Tap hint B", p, 1);
        SceneKit.FillAll();
    }

    // ---- what is common to the three

    static Parts Common(bool tutorial)
    {
        Parts p = new Parts();
        // First, so Camera.main exists for Bosses.
        MainCamera();

        // Before Hud's users and Pet: Pet reads prefabs and HUD parts (orb icon, bonus and combo
        // texts) from p.
        Prefabs(p);
        Hud(p);
        PauseMenu(p);

        GameObject stage = At("Stage", null, 0f, 0f);
        PlayGame play = SceneKit.Add<PlayGame>(stage);
        play.PauseBtn = p.pauseBtn;

        // The darkness: ControlOverlay drains the light and shades the stage by it.
        p.overlay = At("Darkness", null, 0f, 0.5f, -1.5f);
        SceneKit.Add<ControlOverlay>(p.overlay);
        // Made at z 9; Shade counts it only once something moves it to z below 0.
        p.wOut = At("White out", null, 0f, 0.5f, 9f);
        SceneKit.Add<WhiteOut>(p.wOut);

        // Must come before PinaLaser and Pet read p.fx["enemy death"].
        Fx(p, "enemy death", null, 0f, -2f);
        // Pina runs behind the pet; her special's button follows her up and down.
        p.pina = Body("Pina", "Pina", null, gVariables.minDistanceFromCenter, 0.5f, 0.2f, 0.2f);
        SceneKit.Add<tk2dAnimatedSprite>(p.pina);
        SceneKit.Add<CharacterScript>(p.pina);
        // A child at offset 0, so the button starts on Pina and moves with her.
        GameObject special = Button("Pina special", "pina special", p.pina, 0f, 0f, 0.25f, 0.25f);
        special.layer = 8;
        SceneKit.Add<PinaSpecial>(special);
        // No box of its own: its centre is 1.45 ahead of Pina and it is 2.4 wide, so the
        // FrameCollider's box spans from 0.25 to 2.65 ahead of her while the clip plays.
        GameObject pinaFx = Body("Pina laser", "Pinafx", p.pina, 1.45f, 0f, 2.4f, 0.3f, false);
        SceneKit.Add<tk2dAnimatedSprite>(pinaFx);
        SceneKit.Add<FrameCollider>(pinaFx);
        SceneKit.Add<PinaLaser>(pinaFx).enemyDeathTransform = p.fx["enemy death"].transform;

        Pet(p, tutorial);
        // The tutorial stops here: no Purangi, and the PetScript wiring below would find none.
        if (tutorial) return p;
        Purangi(p);
        // Pet put a PetScript on the pet in the non-tutorial branch; its Purangi fields are set
        // only now, after Purangi exists.
        PetScript ps = (PetScript)p.pet.GetComponent(typeof(PetScript));
        ps.PurangiBtn = p.purangiBtn.transform;
        ps.PurangiStart = p.purangiStart.transform;
        return p;
    }

    static void Pet(Parts p, bool tutorial)
    {
        // The set is the pet's root; shadow, breath and pet are placed relative to it.
        p.purumiSet = At("Purumi set", null, gVariables.normalPurumiX, 0.555f);
        SceneKit.Add<ControlPurumiSet>(p.purumiSet);
        // 0.1 under the set, at y 0.455.
        GameObject shadow = At("Shadow", p.purumiSet, 0f, -0.1f);
        shadow.transform.localScale = new Vector3(40f, 50f, 1f);
        SceneKit.Add<ControlPurumisShadow>(shadow);
        GameObject breathL = At("Breath left", p.purumiSet, 0.155f, 0f);
        GameObject breathR = At("Breath right", p.purumiSet, 0.01f, 0f);

        // The pet is a body (Rigidbody): what the boxes of its parts meet is told to it. Its invisible clips' frames
        // give it a box on a layer no monster meets.
        p.pet = Body("Purumi", "Purumi", p.purumiSet, 0f, 0f, 0.2f, 0.2f);
        SceneKit.Add<Rigidbody>(p.pet);
        tk2dAnimatedSprite sprite = SceneKit.Add<tk2dAnimatedSprite>(p.pet);
        sprite.clipName = PetScript.aPurumiStatus[1][4];
        // The test reads sprite.clipName each time, so it follows clip changes: a "Monsters"
        // object is refused only while the clip name ends in "_invisible"; everything else is met.
        p.pet.GetComponent<Collider>().meets = c => c.tag != "Monsters" || !sprite.clipName.EndsWith("_invisible");
        // The bubble shield's box (PetShield asks whether the shield is up) meets a monster before the pet does; the
        // flames reach past the bosses' stand at x 1. Both are bodies of their own.
        GameObject shield = Body("Shield fx", null, p.pet, 0f, 0f, 0.6f, 0.6f);
        SceneKit.Add<Rigidbody>(shield);
        SceneKit.Add<tk2dAnimatedSprite>(shield);
        SceneKit.Add<PetShield>(shield);
        p.fx["shield"] = shield;
        // Centred 1.1 ahead and 2 wide, so the box spans from 0.1 to 2.1 ahead of the pet,
        // starting at the pet's own edge.
        GameObject laser = Body("Flame thrower fx", "FX laser", p.pet, 1.1f, 0f, 2f, 0.3f, false);
        SceneKit.Add<Rigidbody>(laser);
        SceneKit.Add<tk2dAnimatedSprite>(laser);
        SceneKit.Add<FrameCollider>(laser);
        SceneKit.Add<PetLaser>(laser);
        p.fx["laser"] = laser;
        // The absorb effect's clip loops; its frames give a box two lanes up and down, on a layer that meets only the
        // orbs: the magnet's reach, a part of the pet.
        GameObject absorb = Body("absorb fx", null, p.pet, 0f, 0f, 0.6f, 1f, false);
        // Looping keeps anim.Playing true, so FrameCollider keeps the box while the effect runs.
        SceneKit.Add<tk2dAnimatedSprite>(absorb).loop = true;
        SceneKit.Add<FrameCollider>(absorb).meets = c => c.tag == "Gold Orbs" || c.tag == "Red Orbs";
        p.fx["absorb"] = absorb;
        // Each is parented to the pet at offset 0 and stored under its plain name for PetScript.
        foreach (string n in new[] { "invisible", "level up", "slow", "lightkeeper", "dash blue ol", "dash blue ul",
            "dash orange ol", "dash orange ul", "dash saveme ol" })
            Fx(p, n, p.pet, 0f, 0f);

        // 4 by 1.4 centred at (0, 0.5), so it covers x -2 to 2 and y -0.2 to 1.2.
        p.takeAll = Body("Take-all box", null, null, 0f, 0.5f, 4f, 1.4f, false);
        Vector3 ta = p.takeAll.transform.position;
        // Pushed back to z 5 after At placed it at z 0; with whilePlaying off, its box comes only
        // once the box is brought to z below 0.
        p.takeAll.transform.position = new Vector3(ta.x, ta.y, 5f);
        SceneKit.Add<FrameCollider>(p.takeAll).whilePlaying = false;
        SceneKit.Add<TakeAllOrb>(p.takeAll).takeAllFx = p.prefabs["take-all burst"];

        // The tutorial script gets no dash, slow or lightkeeper effects, progress bar, cloud or
        // white out; the return keeps PetScript off the pet.
        if (tutorial)
        {
            PetScript_tutorial s = SceneKit.Add<PetScript_tutorial>(p.pet);
            s.expPrefab = p.prefabs["orb burst"]; s.eatMonPrefab = p.prefabs["chomp burst"];
            s.purumiSet = p.purumiSet.transform; s.purumiBreathLeft = breathL; s.purumiBreathRight = breathR;
            s.takeAllCollider = p.takeAll.transform; s.orbImage = p.orbIcon.transform; s.curSpecialItem = p.itemIcon.transform;
            s.enemy_death_fx = p.fx["enemy death"]; s.shieldfx = p.fx["shield"]; s.absorbfx = p.fx["absorb"];
            s.laserfx = p.fx["laser"]; s.invisiblefx = p.fx["invisible"]; s.lvlupNdown = p.fx["level up"];
            s.ChompImg = p.chomp.transform;
            s.TextBonus = p.bonus; s.LunaBonus = p.lunaBonus; s.TextBonusObj = p.bonus.transform; s.LunaBonusObj = p.lunaBonus.transform;
            s.combo_count_red = p.comboCountRed; s.combo_count_red_obj = p.comboCountRed.transform;
            s.combo_count_gold = p.comboCountGold; s.combo_count_gold_obj = p.comboCountGold.transform;
            s.combo_text_red = p.comboRed; s.combo_text_red_obj = p.comboRed.transform;
            s.combo_text_gold = p.comboGold; s.combo_text_gold_obj = p.comboGold.transform;
            s.StageCleared = p.cleared;
            s.PauseBtn = p.pauseBtn.transform; s.BonusScore = p.bonus.transform; s.BonusLuna = p.lunaBonus.transform;
            s.TextScore = p.score.transform; s.TextOrb = p.lunas.transform;
            return;
        }
        PetScript ps = SceneKit.Add<PetScript>(p.pet);
        ps.expPrefab = p.prefabs["orb burst"]; ps.eatMonPrefab = p.prefabs["chomp burst"];
        ps.purumiSet = p.purumiSet.transform; ps.purumiBreathLeft = breathL; ps.purumiBreathRight = breathR;
        ps.takeAllCollider = p.takeAll.transform; ps.orbImage = p.orbIcon.transform; ps.curSpecialItem = p.itemIcon.transform;
        ps.dash_fx_blue_ol = p.fx["dash blue ol"]; ps.dash_fx_blue_ul = p.fx["dash blue ul"];
        ps.dash_fx_orange_ol = p.fx["dash orange ol"]; ps.dash_fx_orange_ul = p.fx["dash orange ul"];
        ps.dash_fx_saveme_ol = p.fx["dash saveme ol"];
        ps.enemy_death_fx = p.fx["enemy death"]; ps.shieldfx = p.fx["shield"]; ps.absorbfx = p.fx["absorb"];
        ps.laserfx = p.fx["laser"]; ps.invisiblefx = p.fx["invisible"]; ps.lvlupNdown = p.fx["level up"];
        ps.slowfx = p.fx["slow"]; ps.lightkeeperfx = p.fx["lightkeeper"];
        ps.ChompImg = p.chomp.transform;
        ps.dist_face = p.distFace; ps.dist_bg_green = p.distGreen; ps.dist_bg_blue = p.distBlue;
        ps.pinaFace_default = p.faceDefault;
        ps.TextBonus = p.bonus; ps.LunaBonus = p.lunaBonus; ps.TextBonusObj = p.bonus.transform; ps.LunaBonusObj = p.lunaBonus.transform;
        ps.combo_count_red = p.comboCountRed; ps.combo_count_red_obj = p.comboCountRed.transform;
        ps.combo_count_gold = p.comboCountGold; ps.combo_count_gold_obj = p.comboCountGold.transform;
        ps.combo_text_red = p.comboRed; ps.combo_text_red_obj = p.comboRed.transform;
        ps.combo_text_gold = p.comboGold; ps.combo_text_gold_obj = p.comboGold.transform;
        ps.StageCleared = p.cleared;
        ps.PauseBtn = p.pauseBtn.transform; ps.BonusScore = p.bonus.transform; ps.BonusLuna = p.lunaBonus.transform;
        ps.TextScore = p.score.transform; ps.TextOrb = p.lunas.transform;
        // The cloud object is made here, not in Hud, and only outside the tutorial.
        ps.cloudObj = At("Cloud", null, 0f, 0.9f);
        ps.wOut = p.wOut.transform;
    }

    // The blitz: its button (ControlPurangi), Purangi flying in from the left, and the effects of the sequence.
    static void Purangi(Parts p)
    {
        // A child of the HUD (z -5), in the bottom-left corner, mirroring the pause button at x
        // 1.8.
        GameObject btn = Button("Purangi button", "Purangi_button", p.hud, -1.8f, -1.05f, 0.3f, 0.3f);
        SceneKit.Add<tk2dAnimatedSprite>(btn);
        ControlPurangi control = SceneKit.Add<ControlPurangi>(btn);
        p.purangiBtn = btn;
        control.pina = p.pina.transform;
        control.purumi = p.purumiSet.transform;
        control.overlayTransform = p.overlay.transform;
        control.dist_face = p.distFace;
        control.pinaFace_default = p.faceDefault;
        // Starts off screen at x -4, y 0.5, with a 0.5 by 1.4 box.
        GameObject flyer = Body("Purangi", null, null, -4f, 0.5f, 0.5f, 1.4f);
        SceneKit.Add<tk2dAnimatedSprite>(flyer);
        // global:: is needed because, inside this class, Purangi names this method, not the script
        // type.
        SceneKit.Add<global::Purangi>(flyer);
        control.purangiTransform = flyer.transform;
        control.purangiObj = flyer;
        control.flame = At("Purangi flame", flyer, 0.3f, 0f);
        control.blackBackground = At("Flash", null, 0f, 0.5f, 3f);
        control.fogObj = Fx(p, "purangi fog", null, 0f, 0.5f);
        control.zipLineObj = Fx(p, "purangi zip line", null, 0f, 0.5f);
        control.trailObj = Fx(p, "purangi trail", flyer, -0.3f, 0f);
        // Kept in p as well, so Common can hand it to PetScript.
        control.purangiStart = p.purangiStart = Fx(p, "purangi start", null, 0f, 0.5f);
        control.purangiEnd = Fx(p, "purangi end", null, 0f, 0.5f);
        control.lightningSprite = p.prefabs["lightning"];
    }

    // What the player reads: score, lunas, the bonus and combo texts, the item icon, the progress bar.
    static void Hud(Parts p)
    {
        // Children without their own z take the HUD's -5.
        p.hud = At("HUD", null, 0f, 0f, -5f);
        p.score = Text("Score", p.hud, -1.5f, 1.1f, "0");
        p.lunas = Text("Lunas", p.hud, 1.5f, 1.1f, "0");
        // Placed just left of the luna count at x 1.5.
        p.orbIcon = At("Luna icon", p.hud, 0.93f, 1.1f);
        p.orbIcon.transform.localScale = new Vector3(30f, 30f, 1f);
        SceneKit.Add<ControlOrbImage>(p.orbIcon);
        p.bonus = Text("Bonus score", p.hud, -1.5f, 0.95f, "");
        p.lunaBonus = Text("Bonus lunas", p.hud, 1.5f, 0.95f, "");
        p.comboCountGold = Text("Gold combo count", p.hud, -0.4f, 0.95f, "");
        p.comboCountRed = Text("Red combo count", p.hud, 0.4f, 0.95f, "");
        p.comboGold = Text("Gold combo", p.hud, -0.4f, 0.85f, "");
        p.comboRed = Text("Red combo", p.hud, 0.4f, 0.85f, "");
        p.cleared = Text("Stage cleared", p.hud, 0f, 0.6f, "");
        // Its z adds to the HUD's: -5 + 7 = 2, behind the stage until moved.
        p.itemIcon = At("Item icon", p.hud, 0f, 1.1f, 7f);
        p.chomp = At("Chomp", p.hud, -0.5f, 0.6f);
        p.distGreen = At("Progress bar", p.hud, -0.93f, 1.18f).transform;
        p.distBlue = At("Purangi bar", p.hud, 0f, 1.18f);
        p.distFace = At("Progress face", p.hud, -0.9f, 1.18f);
        // Made directly rather than left to FillBlanks, so PetScript and ControlPurangi share this
        // one texture.
        p.faceDefault = new Texture2D(8, 8, TextureFormat.RGB24, false);
        p.faceDefault.name = "Pina's face";
        // Bottom-right corner, in front with the HUD at z -5.
        p.pauseBtn = Button("Pause button", "Pause_button", p.hud, 1.8f, -1.05f, 0.3f, 0.3f);
    }

    // Hidden at z 10 until "Pause_button"; "3, 2, 1" counts after "Pause_resume".
    static void PauseMenu(Parts p)
    {
        // At z 10 the menu and its children sit behind everything; the menu script brings it
        // forward.
        GameObject menu = At("Pause menu", null, 0f, 0f, 10f);
        ControlPauseMenu m = SceneKit.Add<ControlPauseMenu>(menu);
        Text("Paused", menu, 0f, 1f, "PAUSED");
        m.btn_resume = Button("Resume", "Pause_resume", menu, -0.7f, 0.5f, 0.5f, 0.5f);
        Text(m.btn_resume, "Resume");
        m.btn_fixtilt = Button("Fix tilt", "Pause_fixtilt", menu, 0.79f, 0.79f, 0.9f, 0.14f);
        // Labels sit on their buttons' positions but are not the buttons' children.
        m.btn_fixtilt_text = Text("Fix tilt label", menu, 0.79f, 0.79f, "Fix tilt").transform;
        m.btn_newgame = Button("New game", "Pause_newgame", menu, 0.79f, 0.63f, 0.9f, 0.14f);
        m.btn_newgame_text = Text("New game label", menu, 0.79f, 0.63f, "New game").transform;
        m.btn_mainmenu = Button("Main menu", "Pause_mainmenu", menu, 0.79f, 0.17f, 0.9f, 0.14f);
        m.btn_mainmenu_text = Text("Main menu label", menu, 0.79f, 0.17f, "Main menu").transform;
        m.btn_music = Button("Music", "Pause_music", menu, 0.41f, 0.4f, 0.44f, 0.14f);
        m.btn_music_text = Text("Music label", menu, 0.54f, 0.4f, "Music").transform;
        m.btn_music_chkbox = At("Music box", menu, 0.28f, 0.4f).transform;
        // A child of the check box at offset 0, so it shows over the box.
        m.btn_music_chk = Text("Music check", m.btn_music_chkbox.gameObject, 0f, 0f, "x").gameObject;
        m.btn_sfx = Button("Sound", "Pause_sfx", menu, 1.16f, 0.4f, 0.44f, 0.14f);
        m.btn_sfx_text = Text("Sound label", menu, 1.02f, 0.4f, "Sound").transform;
        m.btn_sfx_chkbox = At("Sound box", menu, 1.29f, 0.4f).transform;
        m.btn_sfx_chk = Text("Sound check", m.btn_sfx_chkbox.gameObject, 0f, 0f, "x").gameObject;
        // The z overload puts it at z -6 in front; it starts hidden.
        m.startMsg = Hidden(Text("Get ready", null, 0f, 0.75f, -6f, "Get ready!").gameObject);
        GameObject sec = At("Resume countdown", null, 0f, 0.6f, -6f);
        // The count text is added first, then the holder is hidden.
        m.startSecCount = Text(sec, "");
        m.startSec = Hidden(sec);
    }

    // The save-me panel (z 10 until a loss), "RETRY ?" with back and retry, and the game-over text.
    static void SaveMePanel(Parts p)
    {
        // Parked at z 10 like the pause menu.
        GameObject panel = At("Save me", null, 0f, 0f, 10f);
        SaveMe s = SceneKit.Add<SaveMe>(panel);
        s.saveMeButton = Button("Save me button", "SaveMe button", panel, 0f, 0.2f, 0.5f, 0.4f).transform;
        Text(s.saveMeButton.gameObject, "SAVE ME");
        s.saveMeCntBtn = At("Save me count", panel, 0f, 0.55f).transform;
        s.saveMeCount = Text(s.saveMeCntBtn.gameObject, "");
        s.PurangiBtn = p.purangiBtn;
        s.PauseBtn = p.pauseBtn;
        s.gameover = Text("Game over", null, 0f, 0.95f, -6f, "");
        // At y 7 the buttons sit far above the view until moved down; z -6 keeps them in front.
        GameObject retryORback = At("Retry or back", null, 0f, 7f, -6f);
        s.retryORback = retryORback.transform;
        // Back and retry sit at x -1.2 and 1.2 on the holder's line.
        s.backBtn = Button("Back", "gameover_back", retryORback, -1.2f, 0f, 0.5f, 0.3f).transform;
        Text(s.backBtn.gameObject, "Back");
        s.retryBtn = Button("Retry", "gameover_retry", retryORback, 1.2f, 0f, 0.5f, 0.3f).transform;
        Text(s.retryBtn.gameObject, "Retry");
        s.DeathMsg = At("Death message", null, 0f, -0.5f, 5f).transform;
        s.clearStageObj = At("Clear flash", null, 0f, 0.5f, 5f).transform;
    }

    // The three bosses wait off screen at x 2.5; each comes in when bossPhase is its own.
    static void Bosses(Parts p)
    {
        // Needs the MainCamera from Common; only the bear gets it.
        Transform cam = Camera.main.transform;
        GameObject vulture = Boss("Vulture");
        ControlVulture v = SceneKit.Add<ControlVulture>(vulture);
        v.tornado = Weapon("tornado");
        v.explosion = Fx(p, "vulture explosion", vulture, 0f, 0f);
        GameObject rhino = Boss("Rhino");
        ControlRhino r = SceneKit.Add<ControlRhino>(rhino);
        r.mace = Weapon("mace");
        r.explosion = Fx(p, "rhino explosion", rhino, 0f, 0f);
        GameObject bear = Boss("Bear");
        ControlBear b = SceneKit.Add<ControlBear>(bear);
        b.electricorb = Weapon("electric orb");
        b.shockwave = Weapon("shockwave");
        b.mainCamera = cam;
        b.explosion = Fx(p, "bear explosion", bear, 0f, 0f);
    }

    static GameObject Boss(string name)
    {
        // Each boss starts at (2.5, 0.6) with a 0.5 box and a sprite.
        GameObject go = Body(name, null, null, 2.5f, 0.6f, 0.5f, 0.5f);
        SceneKit.Add<tk2dAnimatedSprite>(go);
        return go;
    }

    static Transform Weapon(string name)
    {
        // An inactive prefab tagged "Enemy weapon" with a 0.15 box, on layer 2.
        return Prefab(name, "Enemy weapon", ignoreRaycast, 0.15f, 0.15f, typeof(ScrollAndDestroy)).transform;
    }

    // What the spawners and effects copy: orbs, monsters, items (their box above the pivot, where an orb of their lane sits), bursts.
    static void Prefabs(Parts p)
    {
        // The red orb moves with SpinAndScroll, the gold one with ScrollAndDestroy; both carry a
        // 0.12 box.
        p.prefabs["gold orb"] = Prefab("gold orb", "Gold Orbs", ignoreRaycast, 0.12f, 0.12f, typeof(ScrollAndDestroy)).transform;
        p.prefabs["red orb"] = Prefab("red orb", "Red Orbs", ignoreRaycast, 0.12f, 0.12f, typeof(SpinAndScroll)).transform;
        p.prefabs["mole"] = Monster("mole", typeof(ScrollingMonster));
        p.prefabs["mole lv2"] = Monster("mole lv2", typeof(ScrollingMonster));
        // The digging mole throws its file a lane up.
        Body("digging file", "Digging File", p.prefabs["mole lv2"].gameObject, 0f, 0.24f, 0.12f, 0.12f);
        p.prefabs["bird"] = Monster("bird", typeof(FastScrollingMonster));
        p.prefabs["aligator"] = Monster("aligator", typeof(ScrollingMonster));
        p.prefabs["armoured aligator"] = Monster("armoured aligator", typeof(ScrollingMonster));
        p.prefabs["wolf"] = Monster("wolf", typeof(FastScrollingMonster));
        p.prefabs["turtle"] = Monster("turtle", typeof(ControlTurtle));
        p.prefabs["turtle lv2"] = Monster("turtle lv2", typeof(ControlTurtle));
        p.prefabs["lightkeeper"] = Item("lightkeeper", "EX lightkeeper", 0.65f);
        p.prefabs["slow"] = Item("slow", "EX slow", 0.652f);
        p.prefabs["magnet"] = Item("magnet", "EX magnet", 0.11f);
        p.prefabs["takeall"] = Item("takeall", "EX takeall", 0.633f);
        p.prefabs["invisible"] = Item("invisible", "EX invisible", 0.635f);
        p.prefabs["dash orange"] = Item("dash orange", "EX dash orange", 0.56f);
        p.prefabs["dash blue"] = Item("dash blue", "EX dash blue", 0.56f);
        // No size, so no box: pinkme, the bursts and the lightning keep scale 1 and meet nothing.
        p.prefabs["pinkme"] = Prefab("pinkme", null, ignoreRaycast, 0f, 0f, typeof(tk2dAnimatedSprite), typeof(ScrollAndDestroy)).transform;
        p.prefabs["orb burst"] = Prefab("orb burst", null, ignoreRaycast, 0f, 0f, typeof(ScrollAndDestroy)).transform;
        p.prefabs["chomp burst"] = Prefab("chomp burst", null, ignoreRaycast, 0f, 0f, typeof(ScrollAndDestroy)).transform;
        p.prefabs["take-all burst"] = Prefab("take-all burst", null, ignoreRaycast, 0f, 0f, typeof(ScrollAndDestroy)).transform;
        p.prefabs["lightning"] = Prefab("lightning", null, ignoreRaycast, 0f, 0f, typeof(tk2dAnimatedSprite), typeof(ScrollAndDestroy)).transform;
    }

    static Transform Monster(string name, Type mover)
    {
        // Monsters have a 0.2 box tagged "Monsters", which the pet's test at its collider checks.
        return Prefab(name, "Monsters", ignoreRaycast, 0.2f, 0.2f, typeof(tk2dAnimatedSprite), mover).transform;
    }

    // An item's pivot lies under its picture; its box is `up` above it, in the lane it is placed in.
    static Transform Item(string name, string tag, float up)
    {
        // Size 0, so the prefab itself keeps scale 1 and has no box; the tagged child carries it.
        GameObject go = Prefab(name, null, ignoreRaycast, 0f, 0f, typeof(ScrollAndDestroy));
        Body(name + " box", tag, go, 0f, up, 0.15f, 0.15f);
        return go.transform;
    }

    // An inactive object kept for Instantiate; with a box of w by h when w > 0.
    static GameObject Prefab(string name, string tag, int layer, float w, float h, params Type[] scripts)
    {
        // Made at the origin, so children placed with At get offsets from (0, 0, 0).
        GameObject go = SceneKit.Make(name, tag);
        go.layer = layer;
        if (w > 0f)
        {
            // The scale is the box size; children placed with Body or Size divide it back out.
            go.transform.localScale = new Vector3(w, h, 1f);
            go.AddComponent(typeof(Collider));
        }
        foreach (Type t in scripts) go.AddComponent(t);
        // Deactivated after all scripts are added, so the stored object is complete but not in
        // play.
        go.SetActive(false);
        return go;
    }

    // An object of play with a box of w by h in the world (layer 2), or without one for a FrameCollider to give it.
    static GameObject Body(string name, string tag, GameObject parent, float x, float y, float w, float h, bool box = true)
    {
        // At gives the world position; the tag, layer and size are set after.
        GameObject go = At(name, parent, x, y);
        if (tag != null) go.tag = tag;
        go.layer = ignoreRaycast;
        Size(go, w, h);
        // Pass false when a FrameCollider will add and remove the box.
        if (box) go.AddComponent(typeof(Collider));
        return go;
    }

    static GameObject Button(string name, string tag, GameObject parent, float x, float y, float w, float h)
    {
        // Unlike Body it sets no layer, leaving the button on the one a new object starts on,
        // apart from layer 2.
        GameObject go = At(name, parent, x, y);
        go.tag = tag;
        Size(go, w, h);
        go.AddComponent(typeof(Collider));
        return go;
    }

    // Scales go so that its box is w by h in the world, whatever its parents' scale.
    static void Size(GameObject go, float w, float h)
    {
        // Only the parent's scale counts: on the mole lv2 prefab (scale 0.2), a 0.12 box gets
        // local scale 0.12 / 0.2 = 0.6; the shield on the pet (0.2) gets 0.6 / 0.2 = 3.
        Vector3 s = go.transform.parent != null ? go.transform.parent.lossyScale : new Vector3(1f, 1f, 1f);
        go.transform.localScale = new Vector3(w / s.x, h / s.y, 1f);
    }

    static GameObject Fx(Parts p, string name, GameObject parent, float x, float y)
    {
        // The object's name gets " fx", but the dictionary key does not.
        GameObject go = At(name + " fx", parent, x, y);
        SceneKit.Add<tk2dAnimatedSprite>(go);
        p.fx[name] = go;
        return go;
    }

    static GameObject TapSet(string name, Parts p, int type)
    {
        // y 0.9 and z -6 put the hint above the stage and in front.
        GameObject go = At(name, null, type == 0 ? gVariables.minDistanceFromCenter : 0.55f, 0.9f, -6f);
        Text(go, "TAP");
        ControlTapSet t = SceneKit.Add<ControlTapSet>(go);
        t.pina = p.pina.transform;
        t.type = type;
        // Returned hidden; ControlTapSet shows it.
        return Hidden(go);
    }

    static GameObject RankSet(GameObject parent, string name, float x, out Transform profile, out tk2dTextMesh who, out tk2dTextMesh score, out tk2dTextMesh rank)
    {
        // z 1 deeper than the parent; the picture, name, score and rank are stacked around the
        // set's centre.
        GameObject set = At(name, parent, x, 0f, 1f);
        profile = At(name + " picture", set, 0f, 0.1f).transform;
        who = Text(name + " name", set, 0f, -0.05f, "");
        score = Text(name + " score", set, 0f, -0.15f, "");
        rank = Text(name + " rank", set, 0f, 0.2f, "");
        return set;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }


    static tk2dTextMesh Text(string name, GameObject parent, float x, float y, string text)
    {
        return Text(At(name, parent, x, y), text);
    }

    static tk2dTextMesh Text(string name, GameObject parent, float x, float y, float z, string text)
    {
        return Text(At(name, parent, x, y, z), text);
    }

    static tk2dTextMesh Text(GameObject go, string text)
    {
        // Commit after setting text, so the mesh holds the text when the scene is saved.
        tk2dTextMesh t = SceneKit.Add<tk2dTextMesh>(go);
        t.text = text;
        t.Commit();
        return t;
    }

    // ---- what show adds while a stage scene is loaded

    public static IEnumerable<string> ShowLines()
    {
        List<string> s = new List<string>();
        stageControl st = gVariables.stControl;
        // With no stage control the list is empty, so nothing is added outside a stage.
        if (st == null) return s;
        int scene = Application.loadedLevel;
        float length;
        if (scene == 9)
        {
            int k = respawnThings_tutorial.nStageIdx;
            // Even steps are sections (k 4 gives section 2); odd steps read between sections, or
            // done from 15 up.
            s.Add("tutorial: " + (k % 2 == 0 ? "section " + k / 2 : k >= 15 ? "done" : "between sections") + " (step " + k + ")"
                + ", goals: lunas " + respawnThings_tutorial.sec_cleared_2 + ", shield " + respawnThings_tutorial.sec_cleared_3
                + ", flames " + respawnThings_tutorial.sec_cleared_4 + ", eaten " + respawnThings_tutorial.sec_cleared_5
                + ", items " + respawnThings_tutorial.sec_cleared_6 + ", special " + respawnThings_tutorial.sec_cleared_7
                + (CharacterScript.TutFailed ? ", a failure seen" : ""));
            // The tutorial's length is taken from hMaps by currentStage, like a story stage.
            length = hMaps.stages[gVariables.currentStage][4];
        }
        else if (st.getIsSurvival())
        {
            length = hSurvivalMap.stages_inf[gVariables.currentStage];
            // slideinPhase picks from the word table: 1 sliding in, 2 counting down, 3 sliding
            // out; 0 adds nothing.
            s.Add("survival stage " + gVariables.currentStage + " (part " + gVariables.currentPart + ", section " + respawnThings_inf.nStageIdx
                + "), speed " + F(gVariables.gCurSpeed) + ", total distance " + F(gVariables.gTotalDist_inf)
                + (SurvivalBreak.slideinPhase > 0 ? ", break " + new[] { "", "sliding in", "counting down", "sliding out" }[SurvivalBreak.slideinPhase] : ""));
        }
        else
        {
            // Story length comes from hMaps by the stage control's current stage, not
            // gVariables.currentStage.
            length = hMaps.stages[st.getCurStage()][4];
            s.Add("stage " + StageNames.aNames[st.getCurStage()][1] + " (" + st.getCurStage() + ", chapter base " + st.getBaseStage()
                + ", section " + respawnThings.nStageIdx + " of " + hMaps.stage_maps[st.getCurStage()].Length + "), speed " + F(gVariables.gCurSpeed));
        }
        // The fraction is clamped to 0..1 before scaling: gCurPos 30 of length 120 gives 25%; past
        // the end it stays 100%.
        s.Add("distance " + F(gVariables.gCurPos) + " of " + length + " (" + (int)(Math.Min(1f, Math.Max(0f, gVariables.gCurPos / length)) * 100) + "%)"
            + ", score " + ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints)
            + " (bonus " + gVariables.gBonusPoints + "), lunas " + gVariables.gCurCoins);
        s.Add("light " + gVariables.gLightStatus + " of " + gVariables.gLightMax + ", level " + gVariables.gCurPurumiLevel
            + (gVariables.isNearDeath ? ", near death" : "") + (ControlOverlay.lockOverlay ? ", overlay locked" : "")
            + (gVariables.gContinuousCoinNum > 0 ? ", combo " + gVariables.gContinuousCoinType + " x" + gVariables.gContinuousCoinNum : "")
            + Shade("Darkness", ", darkness ", false) + Shade("White out", ", white out ", true) + Shade("Refresh cover", ", refresh cover ", false));

        List<string> on = new List<string>();
        string[] special = { "", "magnet", "slow", "lightkeeper", "invisible" };
        // Only phases 1 to 4 have names; 0 and anything out of range add nothing.
        if (gVariables.gSpecialPhase > 0 && gVariables.gSpecialPhase < special.Length)
            on.Add(special[gVariables.gSpecialPhase] + " " + F(gVariables.gSPElapsed) + " s" + (gVariables.gSPElapsed <= 2f ? " (blinking)" : ""));
        // Shows what is left: duration minus time used.
        if (gPetStatus.gActiveShield) on.Add("bubble shield " + F(gVariables.gShieldDuration - gVariables.shieldTime) + " s");
        if (gPetStatus.laserPhase) on.Add("flame thrower");
        if (gPetStatus.TakeAllPhase) on.Add("take-all");
        if (gVariables.gDashPhase > 0) on.Add((gVariables.gIsBlueDash ? "blue" : "orange") + " dash phase " + gVariables.gDashPhase);
        if (PetScript.immortalPhase || PetScript_tutorial.immortalPhase) on.Add("immortal");
        if (gVariables.purangiPhase > 0) on.Add("purangi phase " + gVariables.purangiPhase);
        // The Unity object test also fails for a destroyed animation, so Playing is read only on a
        // live one.
        if (gVariables.gEnemyDeathAnim && gVariables.gEnemyDeathAnim.Playing) on.Add("enemy death fx");
        if (on.Count > 0) s.Add("active: " + string.Join(", ", on));
        s.Add("purangi left " + gameData.spPurangi + ", save-me potions " + gameData.spSaveme
            + Special());

        if (gVariables.bossPhase > 0)
        {
            // Index 0 pads both tables so bossPhase 1 to 3 maps straight to vulture, rhino and
            // bear.
            string[] boss = { "", "vulture", "rhino", "bear" };
            int[] health = { 0, ControlVulture.health, ControlRhino.health, ControlBear.health };
            s.Add("boss " + boss[gVariables.bossPhase] + ", health " + health[gVariables.bossPhase]);
        }

        // The first true test wins: Pina's special over pause, pause over save-me (never in the
        // tutorial), then lost, cleared, stopped and running.
        string state = gVariables.gPinaAnim && gVariables.gPinaAnim.clipName == "Pina Special" && gVariables.gPinaAnim.Playing ? "Pina's special"
            : gVariables.gIsPauseMode ? (ControlPauseMenu.isStartPhase ? "resuming" : "paused")
            : SaveMe.isSaveMePhase && scene != 9 ? "save me, " + F(SaveMe.remainTime) + " s left"
            : gVariables.gIsFailed ? "lost"
            : gVariables.gPinaAnim && gVariables.gPinaAnim.clipName == CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][5] ? "cleared"
            : gVariables.gIsGameOver ? "stopped" : "running";
        // The death type shows only when it is non-zero and the stage is lost.
        int death = gVariables.resultD != null ? gVariables.resultD.getDeathType() : 0;
        s.Add("state " + state + (death != 0 && gVariables.gIsFailed ? ", death type " + death : ""));
        if (gVariables.gPinaAnim && gVariables.gPurumiAnim)
        {
            Vector3 pina = gVariables.gPinaAnim.transform.position, pet = gVariables.gPurumiAnim.transform.position;
            s.Add("Pina " + Clip(gVariables.gPinaAnim) + " at x " + F2(pina.x) + " y " + F2(pina.y)
                + ", Purumi " + Clip(gVariables.gPurumiAnim) + " at x " + F2(pet.x) + " y " + F2(pet.y));
        }
        return s;
    }

    // Pina's special button: gone once used; PinaSpecial parks it at z 7 while the game is over.
    static string Special()
    {
        // Found by the tag Button gave it; no object means the special is gone.
        GameObject b = GameObject.FindWithTag("pina special");
        if (b == null) return "";
        return b.transform.position.z != 7f ? ", Pina's special ready" : ", Pina's special hidden";
    }

    // The alpha of a sheet over the stage, when it shows (in front, z below 0, where frontOnly).
    static string Shade(string name, string label, bool frontOnly)
    {
        GameObject go = Engine.Find(name);
        // With frontOnly, a sheet at z 0 or deeper counts as not showing, whatever its alpha.
        if (go == null || frontOnly && go.transform.position.z >= 0f) return "";
        float a = go.renderer.material.color.a;
        // A zero alpha adds nothing to the line.
        return a > 0f ? label + F2(a) : "";
    }

    static string Clip(tk2dAnimatedSprite a)
    {
        if (!a) return "-";
        // Paused is tested before Playing, so a paused clip never reads as stopped.
        return (a.clipName ?? "") + (a.Paused ? " (paused)" : a.Playing ? "" : " (stopped)");
    }

    static string F2(float v)
    {
        // Invariant culture keeps a dot as the decimal mark on any device.
        return v.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static string F(float v)
    {
        return v.ToString("0.0", CultureInfo.InvariantCulture);
    }
}

// Stands in for the collider a sprite collection gives a sprite on some frames only: the flame thrower, Pina's
// special and the magnet's reach meet things while their clip plays; the take-all box (whilePlaying off) while it is
// brought to the front (z below 0), as a box deep in the scene would not reach the orbs. `meets`: what its layer meets.
public class FrameCollider : MonoBehaviour
{
    /// <summary>
    /// When true, the object must also carry a tk2dAnimatedSprite, as anim is read; the take-all
    /// box has none and sets it false.
    /// </summary>
    public bool whilePlaying = true;
    /// <summary>
    /// Copied onto each new box when it is added; changing it later reaches only the next box.
    /// </summary>
    public Func<Collider, bool> meets;
    tk2dAnimatedSprite anim;

    public void Awake()
    {
        // Fetched once; a sprite added after Awake is not seen.
        anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
    }

    public void Update()
    {
        // The take-all box reads only z, so its missing sprite is never touched.
        bool on = whilePlaying ? anim.Playing : transform.position.z < 0f;
        Component box = GetComponent(typeof(Collider));
        // A box is added or removed only when the state changes, so one is never doubled.
        if (on && box == null) ((Collider)gameObject.AddComponent(typeof(Collider))).meets = meets;
        else if (!on && box != null) Destroy(box);
    }
}
