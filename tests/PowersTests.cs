using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Powers, items, monsters, Purangi, Pina's special and the bosses in a story stage (scene 3).
public class PowersTests : Game
{
    const string story = "frames 60 click StoryModeBtn click Chapter1Btn click StagePlayBtn frames 330 tap Pause_music";

    // Story stage n as the stage play button leaves it after the opening: the title has read the saved data.
    static void Stage(int n)
    {
        Run(Commands("frames 60"));
        gVariables.stControl.setCurStage(n);
        gVariables.stControl.setBaseStage(n - n % 4);
        Engine.LoadNow(3);
        Until(() => !gVariables.gIsGameOver);
    }

    static respawnThings Spawner
    {
        get { return (respawnThings)Engine.Find("Spawner").GetComponent(typeof(respawnThings)); }
    }

    // A copy of a prefab the spawner places, d ahead of the pet in its lane (pivot: how far the spawner puts it
    // above the lane's foot).
    static GameObject Place(Transform prefab, float d, float pivot)
    {
        Vector3 set = Engine.Find("Purumi set").transform.position;
        int lane = (int)Math.Round((set.y - 0.075f) / 0.24f);
        Transform t = (Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(set.x + d, pivot + lane * 0.24f, set.z), Quaternion.identity);
        return t.gameObject;
    }

    // n orbs in a row `gap` apart, eaten before this returns.
    static void Chain(Transform orb, int n, float gap = 0.1f)
    {
        GameObject[] orbs = Enumerable.Range(0, n).Select(i => Place(orb, 0.3f + gap * i, 0.1f)).ToArray();
        Until(() => orbs.All(o => !o), 60);
    }

    [Fact]
    public void AFullGoldChainRaisesTheBubbleShieldWhichKnocksOutAMonster()
    {
        Run(Commands(story));
        Assert.True(Until(() => gPetStatus.gActiveShield));
        string shown = Host.Show();
        Assert.Contains("Gold combo: BUBBLE SHIELD!", shown);
        Assert.Contains("Gold combo count: x" + (gVariables.gMaxContinuousCoinNum - gameData.itemShield), shown);
        Assert.Contains("Bonus score: +50", shown);
        Assert.Equal(1, gVariables.gMaxGoldCombo);
        Assert.Equal("purumi_shield_fx", gVariables.gPurumiShieldAnim.clipName);

        GameObject mole = Place(Spawner.mole_lv1, 0.5f, -0.06f);
        Assert.True(Until(() => mole.tag != "Monsters", 30));
        Assert.Equal("Hitted Monster", mole.tag);
        Assert.False(gPetStatus.gActiveShield);
        Assert.Equal("purumi_shield_fx_expire", gVariables.gPurumiShieldAnim.clipName);
        Do(Commands("frames 30"));
        Assert.False(gVariables.gIsFailed);
        Assert.Empty(Engine.errors);
    }

    // The shop's shield level shortens the chain; the shield holds for its time, then plays its expiry.
    [Fact]
    public void WithShieldLevelTwoFiveGoldOrbsRaiseTheShieldForItsTime()
    {
        PlayerPrefs.SetString("Game Data", "2 0 0 0 0 3 3 0 0 0 1 1");
        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Chain(Spawner.gold_orb, 4);
        Assert.False(gPetStatus.gActiveShield);
        Assert.Contains("Gold combo count: x4", Host.Show());
        Place(Spawner.gold_orb, 0.3f, 0.1f);
        Assert.True(Until(() => gPetStatus.gActiveShield, 30));
        Assert.Contains("Gold combo count: x5", Host.Show());
        float raised = Engine.time;
        Assert.True(Until(() => !gPetStatus.gActiveShield));
        Assert.InRange(Engine.time - raised, gVariables.gShieldDuration - 0.1f, gVariables.gShieldDuration + 0.1f);
        Assert.Equal("purumi_shield_fx_expire", gVariables.gPurumiShieldAnim.clipName);
        Do(Commands("frames 20"));
        Assert.False(gVariables.gPurumiShieldAnim.Playing);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AFullRedChainFiresTheFlameThrowerAndAMonsterItMeetsExplodes()
    {
        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Chain(Spawner.red_orb, gVariables.gMaxContinuousCoinNum);
        Assert.True(gPetStatus.laserPhase);
        string shown = Host.Show();
        Assert.Contains("Red combo: FLAME THROWER!", shown);
        Assert.Contains("Red combo count: x" + gVariables.gMaxContinuousCoinNum, shown);
        Assert.Contains("active: flame thrower", shown);
        Assert.Equal(1, gVariables.gMaxRedCombo);

        int bonus = gVariables.gBonusPoints;
        GameObject mole = Place(Spawner.mole_lv1, 1f, -0.06f);
        float x = mole.transform.position.x;
        Do(Commands("frames 2"));
        Assert.False(mole);
        Assert.True(gVariables.gEnemyDeathAnim.Playing);
        Assert.InRange(gVariables.gEnemyDeathTransform.position.x, x - 0.1f, x);
        Assert.Equal(bonus + 30, gVariables.gBonusPoints);
        Assert.Contains("Bonus score: +30", Host.Show());
        Assert.True(Until(() => !gPetStatus.laserPhase, 30));
        // The flame's end leaves the pet immortal for half a second.
        Assert.True(PetScript.immortalPhase);
        Assert.True(Until(() => !PetScript.immortalPhase, 20));
        Assert.False(gVariables.gIsFailed);
        Assert.Empty(Engine.errors);
    }

    // The special item running now lasts `seconds`, its icon up (z -7) and blinking in its last 2 s, then put away.
    static void Lasts(float seconds, Func<bool> meanwhile)
    {
        Transform icon = Engine.Find("Item icon").transform;
        Assert.Equal(seconds, gVariables.gSPElapsed, 3);
        Assert.Equal(-7f, icon.position.z);
        float start = Engine.time;
        bool blinked = false, held = true;
        Until(() =>
        {
            blinked |= gVariables.gSPElapsed <= 2f && icon.renderer.material.color.a < 0.5f;
            held &= meanwhile();
            return gVariables.gSpecialPhase == 0;
        });
        Assert.InRange(Engine.time - start, seconds - 0.05f, seconds + 0.05f);
        Assert.True(blinked);
        Assert.True(held);
        Assert.Equal(7f, icon.position.z);
        Assert.Equal(1f, icon.renderer.material.color.a);
    }

    [Fact]
    public void TimedItemsLastTheirTimeWithTheirIconBlinkingAtTheEnd()
    {
        Stage(0);
        Assert.True(Until(() => gVariables.gSpecialPhase == 3));
        Assert.Contains("active: lightkeeper", Host.Show());
        int light = gVariables.gLightStatus;
        Lasts(gVariables.gLightKeepingDuration + gameData.itemLightKeeper - 1, () => gVariables.gSpecialPhase != 3 || gVariables.gLightStatus >= light);

        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        gameData.optionSfx = 1;
        Place(Spawner.slow, 0.3f, -0.552f);
        Assert.True(Until(() => gVariables.gSpecialPhase == 2, 30));
        Assert.DoesNotContain("acSlow", Host.Show());
        Assert.Equal("purumi_slow_fx", gVariables.slowfxAnim.clipName);
        Lasts(gVariables.gSlowDuration, () => true);

        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Place(Spawner.magnet, 0.3f, -0.01f);
        Assert.True(Until(() => gVariables.gSpecialPhase == 1, 30));
        Assert.True(gVariables.gPurumiAbsorbAnim.Playing);
        Assert.Contains("Purumi acMagnet (one shot)", Host.Show());
        Lasts(gVariables.gMagnetDuration + gameData.itemMagnet - 1, () => true);
        Assert.False(gVariables.gPurumiAbsorbAnim.Playing);

        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Place(Spawner.invisible, 0.3f, -0.535f);
        Assert.True(Until(() => gVariables.gSpecialPhase == 4, 30));
        Assert.Equal("Pina Invisible", gVariables.gPinaAnim.clipName);
        Lasts(gVariables.gInvisibleDuration + gameData.itemInvisible - 1, () => true);
        Assert.Empty(Engine.errors);
    }

    // The magnet's reach (two lanes up and down) draws in the orbs while the magnet lasts, but no monster; after it,
    // an orb a lane away goes by.
    [Fact]
    public void TheMagnetDrawsInTheOrbsInItsReachWhileItLasts()
    {
        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Place(Spawner.magnet, 0.3f, -0.01f);
        Assert.True(Until(() => gVariables.gSpecialPhase == 1, 30));
        int lunas = gVariables.gCurCoins;
        GameObject[] orbs = { Place(Spawner.gold_orb, 0.5f, 0.34f), Place(Spawner.red_orb, 0.7f, -0.38f) };
        GameObject mole = Place(Spawner.mole_lv1, 0.5f, 0.42f);
        GoesBy(mole);
        Assert.All(orbs, o => Assert.False(o));
        Assert.Equal(lunas + 2, gVariables.gCurCoins);

        Assert.True(Until(() => gVariables.gSpecialPhase == 0));
        GoesBy(Place(Spawner.gold_orb, 0.5f, 0.34f));
        Assert.Equal(lunas + 2, gVariables.gCurCoins);
        Assert.Empty(Engine.errors);
    }

    // A monster in the pet's lane passes it while the invisible clips play: from the item, and for 2 s after a
    // save-me; once the item is over and its clip done, a monster ends the run.
    [Fact]
    public void MonstersPassThePetWhileItIsInvisible()
    {
        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Place(Spawner.invisible, 0.3f, -0.535f);
        Assert.True(Until(() => gVariables.gSpecialPhase == 4, 30));
        GoesBy(Place(Spawner.wolf, 0.5f, -0.06f));
        Assert.True(Until(() => gVariables.gSpecialPhase == 0 && !gVariables.gPurumiAnim.clipName.EndsWith("_invisible")));
        Place(Spawner.wolf, 0.5f, -0.06f);
        Assert.True(Until(() => gVariables.gIsFailed, 30));
        Assert.Equal(3, gVariables.resultD.getDeathType());

        Assert.True(Until(() => SaveMe.isSaveMePhase && SaveMe.remainTime < 3f, 240));
        Assert.Contains("active: invisible 2.0 s", Do("tap", "SaveMe button"));
        GoesBy(Place(Spawner.wolf, 0.5f, -0.06f));
        Assert.Empty(Engine.errors);
    }

    // It goes by the pet, left as it was, and the run goes on.
    static void GoesBy(GameObject thing)
    {
        string tag = thing.tag;
        Assert.True(Until(() => !thing || thing.transform.position.x < gVariables.normalPurumiX - 0.3f, 60));
        Assert.True(thing);
        Assert.Equal(tag, thing.tag);
        Assert.False(gVariables.gIsGameOver);
    }

    [Fact]
    public void TakeAllDrawsInTheOrbsOnScreen()
    {
        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        GameObject[] orbs = { Place(Spawner.gold_orb, 1.5f, -0.38f), Place(Spawner.red_orb, 1.2f, 0.58f), Place(Spawner.gold_orb, 2f, 0.34f) };
        int lunas = gVariables.gCurCoins;
        Place(Spawner.takeall, 0.3f, -0.533f);
        Assert.True(Until(() => gPetStatus.TakeAllPhase, 30));
        Assert.Contains("active: take-all", Host.Show());
        Do(Commands("frames 2"));
        Assert.All(orbs, o => Assert.False(o));
        Assert.Equal(lunas + 3, gVariables.gCurCoins);
        Assert.Equal(3, Engine.objects.Count(o => o.name == "take-all burst(Clone)"));
        Assert.True(Until(() => !gPetStatus.TakeAllPhase, 10));
        Assert.Equal(5f, Engine.Find("Take-all box").transform.position.z);
        Assert.Empty(Engine.errors);
    }

    // The blue dash the first patterns place, then an orange one at a low light: intro, run ahead, return; a monster
    // met on the way is eaten.
    [Fact]
    public void ADashChainsItsPhasesSpeedsUpAndReturnsEatingTheMonstersItMeets()
    {
        Stage(0);
        Assert.True(Until(() => gVariables.gDashPhase == 1));
        Assert.True(gVariables.gIsBlueDash);
        Assert.Equal("Pina Dash", gVariables.gPinaAnim.clipName);
        Dash();

        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Place(Spawner.dash_orange, 0.3f, -0.46f);
        Assert.True(Until(() => gVariables.gDashPhase == 1, 30));
        Assert.False(gVariables.gIsBlueDash);
        Assert.Equal(1, gVariables.gCurPurumiLevel);
        Dash();
        Assert.Empty(Engine.errors);
    }

    static void Dash()
    {
        string phases = "1";
        float top = 0f;
        GameObject mole = null;
        Until(() =>
        {
            if (!phases.EndsWith(gVariables.gDashPhase.ToString())) phases += gVariables.gDashPhase;
            top = Math.Max(top, gVariables.gCurSpeed);
            if (gVariables.gDashPhase == 2 && mole == null) mole = Place(Spawner.mole_lv1, 0.5f, -0.06f);
            return gVariables.gDashPhase == 0;
        }, 300);
        Assert.Equal("1230", phases);
        Assert.True(top >= 2 * gVariables.gNormalSpeed);
        Assert.Equal(gVariables.gNormalSpeed, gVariables.gCurSpeed);
        Assert.Equal(gVariables.normalPurumiX, Engine.Find("Purumi set").transform.position.x, 2);
        Do(Commands("frames 5"));
        Assert.False(mole);
        Assert.False(gVariables.gIsFailed);
    }

    // A boss's weapon spends the shield and leaves the pet a moment's grace; without a shield it, or a digging
    // mole's file, brings the pet down.
    [Fact]
    public void EnemyWeaponsAndDiggingFilesHitAsThePetScriptSays()
    {
        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Transform tornado = ((ControlVulture)Engine.Find("Vulture").GetComponent(typeof(ControlVulture))).tornado;
        Chain(Spawner.gold_orb, gVariables.gMaxContinuousCoinNum);
        GameObject weapon = Place(tornado, 0.3f, 0.1f);
        Assert.True(Until(() => !weapon, 30));
        Assert.False(gPetStatus.gActiveShield);
        Assert.True(PetScript.immortalPhase);
        GameObject second = Place(tornado, 0.2f, 0.1f);
        Do(Commands("frames 5"));
        Assert.True(second);
        Assert.False(gVariables.gIsGameOver);

        Assert.True(Until(() => !PetScript.immortalPhase, 30));
        Place(Spawner.mole_lv2, 0.3f, -0.06f - 0.24f);
        Assert.True(Until(() => gVariables.gIsFailed, 30));

        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        weapon = Place(tornado, 0.3f, 0.1f);
        Assert.True(Until(() => gVariables.gIsFailed, 30));
        Assert.False(weapon);
        Assert.Equal(4, gVariables.resultD.getDeathType());
        Assert.Empty(Engine.errors);
    }

    // The blitz spends a saved Purangi; Purangi flies in front, eats the orbs and blows up the monsters on its way,
    // then play goes on at the stage's speed. With none left the button does nothing.
    [Fact]
    public void PurangiSpendsOneSavedChargeClearsTheWayAndIsRefusedWhenNoneIsLeft()
    {
        Stage(4);
        for (int left = 2; left >= 0; left--)
        {
            int lunas = gVariables.gCurCoins;
            Do(Commands("tap Purangi_button"));
            Assert.Equal(left, gameData.spPurangi);
            Assert.Equal(left.ToString(), PlayerPrefs.GetString("Game Data").Split(' ')[5]);
            Assert.True(Until(() => gVariables.purangiPhase == 2 && gVariables.gCurSpeed == 5f, 30));
            Transform purangi = Engine.Find("Purangi").transform;
            Assert.True(Until(() => purangi.position.x == -0.3f, 60));
            GameObject mole = Place(Spawner.mole_lv1, 1.2f, -0.06f), orb = Place(Spawner.gold_orb, 1.2f, 0.58f);
            gVariables.gEnemyDeathAnim.Stop();
            float last = 0f;
            Assert.True(Until(() => { if (orb) last = orb.transform.position.x; return !mole && !orb; }, 30));
            Assert.InRange(last, -0.6f, 0.2f);
            Assert.True(gVariables.gEnemyDeathAnim.Playing);
            Assert.InRange(gVariables.gEnemyDeathTransform.position.x, -0.6f, 0.2f);
            Assert.True(Until(() => gVariables.purangiPhase == 0, 300));
            Assert.True(gVariables.gCurCoins > lunas);
            Assert.Equal(gVariables.gNormalSpeed, gVariables.gCurSpeed);
            Assert.Contains("state running", Do(Commands("frames 60")));
            Assert.Equal(gVariables.minDistanceFromCenter, Engine.Find("Pina").transform.position.x, 3);
            Assert.False(gVariables.gIsFailed);
        }
        Do(Commands("tap Purangi_button frames 10"));
        Assert.Equal(0, gVariables.purangiPhase);
        Assert.Equal(0, gameData.spPurangi);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PinasSpecialPlaysOnceOnATapBurnsAMonsterAndRemovesItsButton()
    {
        Stage(0);
        Engine.Find("Spawner").SetActive(false);
        Assert.Contains("Pina's special ready", Host.Show());
        GameObject mole = Place(Spawner.mole_lv1, 1.5f, -0.06f);
        Assert.Contains("state Pina's special", Do("tap", "pina special"));
        Assert.True(((tk2dAnimatedSprite)Engine.Find("Pina laser").GetComponent(typeof(tk2dAnimatedSprite))).Playing);
        float at = gVariables.gCurPos;
        Do(Commands("frames 5"));
        Assert.Equal(at, gVariables.gCurPos);
        Assert.True(Until(() => !mole, 30));
        Assert.True(gVariables.gEnemyDeathAnim.Playing);
        Do(Commands("frames 10"));
        Assert.Equal("Pina Run", gVariables.gPinaAnim.clipName);
        Assert.Null(GameObject.FindWithTag("pina special"));
        string after = Do(Commands("frames 30"));
        Assert.DoesNotContain("Pina's special", after);
        Assert.Contains("state running", after);
        Assert.Empty(Engine.errors);
    }

    // Where SaveMe.doClearStage puts a run back: the section before the boss's, near its end. A boss lies some
    // two minutes into its stage.
    static void Checkpoint(int section, float distance)
    {
        respawnThings.nStageIdx = section;
        respawnThings.idx = 45;
        gVariables.gCurPos = distance;
    }

    // Stages 11, 15 and 19 end in a boss section: the warning, the boss music, the boss coming in; flames take 10 of
    // its health a hit until none is left, then the stage clears. (The pet keeps a shield up against the boss's shots.)
    [Fact]
    public void EachBossTakesFlameHitsUntilItsHealthIsGoneThenTheStageClears()
    {
        string[] name = { "", "vulture, health 110", "rhino, health 140", "bear, health 190" };
        Func<int>[] health = { null, () => ControlVulture.health, () => ControlRhino.health, () => ControlBear.health };
        foreach (int boss in new[] { 1, 2, 3 })
        {
            int stage = 7 + 4 * boss, section = new[] { 0, 23, 18, 20 }[boss];
            Stage(stage);
            Checkpoint(section, section * 10f);
            Assert.True(Until(() => Host.Show().Contains("Boss warning: WARNING!"), 60));
            Assert.True(Until(() => gVariables.bossPhase == boss, 600));
            string shown = Do(Commands("frames 30"));
            Assert.Contains("boss " + name[boss], shown);
            Assert.Contains("Stage boss (loop)", shown);
            for (int chains = 0; health[boss]() > 0 && chains < 40; chains++)
            {
                Chain(Spawner.gold_orb, gVariables.gMaxContinuousCoinNum, 0.01f);
                Chain(Spawner.red_orb, gVariables.gMaxContinuousCoinNum, 0.01f);
                Until(() => !gPetStatus.laserPhase, 30);
            }
            Assert.True(health[boss]() <= 0);
            Assert.True(ControlOverlay.lockOverlay);
            Assert.True(Until(() => gVariables.gPinaAnim.clipName == "Pina Clear", 60));
            Assert.False(gVariables.gIsFailed);
            Assert.True(Until(() => Application.loadedLevel == (stage == 19 ? 8 : 2), 60));
            Assert.Equal(1, gVariables.resultD.getCleared());
        }
        Assert.Empty(Engine.errors);
    }

    // Reaching the stage's end with the rhino still up loses the run (the white-out, a longer save-me); a save-me
    // there puts the run back at the checkpoint before the boss section and plays on.
    [Fact]
    public void ReachingTheEndWithTheBossAliveLosesTheRunAndASaveMeReturnsToTheCheckpoint()
    {
        Stage(15);
        Checkpoint(18, 180f);
        Assert.True(Until(() => gVariables.bossPhase == 2, 600));
        Assert.Contains("boss rhino, health 140", Host.Show());
        // Purangi is greyed out for the fight, its charges kept.
        Engine.Frame();
        Assert.Equal("purangi_inactive", ((tk2dAnimatedSprite)Engine.Find("Purangi button").GetComponent(typeof(tk2dAnimatedSprite))).clipName);
        // The fight lasts half a minute under the maces; the run goes on from just short of the end.
        gVariables.gCurPos = hMaps.stages[15][4] + 4.9f;
        Assert.True(Until(() => gVariables.gIsFailed, 10));
        Assert.Equal(140, ControlRhino.health);
        Assert.Equal(5f, SaveMe.remainTime);
        Assert.Equal(-9f, Engine.Find("White out").transform.position.z);
        Assert.Contains("state lost", Host.Show());

        Assert.True(Until(() => SaveMe.isSaveMePhase && SaveMe.remainTime < 3f, 240));
        Do("tap", "SaveMe button");
        Assert.Equal(2, gameData.spSaveme);
        Assert.Equal("2", PlayerPrefs.GetString("Game Data").Split(' ')[6]);
        Assert.Equal(18, respawnThings.nStageIdx);
        Assert.InRange(gVariables.gCurPos, 180f, 181f);
        Assert.Equal(0, gVariables.bossPhase);
        Assert.Equal(-1f, Engine.Find("Clear flash").transform.position.z);
        Assert.Contains("state running", Do(Commands("frames 10")));
        Assert.Equal(5f, Engine.Find("Clear flash").transform.position.z);
        Assert.True(Until(() => gVariables.bossPhase == 2, 600));
        Assert.Equal(140, ControlRhino.health);
        Assert.Empty(Engine.errors);
    }

    // A dash running when the boss section begins is cut to its return.
    [Fact]
    public void ADashCutOffByTheBossSectionReturnsWithoutErrors()
    {
        Stage(11);
        Checkpoint(23, 230f);
        Assert.True(Until(() => respawnThings.idx >= 90, 300));
        Place(Spawner.dash_blue, 0.3f, -0.46f);
        Assert.True(Until(() => gVariables.bossPhase == 1, 300));
        Assert.InRange(gVariables.gDashPhase, 1, 2);
        Engine.Frame();
        Assert.Equal(3, gVariables.gDashPhase);
        Assert.True(Until(() => gVariables.gDashPhase == 0, 60));
        Assert.Equal(gVariables.gNormalSpeed, gVariables.gCurSpeed);
        Assert.False(gVariables.gPurumiDashBulAnim.Playing);
        Assert.False(gVariables.gIsFailed);
        Assert.Empty(Engine.errors);
    }
}
