using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the battle tests look at: the enemy on the field, its popups, the monsters, time.</summary>
static class Field
{
    /// <summary>The living enemy (a dead one fades for 2 s), or null.</summary>
    public static EnemyBehavior Foe()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Select(o => o.GetComponent<EnemyBehavior>()).FirstOrDefault(e => !e.isDisappearing);
    }

    public static string Sprite(EnemyBehavior e) { return e.GetComponent<SpriteRenderer>().sprite.name; }

    /// <summary>The texts of the popups of one prefab over an enemy (its canvas is child 0).</summary>
    public static List<Text> Popups(EnemyBehavior e, string prefab)
    {
        Transform canvas = e.transform.GetChild(0);
        var texts = new List<Text>();
        for (int i = 0; i < canvas.childCount; i++)
        {
            if (canvas.GetChild(i).name == prefab + "(Clone)") texts.Add(canvas.GetChild(i).GetComponent<Text>());
        }
        return texts;
    }

    /// <summary>Runs frames for the seconds given, collecting every new plain damage popup (not crits) as a number.</summary>
    public static List<double> Hits(float seconds)
    {
        var seen = new HashSet<Text>();
        var hits = new List<double>();
        for (int f = 0; f < seconds / Host.FrameTime; f++)
        {
            Host.Frame();
            foreach (GameObject o in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                foreach (Text t in Popups(o.GetComponent<EnemyBehavior>(), "damageTextObj").Where(seen.Add))
                {
                    hits.Add(double.Parse(t.text));
                }
            }
        }
        return hits;
    }

    /// <summary>The summoned monsters still on the field (not fading out).</summary>
    public static List<MonsterStatus> Monsters()
    {
        return GameObject.FindGameObjectsWithTag("Monster").Select(o => o.GetComponent<MonsterStatus>()).Where(m => !m.isDisappearing).ToList();
    }

    /// <summary>Runs frames until the condition holds, failing after max seconds.</summary>
    public static void Until(Func<bool> condition, float max, string what)
    {
        for (float t = 0; !condition(); t += Host.FrameTime)
        {
            Assert.True(t < max, "not within " + max + " s: " + what);
            Host.Frame();
        }
    }

    public static void AssertColor(float r, float g, float b, Color c)
    {
        Assert.Equal(r, c.r, 2);
        Assert.Equal(g, c.g, 2);
        Assert.Equal(b, c.b, 2);
    }
}

public class BattleTests : SceneTest
{
    static string Stage() { return TextOf("stageWaveText"); }

    // The wave's enemy, gold for a kill, the next wave, the boss and its gem, the next stage,
    // saved and resumed; every fifth stage's wave 10 is the final-boss sequence.
    [Fact]
    public void WavesPayGoldThenTheBossRaisesTheStageSavedAndResumed()
    {
        PlayerPrefs.SetInt("GRIMOIRE", 100001); // every monster hits for about a million
        Load("Main");
        EnemyBehavior first = Field.Foe();
        Assert.Equal("1 - 1", Stage());
        Assert.Equal("Enemy" + DB.DecideEnemyID(1, 1).charaID, Field.Sprite(first));

        Host.Down("SummonCircle");
        Field.Until(() => Stage() == "1 - 2", 10, "the first kill");
        string gold = PlayerPrefs.GetString("Gold");
        Assert.True(double.Parse(gold) > 0);
        Assert.Equal(gold, TextOf("goldText"));
        Assert.Equal("+" + gold, Field.Popups(first, "goldTextObj").Single().text);
        Assert.Equal(2, PlayerPrefs.GetInt("WAVE"));
        Assert.Equal("Enemy" + DB.DecideEnemyID(1, 2).charaID, Field.Sprite(Field.Foe()));

        Field.Until(() => Stage() == "1 - 10", 20, "the boss wave");
        Assert.Equal("Enemy121", Field.Sprite(Field.Foe()));
        Assert.Equal(Game.FormatNumberDouble(DB.DecideEnemyID(1, 10).charaHP), TextOf("bossHPText"));
        Field.Until(() => Stage() == "2 - 1", 10, "the boss's death");
        Wait(0.5f);
        Assert.Equal("1", TextOf("gemText"));
        Assert.Null(GameObject.Find("bossHPPanel"));
        Assert.Equal(new[] { 1, 2, 2, 1 }, new[] { "Gem", "STAGE", "HIGHESTSTAGE", "WAVE" }.Select(PlayerPrefs.GetInt));
        Host.Up("SummonCircle");
        gold = TextOf("goldText");

        Load("Main");
        Assert.Equal("2 - 1", Stage());
        Assert.Equal(gold, TextOf("goldText"));
        Assert.Equal("1", TextOf("gemText"));

        PlayerPrefs.SetInt("STAGE", 5);
        PlayerPrefs.SetInt("WAVE", 9);
        Load("Main");
        Host.Down("SummonCircle");
        Field.Until(() => GameObject.Find("FinalBoss(Clone)") != null, 10, "the final boss");
        Assert.Equal("5 - 10", Stage());
        Assert.Null(Field.Foe());
        Field.Until(() => Field.Foe() != null, 8, "the boss it summons");
        Assert.Equal("Enemy125", Field.Sprite(Field.Foe()));
        Field.Until(() => Stage() == "6 - 1", 10, "the stage after the final boss");
        AssertNoException();
    }

    // Boss 123's followers leave with it, 147 attacks through its shadow without a lunge, 151
    // arrives with every status flag set, so a goblin attacks instead of blinding it. (Their arrival
    // is CharaDBTests'.)
    [Fact]
    public void SpecialBossesFollowersLeaveWithThemShadowAttacksAndImmunityHolds()
    {
        PlayerPrefs.SetInt("GRIMOIRE", 100001);
        PlayerPrefs.SetInt("SummonerLV", 1000); // 50050 HP outlasts the bosses' hits
        foreach (int stage in new[] { 3, 27, 28 })
        {
            PlayerPrefs.SetInt("STAGE", stage);
            PlayerPrefs.SetInt("WAVE", 10); // leveling at wave 9, with the boss button
            Load("Main");
            Tap("BossEnterButton");
            EnemyBehavior boss = Field.Foe();
            Assert.Equal("Enemy" + DB.DecideEnemyID(stage, 10).charaID, Field.Sprite(boss));
            Assert.Equal(stage == 3 ? 3 : 0, GameObject.FindGameObjectsWithTag("Followers").Length);
            ClearOutput();
            if (stage == 27)
            {
                Vector3 start = boss.transform.position;
                Wait(5.1f);
                Assert.True(Find<Animator>("Shadow(Clone)").GetBool("SummonTrig"));
                Assert.Equal(start.x, boss.transform.position.x);
                Assert.True(Game.summonerCurrentHP < 50050);
                continue;
            }
            Host.Down("SummonCircle");
            Field.Until(() => Stage() == stage + 1 + " - 1", 10, "the boss's death");
            Assert.Empty(GameObject.FindGameObjectsWithTag("Followers"));
            Assert.Equal(stage != 28, Output.Contains("sound: Rock_Fall1"));
        }
        AssertNoException();
    }

    // At 0 HP the game over panel offers retry (a reload; the fourth shows an interstitial)
    // and quit to Title. (The knight's DEF is SummonTests'.)
    [Fact]
    public void GameOverRetriesWithAnAdEveryFourthAndQuitsToTitle()
    {
        PlayerPrefs.SetInt("STAGE", 12); // one hit of about 111 beats the summoner's 100 HP
        Load("Main");
        for (int retry = 1; retry <= 5; retry++)
        {
            ClearOutput();
            Wait(5.1f);
            Assert.Equal("0", TextOf("summonerHPText"));
            Wait(3f);
            if (retry == 5)
            {
                Tap("GameOverQuitButton");
                break;
            }
            Tap("GameOverRetryButton");
            Wait(1.1f);
            Assert.Equal("100", TextOf("summonerHPText"));
            Assert.Null(GameObject.Find("gameoverPanel"));
            Assert.Equal(retry == 4, Output.Contains("ad: interstitial shown"));
        }
        Wait(1.1f);
        Assert.NotNull(GameObject.Find("GameStart"));
        AssertNoException();
    }

    // Gold is saved and read back in one number format, whatever the device's is.
    [Fact]
    public void GoldKeepsItsAmountWhenTheDeviceNumberFormatChanges()
    {
        PlayerPrefs.SetString("Gold", "1.5E+16"); // saved where 1.5 is written with a point
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone(); // as de-DE writes numbers
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Load("Main");
            Assert.Equal(1.5e16, Game.newGold);
        }
        finally
        {
            CultureInfo.CurrentCulture = device;
        }
    }

    // Dying at a final boss offers continue for gold or by video; a retry resumes at wave 9
    // in leveling mode with the boss button.
    [Fact]
    public void FinalBossDeathContinuesForGoldOrVideoAndRetryResumesAtTheBossButton()
    {
        PlayerPrefs.SetInt("STAGE", 5);
        PlayerPrefs.SetInt("WAVE", 10);
        PlayerPrefs.SetString("Gold", "10000");
        Load("Main");
        Assert.Equal("5 - 9", Stage());
        Tap("BossEnterButton"); // the final boss summons 125, whose hits of about 100 kill
        Field.Until(() => GameObject.Find("ContinueButtonGold") != null, 30, "the continue panel");
        Tap("ContinueButtonGold");
        Assert.Equal("3995", PlayerPrefs.GetString("Gold")); // stage 5 costs 6005
        Assert.Equal("100", TextOf("summonerHPText"));
        Wait(0.7f);
        Assert.Null(GameObject.Find("gameoverPanel"));
        Field.Until(() => GameObject.Find("ContinueButtonVideo") != null, 30, "the second death");
        ClearOutput();
        Tap("ContinueButtonVideo");
        Assert.Contains("ad: reward video shown", Output);
        Assert.Equal("100", TextOf("summonerHPText"));
        Field.Until(() => GameObject.Find("GameOverRetryButton") != null, 30, "the third death");
        Tap("GameOverRetryButton");
        Wait(2.1f);
        Assert.Equal("5 - 9", Stage());
        Tap("BossEnterButton");
        Assert.Equal("5 - 10", Stage());
        AssertNoException();
    }

    // After 70 s of day the sky, stars and clouds take the night colours, 70 s later the
    // day's; clouds drift left and new ones come.
    [Fact]
    public void NightAndDayTakeTurnsEvery70SecondsAndCloudsDrift()
    {
        Load("Main");
        var sky = Find<SpriteRenderer>("stageSkyObj");
        Transform cloud = GameObject.Find("initialCloudNear").transform;
        float x = cloud.position.x;
        Wait(20f);
        Assert.True(cloud.position.x < x);
        Field.AssertColor(1f, 1f, 1f, sky.color);
        Wait(61f);
        Field.AssertColor(0.655f, 0.378f, 1f, sky.color);
        Assert.Equal(1f, Find<SpriteRenderer>("stageStarObj").color.a, 2);
        Assert.Null(GameObject.Find("initialCloudNear")); // gone after its 40 s
        GameObject[] clouds = GameObject.FindGameObjectsWithTag("Cloud");
        Assert.Contains(clouds, c => c.name.StartsWith("cloudNear"));
        Assert.All(clouds, c => Field.AssertColor(0.491f, 0.562f, 1f, c.GetComponent<SpriteRenderer>().color));
        Wait(70f); // day from 140 s, its colours by 150 s
        Field.AssertColor(1f, 1f, 1f, sky.color);
        Assert.Equal(0f, Find<SpriteRenderer>("stageStarObj").color.a, 2);
        AssertNoException();
    }

    // The debug panel's gold, gem, stage, reset and ad buttons.
    [Fact]
    public void DebugPanelSetsGoldGemAndStageResetsAndShowsAds()
    {
        PlayerPrefs.SetInt("GRIMOIRE", 100001);
        Load("Main");
        Tap("DebugButton");
        Assert.Equal("Ongoing", TextOf("debugOngoingState"));
        Tap("DebugGold100000");
        Assert.Equal("100.00 K", TextOf("goldText"));
        Tap("DebugGold0");
        Assert.Equal("0", PlayerPrefs.GetString("Gold"));
        Tap("DebugGem10");
        Assert.Equal("10", TextOf("gemText"));
        Tap("DebugStage1");
        Host.Down("SummonCircle");
        Field.Until(() => Stage() != "1 - 1", 10, "a kill");
        Assert.Equal("2 - 2", Stage());
        Assert.Equal("Enemy" + DB.DecideEnemyID(2, 2).charaID, Field.Sprite(Field.Foe()));
        Host.Up("SummonCircle");

        ClearOutput();
        Tap("InterPlayButton");
        Assert.Contains("ad: interstitial shown", Output);
        Tap("InterStateButton");
        Assert.Equal("OK", TextOf("interDebugText"));
        Tap("DebugInterButtonHide");
        Assert.Null(GameObject.Find("InterPlayButton"));
        Tap("DebugInterButtonHide");
        Assert.NotNull(GameObject.Find("InterStateButton"));

        Tap("DebugReset");
        Assert.Equal(0, PlayerPrefs.GetInt("Gem"));
        Tap("DebugButton");
        Assert.Null(GameObject.Find("DebugReset"));
        Load("Main");
        Assert.Equal("1 - 1", Stage());
        Assert.Equal("0", TextOf("gemText"));
        AssertNoException();
    }

    // Pause and time stop hold the battle, day and night come at once, the merchant comes.
    [Fact]
    public void DebugPanelPausesStopsTimeTurnsDayAndNightAndCallsTheMerchant()
    {
        Load("Main");
        Tap("DebugButton");
        Tap("DebugPause");
        Assert.Equal("Pausing", TextOf("debugOngoingState"));
        Wait(6f);
        Assert.Equal("100", TextOf("summonerHPText")); // the enemy waits
        Tap("DebugPause");
        Assert.Equal("Ongoing", TextOf("debugOngoingState"));
        Tap("DebugTimeStop");
        Wait(6f);
        Assert.Equal("100", TextOf("summonerHPText"));
        Tap("DebugTimeStop");
        Wait(6f);
        Assert.Equal("99", TextOf("summonerHPText"));

        var sky = Find<SpriteRenderer>("stageSkyObj");
        Tap("DebugDay");
        Wait(11.1f);
        Field.AssertColor(0.655f, 0.378f, 1f, sky.color);
        Tap("DebugNight");
        Wait(11.1f);
        Field.AssertColor(1f, 1f, 1f, sky.color);

        Tap("DebugMerchant");
        Field.Until(() => GameObject.Find("PresentButtonPushed") != null, 7f, "the merchant");
        AssertNoException();
    }

    // DebugAutoSummonOFF starts 300 s of auto summon, which summons
    // alone, shows the seconds left, survives a restart and, cut to 1 s by the same button, ends:
    // the flag is cleared, so a released circle stops summoning again.
    [Fact]
    public void TimedAutoSummonSummonsShowsItsSecondsSurvivesARestartAndEnds()
    {
        Load("Main");
        Tap("DebugButton");
        Tap("DebugAutoSummonOFF");
        Wait(3.1f);
        Assert.Equal("296", TextOf("autoSummonTimerText"));
        Assert.Equal(3, Field.Monsters().Count);
        Assert.InRange(PlayerPrefs.GetFloat("AUTOTIMER"), 296.8f, 297f);

        Load("Main");
        Wait(1f);
        Assert.Equal("294", TextOf("autoSummonTimerText"));
        Assert.Equal(2, Field.Monsters().Count);
        Tap("DebugButton");
        Tap("DebugAutoSummonOFF");
        Wait(1.3f);
        Assert.Null(GameObject.Find("autoSummonCountPanel"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("AUTOTIMER"));
        int summoned = Game.totalsummoned;
        Wait(3f);
        Assert.Equal(summoned, Game.totalsummoned);
        Host.Down("SummonCircle");
        Wait(1f);
        Host.Up("SummonCircle");
        Wait(3f);
        Assert.Equal(summoned + 1, Game.totalsummoned);
        AssertNoException();
    }
}
