/*
 * xUnit tests that load the Main scene through SceneTest and check CharaDB's enemy table, the
 * special bosses, the fungus's poison, and saved progress with reincarnation. Saved state enters
 * by writing PlayerPrefs before Load. Play is then driven by Tap, Host.Down and Host.Up on objects
 * named by the scene builder, with Wait advancing time. Results are read back through TextOf,
 * GameObject.Find, Game and PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>CharaDB's enemy rules, saved levels, the reincarnation reset and the monster skills.</summary>
public class CharaDBTests : SceneTest
{
    [Fact]
    public void DecideEnemyIDGrowsWithStageAndWaveMakesWave10ABossAndReachesTheSpecialIds()
    {
        Load("Main");
        var bosses = new HashSet<int>();
        Enemy previous = null;
        // Sweeps stages 1 to 200 and waves 1 to 10. Within a stage each wave must beat the
        // previous one on HP, ATK and gold, so wave 1 is skipped there and checked against the
        // prior stage at the end of the stage instead.
        for (int stage = 1; stage <= 200; stage++)
        {
            for (int wave = 1; wave <= 10; wave++)
            {
                Enemy e = DB.DecideEnemyID(stage, wave);
                Assert.InRange(e.charaID, 1, 151);
                Assert.NotInRange(e.charaID, 148, 150);   // the final boss's clones
                if (wave < 10)
                {
                    Assert.Equal(0, e.charaType);
                }
                else
                {
                    Assert.True(e.charaType >= 2, "wave 10 is a boss");
                    bosses.Add(e.charaID);
                }
                if (previous != null && wave != 1)
                {
                    Assert.True(e.charaHP > previous.charaHP && e.charaATK > previous.charaATK && e.charaGold > previous.charaGold);
                }
                previous = e;
            }
            // The next stage's wave 1 is compared with wave 9, not with the wave 10 boss.
            Assert.True(DB.DecideEnemyID(stage + 1, 1).charaHP > DB.DecideEnemyID(stage, 9).charaHP);
        }
        // Superset passes only if the boss ids met include all four special ids.
        Assert.Superset(new HashSet<int> { 123, 127, 147, 151 }, bosses);
        // A new Enemy each time: the database entry is not changed by a call.
        Assert.Equal(DB.DecideEnemyID(3, 4).charaHP, DB.DecideEnemyID(3, 4).charaHP);
    }

    [Fact]
    public void TheSpecialBossesArriveAtWave10WithTheirFollowersShadowAndStatuses()
    {
        // Stage 1 is a control with no special boss. Stages 3, 7, 27 and 28 bring the ids 123,
        // 127, 147 and 151 that the comments below mark.
        foreach (int stage in new[] { 1, 3, 7, 27, 28 })
        {
            PlayerPrefs.SetInt("STAGE", stage);
            PlayerPrefs.SetInt("WAVE", 10);   // resumes at wave 9 with the boss button
            Load("Main");
            Tap("BossEnterButton");
            Wait(0.1f);
            Assert.Equal(stage + " - 10", TextOf("stageWaveText"));
            Assert.NotNull(GameObject.Find("bossHPPanel"));
            // Followers are counted by name prefix among the active objects found with the
            // Followers tag.
            string[] followers = GameObject.FindGameObjectsWithTag("Followers").Select(f => f.name).ToArray();
            Assert.Equal(stage == 3 ? 3 : 0, followers.Count(f => f.StartsWith("evilEgg")));   // 123
            Assert.Equal(stage == 7 ? 3 : 0, followers.Count(f => f.StartsWith("golem")));     // 127
            Assert.Equal(stage == 27, GameObject.Find("Shadow(Clone)") != null);              // 147
            BattleEnemy boss = Game.enemyList[0];                                               // 151
            // Only the stage 28 boss is expected to start with all five statuses at once.
            Assert.Equal(stage == 28, boss.isBlind && boss.isCharm && boss.isCurse && boss.isPoison && boss.isStun);
        }
        AssertNoException();
    }

    [Fact]
    public void AnUnlockedFungusIsSummonedAndPoisonsWithItsValue()
    {
        PlayerPrefs.SetString("Gold", "100");
        PlayerPrefs.SetInt("MONSTER2ATK", 5);   // ATK 8 x 5 = 40, poison 25 % = 10
        Load("Main");
        Tap("CheckUpgradePanel");
        Tap("UpgradePanelGrimoireButton2");
        Tap("UnlockMonster2");
        Assert.Equal(1, PlayerPrefs.GetInt("GRIMUNLOCKED2"));
        Tap("CheckUpgradePanel");
        Host.Down("SummonCircle");
        bool poisoned = false;
        // The loop polls up to 200 steps of 0.1 s, 20 s of play, and stops at the first matching
        // poison popup.
        for (int i = 0; i < 200 && !poisoned; i++)
        {
            Wait(0.1f);
            // The trailing newline makes the match exact, so a value such as 100 does not count.
            poisoned = Host.Show().Contains("damageTextObjPoisonValue(Clone): 10\n");
        }
        Assert.True(poisoned, "poison ticks of 10");
        Assert.Contains(Game.monsterList, m => m.monsStatus.uniqueName.StartsWith("Fungus"));
        AssertNoException();
    }

    [Fact]
    public void SavedLevelsComeBackAndReincarnationResetsThemForALastingBonus()
    {
        var saved = new Dictionary<string, int>
        {
            { "SummonerLV", 3 }, { "SKILLUNLOCKED1", 1 }, { "SummonerSKILL1", 2 }, { "HEROUNLOCKED1", 1 }, { "HERO1", 2 },
            { "GRIMUNLOCKED2", 1 }, { "MONSTER1ATK", 4 }, { "GRIMOIRE", 2 }, { "STAGE", 6 }, { "WAVE", 3 }, { "Gem", 10 },
            { "BOOSTUNLOCKED1", 1 }, { "BONUSGOLD", 4 },
        };
        foreach (var pair in saved) PlayerPrefs.SetInt(pair.Key, pair.Value);
        PlayerPrefs.SetString("Gold", "5000");
        Load("Main");
        // Saved summoner level 3 shows 200 HP; after the reset, level 1 shows 100.
        Assert.Equal("200", TextOf("summonerHPText"));
        Assert.Equal("6 - 3", TextOf("stageWaveText"));
        Assert.NotNull(GameObject.Find("ATK Boost"));
        Assert.NotNull(GameObject.Find("Healer"));
        Host.Down("SummonCircle");
        // Holding for 3.1 s must give exactly three monsters, as the next assertion checks.
        Wait(3.1f);
        Host.Up("SummonCircle");
        Assert.Equal(3, Game.monsterList.Count);
        foreach (BattleMonster m in Game.monsterList)   // goblin 5 x 4, fungus 8 x 1, each + grimoire 10
        {
            Assert.Equal(m.monsStatus.uniqueName.StartsWith("Goblin") ? 30 : 18, m.monsStatus.atk);
        }
        Tap("CheckUpgradePanel");
        Assert.Equal("LV 3", TextOf("ugSummonerLVtext"));
        Assert.Equal("LV 2", TextOf("upgradeSkillLVText0"));
        Assert.Equal("HP + 40", TextOf("upgradeSpellValueText0"));

        // With no reincarnation mask at stage 6, the button takes the tap.
        Assert.Null(GameObject.Find("ReincarnationButtonMask"));
        Tap("ReincarnationButton");
        // The preview shows +16%, and after OK both BONUSGOLD and Game.bonusGoldValue hold 16, up
        // from the saved 4.
        Assert.Equal("+16%", TextOf("goldBonusText"));
        Tap("ReincarnationOKButton");
        Wait(3f);   // the scene reloads and fades in
        Assert.Equal(16, PlayerPrefs.GetInt("BONUSGOLD"));
        Assert.Equal(16, Game.bonusGoldValue);
        Assert.Equal(1, PlayerPrefs.GetInt("REINCARNATIONS"));
        // The boost unlock and a reincarnation count of 1 survive the reset. Gems, gold, stage,
        // levels, skills and heroes return to their starting values.
        Assert.Equal(1, PlayerPrefs.GetInt("BOOSTUNLOCKED1"));   // boosts stay
        Assert.Equal("0", TextOf("gemText"));
        Assert.Equal("0", TextOf("goldText"));
        Assert.Equal("1 - 1", TextOf("stageWaveText"));
        Assert.Equal("100", TextOf("summonerHPText"));
        Assert.Null(GameObject.Find("ATK Boost"));
        Assert.Null(GameObject.Find("Healer"));
        Host.Down("SummonCircle");
        Wait(3.1f);
        Assert.Equal(3, Game.monsterList.Count);
        Assert.All(Game.monsterList, m => Assert.Equal(5, m.monsStatus.atk));   // goblins only, level 1
        Tap("CheckUpgradePanel");
        Assert.Equal("LV 1", TextOf("ugSummonerLVtext"));
        Assert.Equal("LV 1", TextOf("upgradeSkillLVText0"));
        Assert.Equal("HP + 20", TextOf("upgradeSpellValueText0"));
        AssertNoException();
    }
}
