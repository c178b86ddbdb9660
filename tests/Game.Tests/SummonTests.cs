using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Summoning, heroes and summoner skills, played through the Main scene.</summary>
public class SummonTests : SceneTest
{
    static readonly string[] Skills = { "ATK Boost", "Speed Spell", "Gold Rush", "Critical Boost", "Monster Parade", "Hero Boost" };

    static Transform Child(string parent, string child)
    {
        Transform t = GameObject.Find(parent).transform;
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).name == child) return t.GetChild(i);
        }
        return null;
    }

    // The cover over a skill button until the skill is ready.
    static bool Covered(string skill) { return Child(skill, skill + "Mask").gameObject.activeSelf; }

    static int Monsters { get { return GameObject.FindGameObjectsWithTag("Monster").Length; } }

    [Fact]
    public void HoldingTheCircleSummonsUnlockedTypesWithSmokeTheyVanishAndThePanelsSwitch()
    {
        PlayerPrefs.SetInt("GRIMUNLOCKED2", 1);
        PlayerPrefs.SetInt("GRIMUNLOCKED3", 1);
        Load("Main");
        Host.Down("SummonCircle");
        Wait(1.1f);
        Assert.Equal(1, Monsters);
        Assert.True(GameObject.Find("smokeS(Clone)") != null || GameObject.Find("smokeM(Clone)") != null, "smoke");
        Wait(9.2f);
        Host.Up("SummonCircle");
        Wait(2f);
        Assert.Equal(10, Game.monsterList.Count);
        var kinds = Game.monsterList.Select(m => m.monsStatus.uniqueName.TrimEnd("0123456789".ToCharArray())).Distinct().OrderBy(k => k);
        Assert.Equal(new[] { "Fungus", "Goblin", "Orc" }, kinds);
        Assert.Contains("sound: Explo_Grenade_Smoke_Edit", Output);   // small ones
        Assert.Contains("sound: Explo_Grenade_Incendiary", Output);   // the orc
        Wait(19f);
        Assert.Equal(0, Monsters);
        Assert.Empty(Game.monsterList);

        Tap("SetGrimoire3");
        Wait(0.5f);
        Assert.Equal("allGrimoireSprites3", Find<Image>("currentGrimoireImage").sprite.name);
        Assert.Equal(0f, Find<Image>("SetGrimoire3").color.a);
        Assert.Equal(1f, Find<Image>("SetGrimoire1").color.a);

        Tap("MainButtonMagic");
        Assert.NotNull(GameObject.Find("magicPanel"));
        Assert.Null(GameObject.Find("summonPanel"));
        Tap("MainButtonSummon");
        Assert.Null(GameObject.Find("magicPanel"));
        Assert.NotNull(GameObject.Find("SetGrimoire1"));
        AssertNoException();
    }

    [Fact]
    public void HeroesActTheKnightDefendsTheHealerHealsEverySixSecondsTheOthersStrike()
    {
        // Healer and a level 5 knight (DEF 10) against stage 3 (hits of 19 to 22), nothing to kill it.
        PlayerPrefs.SetInt("HEROUNLOCKED1", 1);
        PlayerPrefs.SetInt("HEROUNLOCKED2", 1);
        PlayerPrefs.SetInt("HERO2", 5);
        PlayerPrefs.SetInt("STAGE", 3);
        Load("Main");
        Wait(4.5f);
        Assert.InRange(int.Parse(TextOf("summonerHPText")), 88, 91);
        Wait(2.5f);
        Assert.Equal("100", TextOf("summonerHPText"));
        Wait(5f);
        Assert.NotEqual("100", TextOf("summonerHPText"));
        Wait(1f);
        Assert.Equal("100", TextOf("summonerHPText"));

        // All six: the four attackers kill the waves with no monster summoned.
        for (int i = 1; i <= 6; i++) PlayerPrefs.SetInt("HEROUNLOCKED" + i, 1);
        PlayerPrefs.SetInt("STAGE", 1);
        Load("Main");
        Wait(4.5f);
        foreach (string hero in new[] { "Warrior", "Hunter", "Wizard", "Assasin" })
        {
            Assert.True(Find<Animator>(hero).GetBool("AttackTrig"), hero + " attacks");
            Assert.Equal(3, Find<HeroBehavior>(hero).critRate);
        }
        Assert.NotEqual("1 - 1", TextOf("stageWaveText"));
        Assert.Equal(0, Game.totalsummoned);
        AssertNoException();
    }

    [Fact]
    public void SkillButtonsRunTheirGaugesApplyTheirEffectsAndSaveTheirCooldowns()
    {
        // Heroes unlocked too: the hero boost reaches all six;
        // a saved wave 10 keeps them repeating wave 9 (leveling mode), away from the stage 5 final boss.
        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.SetInt("SKILLUNLOCKED" + i, 1);
            PlayerPrefs.SetInt("HEROUNLOCKED" + i, 1);
        }
        PlayerPrefs.SetInt("WAVE", 10);
        float[] caps = { 0f, 90f, 120f, 120f, 90f, 60f };
        for (int i = 2; i <= 6; i++) PlayerPrefs.SetFloat("SKILLTIMER" + i, caps[i - 1]);   // saved ready, all but ATK Boost
        Load("Main");
        foreach (string skill in Skills) Assert.NotNull(GameObject.Find(skill));
        foreach (string skill in Skills) Assert.Equal(skill == "ATK Boost", Covered(skill));
        Wait(29f);
        Assert.InRange(Child("ATK Boost", "coolDownMask").GetComponent<Image>().fillAmount, 0.49f, 0.51f);
        Wait(30f);
        Assert.False(Covered("ATK Boost"));

        // The speed spell summons every 0.2 s instead of every second.
        Tap("Speed Spell");
        Host.Down("SummonCircle");
        Wait(2f);
        Host.Up("SummonCircle");
        Assert.InRange(Game.totalsummoned, 9, 10);
        Assert.InRange(Child("Speed Spell", "durationMask").GetComponent<Image>().fillAmount, 0.06f, 0.07f);
        Assert.True(Covered("Speed Spell"));

        // Each of the other buttons starts its own skill.
        foreach (string skill in Skills.Where(s => s != "Speed Spell")) Tap(skill);
        string[] flags = { "atkBoostFlag", "speedSpellFlag", "goldRushFlag", "critBoostFlag", "monsParadeFlag", "heroBoostFlag" };
        foreach (string flag in flags) Assert.True(Flag(flag), flag);
        Assert.Equal(1.5f, Find<HeroBehavior>("Warrior").moveTimerCap);
        Wait(41f);
        foreach (string flag in flags) Assert.False(Flag(flag), flag);
        Assert.Equal(3f, Find<HeroBehavior>("Warrior").moveTimerCap);
        Assert.False(Child("Gold Rush", "durationMask").GetComponent<Image>().enabled);
        Assert.True(Child("Gold Rush", "coolDownMask").GetComponent<Image>().enabled);

        // Opening the settings saves the cooldowns; a new scene resumes them.
        Wait(10f);
        Tap("SettingsButton");
        float saved = PlayerPrefs.GetFloat("SKILLTIMER1");   // counting again since its 20 s ended
        Assert.InRange(saved, 30.9f, 31.1f);
        Load("Main");
        Assert.InRange(Child("ATK Boost", "coolDownMask").GetComponent<Image>().fillAmount, (60f - saved - 1.2f) / 60f, (60f - saved - 1f) / 60f);
        AssertNoException();
    }

    // With heroes still locked, the hero boost speeds up, then restores, the unlocked ones.
    [Fact]
    public void HeroBoostReachesOnlyTheUnlockedHeroes()
    {
        for (int i = 1; i <= 6; i++) PlayerPrefs.SetInt("SKILLUNLOCKED" + i, 1);
        PlayerPrefs.SetFloat("SKILLTIMER6", 60f);   // ready
        for (int i = 1; i <= 3; i++) PlayerPrefs.SetInt("HEROUNLOCKED" + i, 1);
        Load("Main");
        Tap("Hero Boost");
        Assert.Equal(1.5f, Find<HeroBehavior>("Warrior").moveTimerCap);
        Wait(20.1f);   // the boost lasts 20 s
        Assert.Equal(3f, Find<HeroBehavior>("Warrior").moveTimerCap);
        AssertNoException();
    }

    [Fact]
    public void SkillCooldownsAreSavedOnGameOver()
    {
        PlayerPrefs.SetInt("SKILLUNLOCKED1", 1);
        PlayerPrefs.SetInt("STAGE", 20);   // one hit kills the summoner at 5 s
        Load("Main");
        Wait(6f);
        Assert.NotNull(GameObject.Find("gameoverPanel"));
        Assert.InRange(PlayerPrefs.GetFloat("SKILLTIMER1"), 4.8f, 5.2f);
    }

    bool Flag(string name)
    {
        return (bool)typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Game);
    }
}
