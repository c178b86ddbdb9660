using System;
using UnityEngine;

/// <summary>
/// The game's data and rules, on the GameManager's object: the summoner, the summoner skills, the
/// heroes, the monster types, the grimoire, the enemies and the gem boosts. Awake builds every
/// entry from the saved keys, so it is ready before any Start reads it. The upgrade panel's
/// buttons buy through the public handlers below; each pays only when the price is there, saves
/// the new level or state, calls the GameManager hook and refreshes the panel.
/// </summary>
public class CharaDB : MonoBehaviour
{
    GameManager gameManager;

    // 召喚者 LVは "SummonerLV"（GameInformation.SaveSummonerLV("LV")）に保存
    public int summonerLV;
    public double summonerHP;
    public double summonerHPRequiredGold;

    // 召喚者スキル 1～6、[0]はSkillControllerが名前を判別できなかった時の予備
    // LVは "SummonerSKILLn"、解除は "SKILLUNLOCKEDn" に保存
    public SummonerSkill[] skilldatabase = new SummonerSkill[7];
    public int skillUnlockState;                                // 解除済みのスキル数 0～6（1番から順に解除）
    public double[] summonerSkillRequiredGold = new double[6];  // 次のLVに必要なゴールド [0]がスキル1
    public double[] summonerSkillUnlockGold = new double[6];    // 解除に必要なゴールド

    // ヒーロー 1ヒーラー 2ナイト 3～6 Warrior Hunter Wizard Assasin
    // LVは "HEROn"、解除は "HEROUNLOCKEDn" に保存
    public Hero[] herodatabase = new Hero[7];
    public int heroUnlockState;                                 // 解除済みのヒーロー数 0～6（1番から順に解除）
    public double[] heroRequiredGold = new double[6];
    public double[] heroUnlockGold = new double[6];

    // 召喚モンスター 1～13（グリモワール1～6はゴブリン、ファンガス、オーク、サキュバス、トロール、リッチ）
    // 攻撃力LVは "MONSTERnATK"（GameInformation.SaveMonsterStatus）、解除は "GRIMUNLOCKEDn" に保存
    public Monster[] monsterdatabase = new Monster[14];
    public Character[] charadatabase = new Character[14];       // 種族スキルのLVと値
    public int grimUnlockState;                                 // 解除済みのモンスター種類数 1～13（2番から順に解除）
    public double[] monsterATKRequiredGold = new double[13];
    public double[] monsterUnlockGold = new double[13];

    // グリモワール 全モンスターの攻撃力に加算、LVは "GRIMOIRE" に保存
    public int grimoireLV;
    public double grimoireATK;
    public double grimoireRequiredGold;

    // 敵 1～120 通常、121～147と151 ボス、148～150 ラスボスの分身
    public Enemy[] enemydatabase = new Enemy[152];

    // 魔石のブースト 各段階0～5は "BOOSTUNLOCKEDn" に保存
    public float boostSkillDuration;        // スキル持続時間の倍率
    public float boostSkillCooldown;        // スキルクールダウンの倍率
    public int boostCritChance;             // クリティカル率[％]の加算
    public int boostCritDamage;             // クリティカルダメージ[％]の加算
    public int boostChest;                  // 宝箱の確率[％]の加算
    public int boostPeddlerInterval;        // 商人の出現間隔[秒]の短縮
    public int[] boostUnlockState = new int[9];
    public int[] boostUnlockGem = new int[9];

    // スキルの名称、持続時間[秒]（クールダウンはその3倍）、LV1の効果値（LVごとに10加算）
    string[] skillNames = { "None", "ATK Boost", "Speed Spell", "Gold Rush", "Critical Boost", "Monster Parade", "Hero Boost" };
    float[] skillDurations = { 20f, 20f, 30f, 40f, 40f, 30f, 20f };
    int[] skillBaseValues = { 0, 10, 10, 50, 10, 10, 10 };

    // ヒーローの名称、LV1の値（回復量、防御力、ダメージ）、攻撃間隔[秒]、効果発動のタイミング[秒]
    string[] heroNames = { "None", "Healer", "Knight", "Warrior", "Hunter", "Wizard", "Assasin" };
    double[] heroBaseValues = { 0, 20, 2, 300, 1000, 3000, 6000 };
    float[] heroSpeeds = { 0f, 6f, 0f, 3f, 3.5f, 4f, 2.5f };
    float[] heroDamageDelays = { 0f, 1.5f, 0f, 0.3f, 0.4f, 0.5f, 0.2f };

    // モンスターの名称、LV1の攻撃力、サイズ、煙の倍率
    string[] monsterNames = { "None", "Goblin", "Fungus", "Orc", "Succubus", "Troll", "Lich", "Harpy", "Lizardman", "Skeleton", "Minotaur", "Gargoyle", "Wyvern", "Dragon" };
    double[] monsterBaseATK = { 0, 5, 8, 14, 22, 35, 55, 80, 115, 160, 220, 300, 400, 530 };
    Monster.size[] monsterSizes = { Monster.size.Small, Monster.size.Small, Monster.size.Small, Monster.size.Midium, Monster.size.Midium,
        Monster.size.Midium, Monster.size.Midium, Monster.size.Small, Monster.size.Midium, Monster.size.Small, Monster.size.Midium,
        Monster.size.Midium, Monster.size.Midium, Monster.size.Midium };
    float[] monsterSmokeScales = { 0f, 0f, 0f, 0f, 0f, 1.2f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 1.2f };

    // 種族スキル スキル1：目潰し、毒、クリティカル、魅了、スタン確率、呪い スキル2：群れの上限、ウォークライ、強攻撃、重攻撃、エンチャント
    int[] monsterSkill1Values = { 0, 30, 25, 20, 30, 30, 30, 0, 0, 0, 0, 0, 0, 0 };
    int[] monsterSkill2Values = { 0, 2, 0, 10, 150, 250, 20, 0, 0, 0, 0, 0, 0, 0 };

    // 特別な敵：123と127は手下を連れ、147は影で攻撃し、151は全状態異常を持って出現する（エピックボス）
    int[] epicBossIDs = { 123, 127, 147, 151 };

    void Awake()
    {
        gameManager = this.gameObject.GetComponent<GameManager>();

        // スキル
        for (int i = 0; i <= 6; i++)
        {
            skilldatabase[i] = new SummonerSkill(i, skillNames[i], 1, skillBaseValues[i], skillDurations[i], skillDurations[i] * 3);
        }
        summonerSkillUnlockGold = new double[] { 300, 1000, 3000, 8000, 20000, 50000 };

        // ヒーロー
        for (int i = 0; i <= 6; i++)
        {
            herodatabase[i] = new Hero(i, heroNames[i], 1, heroBaseValues[i], heroSpeeds[i], heroDamageDelays[i]);
        }
        heroUnlockGold = new double[] { 200, 500, 1500, 5000, 15000, 40000 };

        // モンスター
        for (int i = 0; i <= 13; i++)
        {
            monsterdatabase[i] = new Monster(i, monsterNames[i], 1, monsterBaseATK[i], 0.3f, monsterSizes[i], 0f, 0f, 0, 0, monsterSmokeScales[i]);
            Character.size charaSize = Character.size.Small;
            if (monsterSizes[i] == Monster.size.Midium)
            {
                charaSize = Character.size.Midium;
            }
            // スキルの値があるものはスキルLV1
            charadatabase[i] = new Character(i, monsterNames[i], 1, (int)monsterBaseATK[i], Math.Sign(monsterSkill1Values[i]), monsterSkill1Values[i],
                Math.Sign(monsterSkill2Values[i]), monsterSkill2Values[i], 1f, 0, charaSize);
        }
        monsterUnlockGold = new double[] { 0, 100, 500, 2000, 6000, 15000, 40000, 100000, 250000, 600000, 1500000, 4000000, 10000000 };

        // 敵 LV1の値（DecideEnemyIDでLVと倍率をかける）
        for (int i = 1; i <= 151; i++)
        {
            enemydatabase[i] = new Enemy(i, "Enemy" + i.ToString(), 1, 20, 1, 5f, 3);
            if (i > 120)
            {
                enemydatabase[i].charaType = 2;
            }
            if (Array.IndexOf(epicBossIDs, i) >= 0)
            {
                enemydatabase[i].charaType = 3;
            }
        }

        // ブースト（転生してもそのまま）
        for (int i = 0; i < 9; i++)
        {
            boostUnlockState[i] = PlayerPrefs.GetInt("BOOSTUNLOCKED" + (i + 1).ToString());
        }
        SetBoost();

        SetUpLevels(false);
    }

    /// <summary>
    /// Sets every level and unlock from the saved keys, or, for a new game, to level 1 with only
    /// the goblin unlocked. A saved level of 0 (a missing key) is level 1.
    /// </summary>
    void SetUpLevels(bool newGame)
    {
        // 召喚者
        summonerLV = LoadLV(GameInformation.LoadSummonerLV("LV"), newGame);
        SetSummoner();

        // スキル
        skillUnlockState = CountUnlocked("SKILLUNLOCKED", 1, 6, newGame);
        for (int i = 1; i <= 6; i++)
        {
            skilldatabase[i].skillLV = LoadLV(GameInformation.LoadSummonerLV("SKILL" + i.ToString()), newGame);
            SetSkill(i);
        }

        // ヒーロー
        heroUnlockState = CountUnlocked("HEROUNLOCKED", 1, 6, newGame);
        for (int i = 1; i <= 6; i++)
        {
            herodatabase[i].heroLV = LoadLV(PlayerPrefs.GetInt("HERO" + i.ToString()), newGame);
            SetHero(i);
        }

        // モンスター（ゴブリンは最初から解除済み）
        grimUnlockState = CountUnlocked("GRIMUNLOCKED", 2, 13, newGame);
        for (int i = 1; i <= 13; i++)
        {
            monsterdatabase[i].charaLV = LoadLV(GameInformation.LoadMonsterStatus(i, "ATK"), newGame);
        }

        // グリモワール（モンスターの攻撃力もここで決まる）
        grimoireLV = LoadLV(PlayerPrefs.GetInt("GRIMOIRE"), newGame);
        SetGrimoire();
    }

    // 保存されたLV（未保存の0と新しいゲームはLV1）
    int LoadLV(int savedLV, bool newGame)
    {
        if (newGame || savedLV == 0)
        {
            return 1;
        }
        return savedLV;
    }

    // first番目から順に解除されている数（first - 1 から数える）
    int CountUnlocked(string key, int first, int last, bool newGame)
    {
        int count = first - 1;
        while (!newGame && count < last && PlayerPrefs.GetInt(key + (count + 1).ToString()) == 1)
        {
            count++;
        }
        return count;
    }

    /// <summary>
    /// Cost curve 10 x 1.05^(level-1) + (level-1) x 10, as GameManager.Clickerhero.
    /// </summary>
    double Clickerhero(double level)
    {
        return 10 * Math.Pow(1.05, level - 1) + (level - 1) * 10;
    }

    // 召喚者のHP（LVごとに50加算）と次LVのゴールド 100 x 1.12^(lv-1) + (lv-1) x 100
    void SetSummoner()
    {
        summonerHP = 100 + (summonerLV - 1) * 50;
        summonerHPRequiredGold = Math.Floor(100 * Math.Pow(1.12, summonerLV - 1) + (summonerLV - 1) * 100);
    }

    // スキルの効果値と次LVのゴールド（解除ゴールドの1/20 x Clickerhero）
    void SetSkill(int id)
    {
        int lv = skilldatabase[id].skillLV;
        skilldatabase[id].skillValue = skillBaseValues[id] + (lv - 1) * 10;
        summonerSkillRequiredGold[id - 1] = Math.Floor(Clickerhero(lv) * summonerSkillUnlockGold[id - 1] / 20);
    }

    // ヒーローの値（LV1の値 x LV）と次LVのゴールド（解除ゴールドの1/20 x Clickerhero）
    void SetHero(int id)
    {
        int lv = herodatabase[id].heroLV;
        herodatabase[id].heroValue = heroBaseValues[id] * lv;
        heroRequiredGold[id - 1] = Math.Floor(Clickerhero(lv) * heroUnlockGold[id - 1] / 20);
    }

    // モンスターの攻撃力（LV1の値 x LV + グリモワール）と次LVのゴールド（LV1の攻撃力の1/5 x Clickerhero）
    void SetMonster(int id)
    {
        int lv = monsterdatabase[id].charaLV;
        monsterdatabase[id].charaATK = monsterBaseATK[id] * lv + grimoireATK;
        monsterATKRequiredGold[id - 1] = Math.Floor(Clickerhero(lv) * monsterBaseATK[id] / 5);
    }

    // グリモワールの攻撃力（LVごとに10加算）と次LVのゴールド（10 x Clickerhero）、全モンスターの攻撃力
    void SetGrimoire()
    {
        grimoireATK = (grimoireLV - 1) * 10;
        grimoireRequiredGold = Math.Floor(Clickerhero(grimoireLV) * 10);
        for (int i = 1; i <= 13; i++)
        {
            SetMonster(i);
        }
    }

    // ブーストの値（段階5で持続時間1.5倍、クールダウン0.8倍、クリティカル率+10、クリティカルダメージ+25、宝箱+5、商人-15秒）
    void SetBoost()
    {
        boostSkillDuration = (100 + 10 * boostUnlockState[0]) / 100f;
        boostSkillCooldown = (100 - 4 * boostUnlockState[1]) / 100f;
        boostCritChance = 2 * boostUnlockState[2];
        boostCritDamage = 5 * boostUnlockState[3];
        boostChest = boostUnlockState[4];
        boostPeddlerInterval = 3 * boostUnlockState[5];
        SetBoostUnlockGem();
    }

    /// <summary>
    /// Each boost row's gem price for its next stage: 5, 10, 15, 20 and 25 gems for stages 1 to 5.
    /// </summary>
    public void SetBoostUnlockGem()
    {
        for (int i = 0; i < 9; i++)
        {
            boostUnlockGem[i] = (boostUnlockState[i] + 1) * 5;
        }
    }

    /// <summary>
    /// A new Enemy for the wave. Waves 1 to 9 take the normal enemies 1 to 120 in turn (charaType
    /// 0); wave 10 takes the stage's boss, 121 to 147 and then 151 in turn (stage 3 gives 123, 7
    /// gives 127, 27 gives 147, 28 gives 151; these four are epic, charaType 3, the others 2).
    /// HP, ATK and gold are base x level x coefficient, with the level (stage - 1) x 10 + wave; a
    /// boss's coefficients are HP 5, ATK 2 and gold 10. Stage 1 wave 1: HP 20, ATK 1, gold 3.
    /// </summary>
    public Enemy DecideEnemyID(int stage, int wave)
    {
        int id = ((stage - 1) * 9 + wave - 1) % 120 + 1;
        int lvCoefficient = 1;
        int atkCoefficient = 1;
        int goldCoefficient = 1;

        // ボス
        if (wave >= 10)
        {
            id = 121 + (stage - 1) % 28;
            if (id > 147)
            {
                id = 151;
            }
            lvCoefficient = 5;
            atkCoefficient = 2;
            goldCoefficient = 10;
        }

        int lv = (stage - 1) * 10 + wave;
        Enemy enemy = enemydatabase[id];
        Enemy tempEnemy = new Enemy(id, enemy.charaName, lv, enemy.charaHP * lv * lvCoefficient, enemy.charaATK * lv * atkCoefficient,
            enemy.charaSpeed, enemy.charaGold * lv * goldCoefficient);
        tempEnemy.charaType = enemy.charaType;
        return tempEnemy;
    }

    /// <summary>
    /// The gold every available upgrade needs once: the summoner's HP, the grimoire, and the next
    /// level of each unlocked monster type, skill and hero.
    /// </summary>
    public double TotalRequiredGold()
    {
        double total = summonerHPRequiredGold + grimoireRequiredGold;
        for (int i = 0; i < grimUnlockState; i++)
        {
            total += monsterATKRequiredGold[i];
        }
        for (int i = 0; i < skillUnlockState; i++)
        {
            total += summonerSkillRequiredGold[i];
        }
        for (int i = 0; i < heroUnlockState; i++)
        {
            total += heroRequiredGold[i];
        }
        return total;
    }

    /// <summary>
    /// Every level and unlock back to a new game's; the gem boosts stay. UIManager resets the
    /// saved keys beside this call, all but the summoner's level key, which is reset here.
    /// </summary>
    public void ResetToReincarnation()
    {
        GameInformation.SaveSummonerLV("LV", 0);
        SetUpLevels(true);
    }

    ////////////////////////////////////////////////////////////
    // Upgradeパネルのボタンから呼ばれる購入処理               //
    ////////////////////////////////////////////////////////////

    // 召喚者のHPをLVアップ
    public void UpgradeSummonerHP()
    {
        double price = summonerHPRequiredGold;
        if (gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            double preHP = summonerHP;
            summonerLV++;
            GameInformation.SaveSummonerLV("LV", summonerLV);
            SetSummoner();
            gameManager.LVUPSummoner(summonerHP, 0, summonerHP - preHP, 0);
            gameManager.uiManager.DisplaySummonerHP(summonerLV, summonerHP, summonerHPRequiredGold);
            gameManager.uiManager.CheckRequiredGoldSummonerPanel();
        }
    }

    // スキルを解除（1番から順に）、ボタンを押せるようにする
    public void UnlockSkill(int id)
    {
        double price = summonerSkillUnlockGold[id - 1];
        if (id == skillUnlockState + 1 && gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            skillUnlockState = id;
            PlayerPrefs.SetInt("SKILLUNLOCKED" + id.ToString(), 1);
            gameManager.SkillSetting(id);
            gameManager.uiManager.DisplaySummonerSkillLV(id - 1, skilldatabase[id].skillLV, summonerSkillRequiredGold[id - 1]);
            gameManager.uiManager.CheckRequiredGoldSummonerPanel();
        }
    }

    // 解除済みのスキルをLVアップ（効果値が上がる）
    public void UpgradeSkill(int id)
    {
        double price = summonerSkillRequiredGold[id - 1];
        if (id <= skillUnlockState && gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            skilldatabase[id].skillLV++;
            GameInformation.SaveSummonerLV("SKILL" + id.ToString(), skilldatabase[id].skillLV);
            SetSkill(id);
            gameManager.uiManager.DisplaySummonerSkillLV(id - 1, skilldatabase[id].skillLV, summonerSkillRequiredGold[id - 1]);
            gameManager.uiManager.CheckRequiredGoldSummonerPanel();
        }
    }

    // ヒーローを解除（1番から順に）
    public void UnlockHero(int id)
    {
        double price = heroUnlockGold[id - 1];
        if (id == heroUnlockState + 1 && gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            heroUnlockState = id;
            PlayerPrefs.SetInt("HEROUNLOCKED" + id.ToString(), 1);
            gameManager.HeroSetting(id);
            gameManager.uiManager.DisplayHeroStatus(id - 1, herodatabase[id].heroLV, herodatabase[id].heroValue, heroRequiredGold[id - 1]);
            gameManager.uiManager.CheckRequiredGoldSpellPanel();
        }
    }

    // 解除済みのヒーローをLVアップ
    public void UpgradeHero(int id)
    {
        double price = heroRequiredGold[id - 1];
        if (id <= heroUnlockState && gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            herodatabase[id].heroLV++;
            PlayerPrefs.SetInt("HERO" + id.ToString(), herodatabase[id].heroLV);
            SetHero(id);
            gameManager.HeroStatusSetting(id);
            gameManager.uiManager.DisplayHeroStatus(id - 1, herodatabase[id].heroLV, herodatabase[id].heroValue, heroRequiredGold[id - 1]);
            gameManager.uiManager.CheckRequiredGoldSpellPanel();
        }
    }

    // モンスターの種類を解除（2番から順に）、召喚で出るようになる
    public void UnlockMonster(int id)
    {
        double price = monsterUnlockGold[id - 1];
        if (id == grimUnlockState + 1 && gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            grimUnlockState = id;
            PlayerPrefs.SetInt("GRIMUNLOCKED" + id.ToString(), 1);
            gameManager.uiManager.DisplayMonsterStatus(id - 1, monsterdatabase[id].charaLV, monsterdatabase[id].charaATK, monsterATKRequiredGold[id - 1]);
            gameManager.uiManager.CheckRequiredGoldGrimoirePanel();
        }
    }

    // 解除済みのモンスターの攻撃力をLVアップ（次の召喚から）
    public void UpgradeMonster(int id)
    {
        double price = monsterATKRequiredGold[id - 1];
        if (id <= grimUnlockState && gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            monsterdatabase[id].charaLV++;
            GameInformation.SaveMonsterStatus(id, "ATK", monsterdatabase[id].charaLV);
            SetMonster(id);
            gameManager.uiManager.DisplayMonsterStatus(id - 1, monsterdatabase[id].charaLV, monsterdatabase[id].charaATK, monsterATKRequiredGold[id - 1]);
            gameManager.uiManager.CheckRequiredGoldGrimoirePanel();
        }
    }

    // グリモワールの攻撃力をLVアップ（全モンスターの次の召喚から）
    public void UpgradeGrimoire()
    {
        double price = grimoireRequiredGold;
        if (gameManager.newGold >= price)
        {
            gameManager.GetGold(-price);
            grimoireLV++;
            PlayerPrefs.SetInt("GRIMOIRE", grimoireLV);
            SetGrimoire();
            gameManager.uiManager.DisplayGrimoireStatus(grimoireLV, grimoireATK, grimoireRequiredGold);
            for (int i = 1; i <= 13; i++)
            {
                gameManager.uiManager.DisplayMonsterStatus(i - 1, monsterdatabase[i].charaLV, monsterdatabase[i].charaATK, monsterATKRequiredGold[i - 1]);
            }
            gameManager.uiManager.CheckRequiredGoldGrimoirePanel();
        }
    }

    // ブーストを次の段階へ（魔石） 1持続時間 2クールダウン 3クリティカル率 4クリティカルダメージ 5宝箱 6商人の間隔
    public void UnlockBoost(int row)
    {
        int price = boostUnlockGem[row - 1];
        if (boostUnlockState[row - 1] <= 4 && gameManager.gem >= price)
        {
            gameManager.GetGem(-price);
            boostUnlockState[row - 1]++;
            PlayerPrefs.SetInt("BOOSTUNLOCKED" + row.ToString(), boostUnlockState[row - 1]);
            SetBoost();
            // 4と5はGameManagerが毎回読む
            switch (row)
            {
                case 1:
                    gameManager.UpgradeSkillDuration();
                    break;
                case 2:
                    gameManager.UpgradeSkillCooldown();
                    break;
                case 3:
                    gameManager.UpgradeHeroCritChance();
                    break;
                case 6:
                    gameManager.UpgradePeddlerInterval();
                    break;
            }
            gameManager.uiManager.CheckRequiredGemBoostPanel();
        }
    }
}
