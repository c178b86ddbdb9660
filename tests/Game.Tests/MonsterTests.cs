using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Summoned monsters: the goblin pack, enchant and war cry, the curse and a monster leaving.</summary>
public class MonsterTests : SceneTest
{
    // Goblin, fungus, orc, succubus, troll and lich are summoned, five a second under the speed
    // spell, so liches and orcs come early.
    static void UnlockSixTypesAndSpeedSpell()
    {
        for (int i = 2; i <= 6; i++) PlayerPrefs.SetInt("GRIMUNLOCKED" + i, 1);
        PlayerPrefs.SetInt("SKILLUNLOCKED1", 1);
        PlayerPrefs.SetInt("SKILLUNLOCKED2", 1);
        PlayerPrefs.SetFloat("SKILLTIMER2", 300f); // ready
    }

    void SummonFast()
    {
        Tap("Speed Spell");
        Host.Down("SummonCircle");
    }

    // SummonMonster registers each goblin in goblinList: the first to leave (17 s) throws no
    // more, and with three goblins each hits for its ATK plus the pack bonus of 2 x 5%.
    [Fact]
    public void GoblinsAreRegisteredForThePackBonusAndLeaveCleanly()
    {
        PlayerPrefs.SetInt("GRIMOIRE", 80); // goblin ATK 795, with the bonus 874
        Load("Main");
        Host.Down("SummonCircle");
        var hits = Field.Hits(20f);
        Assert.NotEmpty(hits);
        Assert.All(hits, h => Assert.InRange(h, 830, 917)); // 874 x 0.95..1.05
        Assert.Contains("Menu_Backup02", Output); // a goblin left
        AssertNoException();
    }

    // The lich's enchant and the orc's war cry flag the newest monster without the flag and
    // add their value to its enchantedATK.
    [Fact]
    public void EnchantAndWarCryFlagAMonsterAndRaiseItsAttack()
    {
        UnlockSixTypesAndSpeedSpell();
        Load("Main");
        SummonFast();
        Wait(18f); // liches enchant 15 s, orcs war-cry 16 s after they come
        Assert.Contains("sound: Pickup_Magic03", Output); // an enchant
        Assert.Contains("sound: Smash_MagicGlassBreak4", Output); // a war cry
        var monsters = Game.monsterList;
        Assert.Contains(monsters, m => m.isEnchant && m.monsStatus.isEnchant && m.monsStatus.enchantedATK > 0);
        Assert.Contains(monsters, m => m.isWarCry && m.monsStatus.isWarCried && m.monsStatus.enchantedATK >= 10);
        Assert.All(monsters.Where(m => !m.isEnchant && !m.isWarCry), m => Assert.Equal(0, m.monsStatus.enchantedATK));
        AssertNoException();
    }

    // A cursed enemy takes curseValue% (130) of each hit: the liches curse the enemy first,
    // so every lich hit on it is 550 x 1.3 x 0.95..1.05 or more.
    [Fact]
    public void ACursedEnemyTakesTheCursePercentOfEachHit()
    {
        UnlockSixTypesAndSpeedSpell();
        PlayerPrefs.SetInt("MONSTER6ATK", 10); // lich ATK 550, the others under 100
        PlayerPrefs.SetInt("STAGE", 1001); // an enemy of 200020 HP that lives through the test
        PlayerPrefs.SetInt("SummonerLV", 10000); // 500050 HP against its hits of about 10000
        Load("Main");
        SummonFast();
        var lichHits = Field.Hits(20f).Where(h => h >= 400).ToList();
        Assert.Contains("sound: Pickup_Magic10", Output); // a curse
        Assert.NotEmpty(lichHits);
        Assert.All(lichHits, h => Assert.True(h >= 679, h + " is not cursed"));
        Assert.Equal("1001 - 1", TextOf("stageWaveText"));
        AssertNoException();
    }

    // MonsterStatus.Disappear removes its own entry: harpies (type 7) leave after three attacks,
    // long before the goblins summoned with them, and the list still holds exactly the monsters
    // on the field.
    [Fact]
    public void AMonsterLeavingOutOfOrderRemovesItsOwnEntry()
    {
        for (int i = 2; i <= 7; i++) PlayerPrefs.SetInt("GRIMUNLOCKED" + i, 1);
        Load("Main");
        Host.Down("SummonCircle");
        for (int s = 0; s < 16; s++)
        {
            Wait(1f);
            var listed = Game.monsterList.Select(m => m.monsStatus).OrderBy(m => m.uniqueName);
            Assert.Equal(Field.Monsters().OrderBy(m => m.uniqueName), listed);
        }
        Assert.Contains("Menu_Backup02", Output); // monsters left
        AssertNoException();
    }
}
