/*
 * These tests drive the Main scene through taps and waits, checking that the upgrade panel pauses
 * play and slides its tab panels, that gold purchases are paid and saved, that unlocks go in
 * order, and that gem boosts change the values the game uses. Buy and MaskedWithoutEnough are the
 * shared purchase checks, and Keys turns the saved levels into one string so any change shows as a
 * mismatch. Each test sets PlayerPrefs before Load so the scene starts with that gold, gems and
 * levels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The upgrade panel, its purchases with gold and the boosts with gems.</summary>
public class UpgradeTests : SceneTest
{
    // Taps a purchase and checks the price was paid (gold, its text and its key) and the key saved.
    void Buy(string button, double price, string key, int saved)
    {
        // Gold is read before the tap so each expected value can be derived from it; with 960 gold
        // and a price of 100, the field, the saved string and the text must all be 860.
        double gold = Game.newGold;
        Tap(button);
        Assert.Equal(gold - price, Game.newGold);
        Assert.Equal((gold - price).ToString(), PlayerPrefs.GetString("Gold"));
        Assert.Equal((gold - price).ToString(), TextOf("goldText"));
        // The saved parameter is the level or unlock flag expected after this one tap, not the
        // amount it rose by.
        Assert.Equal(saved, PlayerPrefs.GetInt(key));
    }

    // With too little gold each button's mask takes its tap, and nothing is paid or saved.
    void MaskedWithoutEnough(params string[] buttons)
    {
        // This snapshot is taken before any tap, so a purchase that slipped past a mask would
        // change the string compared below.
        string before = Keys();
        foreach (string button in buttons)
        {
            Assert.NotNull(GameObject.Find(button + "Mask"));
            Assert.False(Host.Tap(button));
        }
        Assert.Equal(before, Keys());
    }

    /// <summary>
    /// Keys joins each key with its saved int and a space; PlayerPrefs.GetInt gives 0 for a key
    /// never set, so an unlock behind a mask, such as SKILLUNLOCKED2, would turn its 0 into 1.
    /// </summary>
    static string Keys()
    {
        string keys = "";
        foreach (string key in new[] { "SummonerLV", "SKILLUNLOCKED2", "SummonerSKILL1", "HEROUNLOCKED2", "HERO1", "GRIMUNLOCKED2", "MONSTER1ATK", "GRIMOIRE" })
        {
            keys += key + PlayerPrefs.GetInt(key) + " ";
        }
        return keys;
    }

    [Fact]
    public void UpgradePanelPausesPlayAndItsTabsSlideTheirPanelsIn()
    {
        Load("Main");
        Tap("CheckUpgradePanel");
        Assert.NotNull(GameObject.Find("upgradePanel"));
        Assert.False(GameManager.onGoing);
        // Each tuple is a tab button, the panel it brings in, the x the display mark must reach
        // and the number ending that tab's sprite name.
        var tabs = new[] { ("UpgradePanelGrimoireButton2", "upgradePanelGrimoire", -79f, 3), ("UpgradePanelHeroButton3", "upgradePanelHero", 79f, 5),
            ("UpgradePanelBoostButton4", "upgradePanelBoost", 239f, 7), ("UpgradePanelSummonerButton1", "upgradePanelSummoner", -239f, 1) };
        // The summoner panel starts as the previous panel because the panel opens on it, and the
        // last tab returns to it.
        string previous = "upgradePanelSummoner";
        foreach (var (tab, panel, mark, sprite) in tabs)
        {
            Tap(tab);
            // The 0.3 s wait gives the slide time to finish before positions are read.
            Wait(0.3f);
            Assert.Equal(0f, GameObject.Find(panel).transform.localPosition.x);
            // The panel that was shown must sit 642 to either side, so only the distance is
            // checked.
            Assert.Equal(642f, Math.Abs(GameObject.Find(previous).transform.localPosition.x));
            Assert.Equal(mark, GameObject.Find("upgradeDisplayMark").transform.localPosition.x);
            Assert.Equal("allUpgradeButtonImages" + sprite, Find<Image>(tab).sprite.name);
            previous = panel;
        }
        Tap("CheckUpgradePanel");
        Assert.Null(GameObject.Find("upgradePanel"));
        Assert.True(GameManager.onGoing);
    }

    [Fact]
    public void GoldPurchasesTakeThePriceRaiseTheLevelAndAreSavedAndWithoutEnoughNothingChanges()
    {
        // 960 is exactly the sum of the seven prices bought below (100, 300, 150, 200, 100, 10 and
        // 100), so gold reaches 0 just as the mask checks begin.
        PlayerPrefs.SetString("Gold", "960");
        Load("Main");
        Assert.Null(GameObject.Find("ATK Boost"));
        Tap("CheckUpgradePanel");
        Assert.Null(GameObject.Find("UpgradeSummonerHPMask"));
        Assert.Null(GameObject.Find("UnlockSkill1Mask"));
        Buy("UpgradeSummonerHP", 100, "SummonerLV", 2);
        Assert.Equal("LV 2", TextOf("ugSummonerLVtext"));
        Assert.Equal("HP 150", TextOf("ugSummonerHPtext"));
        Assert.Equal("150", TextOf("summonerHPText"));
        Buy("UnlockSkill1", 300, "SKILLUNLOCKED1", 1);
        Assert.NotNull(GameObject.Find("ATK Boost"));
        Buy("UpgradeSkill1", 150, "SummonerSKILL1", 2);
        Assert.Equal("LV 2", TextOf("upgradeSkillLVText0"));
        Tap("UpgradePanelHeroButton3");
        Buy("UnlockHero1", 200, "HEROUNLOCKED1", 1);
        Assert.NotNull(GameObject.Find("Healer"));
        // This short wait lets the scene run a little after the hero appears, before the next tap.
        Wait(0.02f);
        Buy("UpgradeHero1", 100, "HERO1", 2);
        Assert.Equal("LV 2", TextOf("upgradeSpellLVText0"));
        Assert.Equal("HP + 40", TextOf("upgradeSpellValueText0"));
        Tap("UpgradePanelGrimoireButton2");
        Buy("UpgradeMonster1", 10, "MONSTER1ATK", 2);
        Buy("UpgradeGrimoire", 100, "GRIMOIRE", 2);
        Assert.Equal("LV 2", TextOf("grimUpgradeText0"));
        Assert.Equal("ATK 10", TextOf("grimUpgradeText1"));

        // No gold left: each tab's masks show and take the taps.
        MaskedWithoutEnough("UpgradeMonster1", "UnlockMonster2", "UpgradeGrimoire");
        Tap("UpgradePanelHeroButton3");
        MaskedWithoutEnough("UpgradeHero1", "UnlockHero2");
        Tap("UpgradePanelSummonerButton1");
        MaskedWithoutEnough("UpgradeSummonerHP", "UpgradeSkill1", "UnlockSkill2");
        // Behind the masks each handler pays only when the price is there.
        string saved = Keys();
        // The handlers are called straight, past the masks; with 0 gold none may change a saved
        // key or the gold.
        DB.UpgradeSummonerHP(); DB.UnlockSkill(2); DB.UpgradeSkill(1); DB.UnlockHero(2); DB.UpgradeHero(1);
        DB.UnlockMonster(2); DB.UpgradeMonster(1); DB.UpgradeGrimoire();
        Assert.Equal(saved, Keys());
        Assert.Equal(0, Game.newGold);
        // The level text staying at LV 2 shows the refused call did not refresh the row either.
        Assert.Equal("LV 2", TextOf("ugSummonerLVtext"));
        AssertNoException();
    }

    [Fact]
    public void UnlocksGoInOrderAndAnUnlockedHeroFights()
    {
        // 2200 is spent exactly by the three hero unlocks, so gold is 0 once hero 3 is bought.
        PlayerPrefs.SetString("Gold", "2200");
        Load("Main");
        Tap("CheckUpgradePanel");
        Tap("UpgradePanelHeroButton3");
        Assert.False(Host.Tap("UnlockHero3"));   // masked until hero 2
        DB.UnlockSkill(2);                        // and refused behind the masks
        DB.UnlockHero(3);
        DB.UnlockMonster(3);
        // Gold still at 2200 shows all three out-of-order calls were refused.
        Assert.Equal(2200, Game.newGold);
        Assert.Null(GameObject.Find("Warrior"));
        Tap("UnlockHero1");
        Tap("UnlockHero2");
        Tap("UnlockHero3");
        Assert.Equal(0, Game.newGold);
        Assert.Equal(1, PlayerPrefs.GetInt("HEROUNLOCKED3"));
        // Closing the panel resumes play, as the first test checks, so the waves can run.
        Tap("CheckUpgradePanel");
        // The warrior alone kills the waves: no monster is summoned.
        Wait(3.5f);
        Assert.True(Find<Animator>("Warrior").GetBool("AttackTrig"));
        Assert.NotEqual("1 - 1", TextOf("stageWaveText"));
        Assert.True(Game.newGold > 0);
        // With nothing summoned, the gold earned and the changed wave text can only come from the
        // warrior's fights.
        Assert.Equal(0, Game.totalsummoned);
        AssertNoException();
    }

    [Fact]
    public void BoostRowsUnlockStageByStageForGemsAndChangeTheValuesTheGameUses()
    {
        // 30 gems pay 5 for the first boost stage and 10 for the second, and the three boosts
        // after them spend the last 15, leaving 0.
        PlayerPrefs.SetInt("Gem", 30);
        PlayerPrefs.SetInt("SKILLUNLOCKED1", 1);
        Load("Main");
        var skill = Find<SkillController>("ATK Boost");
        Tap("CheckUpgradePanel");
        Tap("UpgradePanelBoostButton4");
        Assert.Null(GameObject.Find("upgradeBoost1UnlockMask0"));
        Tap("UnlockBoost1");
        Assert.Equal("25", TextOf("gemText"));
        Assert.Null(GameObject.Find("upgradeBoost1UnlockMask1"));
        Tap("UnlockBoost1");                  // stage 2 costs 10
        Assert.Equal(2, PlayerPrefs.GetInt("BOOSTUNLOCKED1"));
        Assert.Equal(24f, skill.skillDurationTCap, 3);   // 20 s x 1.2
        Tap("UnlockBoost2");
        Assert.Equal(57.6f, skill.skillCap, 3);          // 60 s x 0.96
        Tap("UnlockBoost3");
        Tap("UnlockBoost6");
        Assert.Equal(57f, Find<MechantBehavior>("Merchant").hideCap);
        Assert.Equal(0, PlayerPrefs.GetInt("Gem"));
        // The stage-3 mask shows once the gems run out.
        Assert.NotNull(GameObject.Find("upgradeBoost1UnlockMask2"));
        Tap("UnlockBoost1");                  // 15 gems needed, none left
        Assert.Equal(2, PlayerPrefs.GetInt("BOOSTUNLOCKED1"));
        Tap("CheckUpgradePanel");

        // The skill is ready at 57.6 s, and a summoned monster has crit rate 3 + 2.
        Wait(57.6f);
        Tap("ATK Boost");   // its cover is gone
        // Pressing the summon circle and waiting 1.1 s brings the first monster into monsterList.
        Host.Down("SummonCircle");
        Wait(1.1f);
        Assert.Equal(5, Game.monsterList[0].monsStatus.critRate);
        AssertNoException();
    }

    // The monster rows show level, ATK and next price from the start and after each
    // purchase, the grimoire's too, since its level adds to every monster's ATK.
    [Fact]
    public void MonsterAndGrimoireRowsShowTheirLevelAttackAndPrice()
    {
        // In these numbers the grimoire adds 10 ATK per level above 1: LV 2 gave 10 in the test
        // above, LV 4 gives 30 here and LV 5 gives 40 after its purchase.
        PlayerPrefs.SetInt("MONSTER1ATK", 7);
        PlayerPrefs.SetInt("GRIMOIRE", 4);
        PlayerPrefs.SetString("Gold", "1000");
        Load("Main");
        Tap("CheckUpgradePanel");
        Tap("UpgradePanelGrimoireButton2");
        Assert.Equal("LV 4", TextOf("grimUpgradeText0"));
        Assert.Equal("ATK 30", TextOf("grimUpgradeText1"));
        Assert.Equal("415", TextOf("grimUpgradeText2"));
        Assert.Equal("LV 7", TextOf("upgradeMonsterLVText0"));
        Assert.Equal("ATK 65", TextOf("upgradeMonsterATKText0"));   // 5 x 7 + 30
        Assert.Equal("73", TextOf("upgradeMonsterGoldText0"));
        Tap("UpgradeMonster1");
        Assert.Equal("LV 8", TextOf("upgradeMonsterLVText0"));
        // After one purchase the row shows the level-8 price, 84 where level 7 showed 73.
        Assert.Equal("84", TextOf("upgradeMonsterGoldText0"));
        Tap("UpgradeGrimoire");
        Assert.Equal("ATK 80", TextOf("upgradeMonsterATKText0"));   // 5 x 8 + 40
        AssertNoException();
    }
}
