/*
 * Runs the battle scene: Start loads saved progress from PlayerPrefs, builds the monster and enemy
 * position grids and summons the first enemy, and Update summons monsters at random grid slots
 * while manual or timed auto summoning is on. Hits from the player side and from enemies go
 * through PlayerAttackCalculation and EnemyAttackCalculation, which work on enemyList[0] and on
 * the summoner's HP. A kill pays gold and calls CheckWaveClear, which advances the wave and stage
 * and starts the final boss at wave 10 of every fifth stage. Timed skills, a 70-second day and
 * night cycle and drifting clouds are flag-and-timer pairs advanced each frame, and all but the
 * clouds and play time stop while the static onGoing is false. Gold, gems, stage, wave, sound
 * settings and stats are written to PlayerPrefs as they change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Globalization;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so every script reads the same value as GameManager.onGoing without a reference.
    /// Static values outlive a scene reload, which is why Start sets it back to true. While it is
    /// false, Update stops summoning, the skill timers and the day and night cycle.
    /// </summary>
    public static bool onGoing = true;
    public GameObject uiObject;
    public UIManager uiManager;
    public CharaDB charaDB;

    /// <summary>
    /// Gold is a double so it can grow far past the long range; FormatNumberDouble shortens it for
    /// display, for example to "1.23 M".
    /// </summary>
    public double newGold;
    public int gem;

    /// <summary>
    /// Holds the summoner entry added in Start. EnemyAttackCalculation only deals damage while the
    /// first entry is named "Summoner", removes it on death, and Continue adds it back.
    /// </summary>
    public List<BattleSummoner> summonerList = new List<BattleSummoner>();
    /// <summary>
    /// Every summoned monster is appended in summon order, so the last entry is the newest; the
    /// enchant and war cry skills scan from that end.
    /// </summary>
    public List<BattleMonster> monsterList = new List<BattleMonster>();
    /// <summary>
    /// Unique names of type-1 monsters in summon order; DisappearGoblin removes the oldest one, at
    /// index 0.
    /// </summary>
    public List<string> goblinList = new List<string>();
    /// <summary>
    /// Index 0 is the target of every player attack, status skill and poison tick; an entry is
    /// removed as soon as its HP reaches zero.
    /// </summary>
    public List<BattleEnemy> enemyList = new List<BattleEnemy>();

    public GameObject summonerObject;
    public int selectedGrimoireID = 1;
    private Animator summonerAnimator;
    [SerializeField] private GameObject summonerCanvas;
    private SpriteRenderer summonerRenderer;
    /// <summary>
    /// Resting position the summoner is put back to when the hit shake in EnemyAttackCalculation
    /// finishes.
    /// </summary>
    Vector3 summonerPos = new Vector3(-0.53f, -0.5f, 1f);
    /// <summary>
    /// Indexed by monster type. SummonMonster draws types from 1 upward, so slot 0 is not drawn
    /// there.
    /// </summary>
    [SerializeField] private GameObject[] characterPrefabs = new GameObject[14];

    public GameObject magicCircle;
    private SpriteRenderer magicCircleRenderer;
    private float circleAppearSpeed = 0.5f;
    Color summonCircleColorinStage = new Color(0f, 0.959f, 1f);
    /// <summary>
    /// Read as magicCircleColorinStage[selectedSpellBookID] in InStageCircleColorSetMagic, so that
    /// ID has to stay between 0 and 4.
    /// </summary>
    Color[] magicCircleColorinStage = new Color[]
    {
        new Color(1f, 1f, 1f),
        new Color(1f, 0.346f, 0.346f),
        new Color(0.103f, 0.406f, 1f),
        new Color(0f, 1f, 0.462f),
        new Color(1f, 0.885f, 0.404f),
    };

    public GameObject smokeSPrefab;
    public GameObject smokeMPrefab;

    [SerializeField] private GameObject enemyPrefab;

    /// <summary>
    /// ListSummonPosition fills these lists with 32 monster slots (16 front, then 16 back) and 9
    /// enemy slots. SummonMonster and SummonEnemy index into them, so the lists must be built
    /// before the first summon.
    /// </summary>
    public List<CharacterPosition> monsterPosList = new List<CharacterPosition>();
    public List<CharacterPosition> enemyPosList = new List<CharacterPosition>();

    /// <summary>
    /// Origins of the monster grid and the enemy grid; ListSummonPosition adds the per-row and
    /// per-column offsets to these points.
    /// </summary>
    Vector3 initialPos = new Vector3(-0.15f, -0.44f, 1.5f);
    Vector3 enemyInitialPos = new Vector3(0.45f, -0.465f, 1.35f);
    float xinterval = 0.25f;       // for monster positioning
    float yinterval = 0.05f;       // for monster positioning
    float zinterval = 0.3f;        // for monster positioning
    int linesizex = 4;             // for monster positioning
    int linesizey = 4;             // for monster positioning

    /// <summary>
    /// Heals are capped at the missing HP so the current value never passes the max, and lethal
    /// damage clamps it at 0.
    /// </summary>
    double summonerMaxHP;
    public double summonerCurrentHP;
    /// <summary>
    /// Seconds since the last summon; Update resets it to 0 at each summon.
    /// </summary>
    float summonTimer;
    /// <summary>
    /// Seconds between summons on the normal path: 1 by default, or 0.01 while the speed spell flag
    /// is set.
    /// </summary>
    float requiredCastTime;

    public int stageValue = 1;
    public int currentWave = 1;
    /// <summary>
    /// A wave number above this starts the next stage. A wave equal to it on a stage divisible by
    /// five starts the final boss instead of a normal enemy.
    /// </summary>
    int maxWave = 10;

    /// <summary>
    /// Counters behind DecideUniqueID and DecideUniqueIDEnemy; InitializeGM resets both to 0.
    /// </summary>
    int uniqueID;
    int uniqueIDEnemy;
    public int selectedSpellBookID = 1;

    [SerializeField] private GameObject fireObject;
    [SerializeField] private GameObject waterObject;
    [SerializeField] private GameObject windObject;
    [SerializeField] private GameObject earthObject;
    /// <summary>
    /// Skill buttons 1 to 6 sit at indexes 1..6. The loops here start at 1, so index 0 is not read.
    /// </summary>
    [SerializeField] private GameObject[] skillObj = new GameObject[7];

    //regeneration skill
    bool regenerationFlag;
    /// <summary>
    /// Regeneration heals once every regenerationCap seconds, regenerationMax times, so one cast
    /// gives ten heals spread over 20 seconds.
    /// </summary>
    float regenerationTimer;
    float regenerationCap = 2f;
    int regenerationCount;
    int regenerationMax = 10;
    int regenerationValue;

    //attack boost skill
    [SerializeField] private bool atkBoostFlag;
    [SerializeField] private float atkBoostTimer;
    /// <summary>
    /// These caps are skill lengths in seconds. Start and UpgradeSkillDuration overwrite the
    /// defaults with the skill duration times boostSkillDuration.
    /// </summary>
    [SerializeField] private float atkBoostCap = 20f;

    //speed spell skill
    [SerializeField] private bool speedSpellFlag;
    [SerializeField] private float speedSpellTimer;
    [SerializeField] private float speedSpellCap = 30f;

    //gold rush skill
    [SerializeField] private bool goldRushFlag;
    [SerializeField] private float goldRushTimer;
    [SerializeField] private float goldRushCap = 40f;
    /// <summary>
    /// Percent of kill gold added while gold rush runs. It is 0 outside the skill, so the bonus
    /// term in the kill reward becomes zero.
    /// </summary>
    [SerializeField] private float goldRushValue;

    //critical boost skill
    [SerializeField] private bool critBoostFlag;
    [SerializeField] private float critBoostTimer;
    [SerializeField] private float critBoostCap = 40f;

    //monster parade skill
    [SerializeField] private bool monsParadeFlag;
    [SerializeField] private float monsParadeTimer;
    [SerializeField] private float monsParadeCap = 30f;
    /// <summary>
    /// Static, so it can be read without a GameManager reference; it is true only while monster
    /// parade runs.
    /// </summary>
    public static bool monsterParading;

    [SerializeField] bool heroBoostFlag;
    [SerializeField] float heroBoostTimer;
    [SerializeField] float heroBoostCap = 20f;

    [SerializeField] private GameObject initialCloudFar;
    [SerializeField] private GameObject initialCloudNear;
    [SerializeField] private GameObject[] cloudPrefabsFar = new GameObject[3];
    float cloudTimerFar;
    /// <summary>
    /// A far cloud is spawned every 120 seconds and a near cloud every 40. These timers run even
    /// while onGoing is false.
    /// </summary>
    float cloudTimerCapFar = 120f;
    Vector3 cloudInitialPosFar = new Vector3(2.24f, 0.35f, 9.5f);
    /// <summary>
    /// Vertical spawn range; Random.Range draws the cloud's Y between the min and the max.
    /// </summary>
    float cloudposYmaxFar = 0.4f;
    float cloudposYminFar = 0.3f;
    [SerializeField] private GameObject[] cloudPrefabsNear = new GameObject[3];
    float cloudTimerNear;
    float cloudTimerCapNear = 40f;
    Vector3 cloudInitialPosNear = new Vector3(2.24f, 0.65f, 9.5f);
    float cloudposYmaxNear = 0.7f;
    float cloudposYminNear = 0.6f;

    public GameObject damageTextObj;
    public GameObject critDamageText;
    public GameObject poisonTextObj;
    public GameObject goldTextObj;
    public GameObject gemTextObj;
    public GameObject healHPTextObj;
    public GameObject healMPTextObj;
    public GameObject damageTextObjPoison;
    public GameObject damageTextObjPoisonValue;
    public GameObject damageTextObjBlind;
    public GameObject damageTextObjCharm;
    public GameObject damageTextObjStun;
    public GameObject damageTextObjCurse;

    [SerializeField] private bool nightFlag;
    [SerializeField] private float nightTimer;
    /// <summary>
    /// Day and night last 70 seconds each, so a full cycle takes 140 seconds.
    /// </summary>
    float nightCap = 70f;
    [SerializeField] private bool dayFlag = true;
    [SerializeField] private float dayTimer;
    float dayCap = 70f;

    Color defaultColor = new Color(1f, 1f, 1f);
    Color skyNightColor = new Color(0.655f, 0.378f, 1f);
    Color stageNightColor = new Color(0.378f, 0.46f, 1f);
    Color cloudNightColor = new Color(0.491f, 0.562f, 1f);
    Color characterNightColor = new Color(0.863f, 0.882f, 1f);
    /// <summary>
    /// Length in seconds of every day and night colour tween.
    /// </summary>
    float nightChangeSpeed = 10f;
    [SerializeField] private GameObject stageSkyObj;
    private SpriteRenderer skyRenderer;
    [SerializeField] private GameObject stageStarObj;
    private SpriteRenderer starRenderer;
    [SerializeField] private GameObject stageMainObj;
    private SpriteRenderer stageRenderer;

    [SerializeField] private GameObject merchantObject;

    float testTimer;
    float speedTestTimer;

    [SerializeField] private GameObject[] evilEggMons = new GameObject[3];
    /// <summary>
    /// evilEggMonsPos[i] is the spawn point of evilEggMons[i]; golemMonsPos pairs with golemMons in
    /// the same way.
    /// </summary>
    Vector3[] evilEggMonsPos = new Vector3[] { new Vector3(0.9f, -0.39f, 2f), new Vector3(0.51f, -0.7f, 0.5f), new Vector3(0.36f, -0.37f, 1.35f) };
    [SerializeField] private GameObject[] golemMons = new GameObject[3];
    Vector3[] golemMonsPos = new Vector3[] { new Vector3(0.24f, -0.66f, 0f), new Vector3(0.62f, -0.65f, 0f), new Vector3(0.93f, -0.59f, 0f) };

    [SerializeField] private GameObject finalBossPrefab;
    private GameObject finalBossObj;
    private FinalBossBehavior finalBossBehav;
    /// <summary>
    /// True from StartFinalBoss until FinalBossDefeated. While it is true, kills go to
    /// FinalBossProgression instead of CheckWaveClear.
    /// </summary>
    private bool finalBossBattle;

    [SerializeField] private GameObject bgmManager;
    private AudioSource bgmSource;
    [SerializeField] private Image bgButton;
    [SerializeField] private Image seButton;
    /// <summary>
    /// Sprites 0 and 1 show music on and music off; sprites 2 and 3 show sound effects on and off.
    /// </summary>
    [SerializeField] private Sprite[] soundSettingsImage = new Sprite[4];

    public int chestCount;
    public int chestLimit;
    public bool chestFlag;

    public bool autoSummonFlag;
    /// <summary>
    /// Remaining seconds of timed auto summon. It is saved to "AUTOTIMER" every frame it runs, so
    /// the time left survives a restart.
    /// </summary>
    public float autoSummonTimer;
    public GameObject autoSummonTextObj;
    /// <summary>
    /// Set by manual summoning in SummonType2ON. Update summons while this flag or autoSummonFlag
    /// is true.
    /// </summary>
    bool summoning;

    [SerializeField] private Image testcircle;
    public GameObject shadowPrefab;
    public int bonusGoldValue;

    [SerializeField] private GameObject adfuriRewardObj;
    [SerializeField] private GameObject adfuriInterObj;
    public AdfurikunMovieRewardUtility adfuriRewardScript;
    AdfurikunMovieInterstitialUtility adfuriInterScript;
    [SerializeField] private Text interDebugText;
    int interstitialCount;
    public bool showInter;

    [SerializeField] private GameObject debugPanel;
    [SerializeField] private Text debugOngoingState;
    [SerializeField] private GameObject debugInterButtons;

    bool leveling;

    /// <summary>
    /// Amount the knight subtracts from each enemy hit on the summoner. Values below 1 switch the
    /// block off.
    /// </summary>
    public double knightDEF;
    private Animator knightAnimator;
    int dpsValue;
    public int finalDPS;
    float dpsTimer;

    /// <summary>
    /// Session counters. SaveStats adds them to the saved totals and then zeroes them.
    /// </summary>
    public float playTimer;
    public double totalGoldearnd;
    public int totalsummoned;
    public int totalenemieskilled;
    public int totalbosseskilled;

    /// <summary>
    /// Hero slots 1..6: slot 1 uses HealerBehavior, slot 2 is the knight, and slots 3 to 6 use
    /// HeroBehavior.
    /// </summary>
    [SerializeField] private GameObject[] heroObj = new GameObject[7];

    

    void Start()
    {
        // Components are looked up first because every later step (fade, HP bar, first wave) calls
        // into uiManager or charaDB.
        adfuriInterScript = adfuriInterObj.GetComponent<AdfurikunMovieInterstitialUtility>();
        adfuriRewardScript = adfuriRewardObj.GetComponent<AdfurikunMovieRewardUtility>();
        Screen.orientation = ScreenOrientation.Portrait;
        uiManager = uiObject.GetComponent<UIManager>();
        uiManager.Fadein();
        charaDB = this.gameObject.GetComponent<CharaDB>();

        newGold = 0;
        gem = 0;

        bgmSource = bgmManager.GetComponent<AudioSource>();
        // PlayerPrefs.GetInt returns 0 for a missing key, so a new player starts with music and
        // sound effects on.
        int bgState = PlayerPrefs.GetInt("BGSTATE");
        if (bgState == 0)
        {
            PlayBG();
        }
        else
        {
            MuteBG();
        }
        int seState = PlayerPrefs.GetInt("SESTATE");
        if (seState == 0)
        {
            PlaySE();
        }
        else
        {
            MuteSE();
        }
        // Must run before StartWave below, because SummonEnemy picks its slot from enemyPosList.
        ListSummonPosition();

        chestCount = PlayerPrefs.GetInt("CHESTCOUNT");
        chestLimit = PlayerPrefs.GetInt("CHESTLIMIT");
        chestFlag = false;

        skyRenderer = stageSkyObj.GetComponent<SpriteRenderer>();
        starRenderer = stageStarObj.GetComponent<SpriteRenderer>();
        stageRenderer = stageMainObj.GetComponent<SpriteRenderer>();

        summonerAnimator = summonerObject.GetComponent<Animator>();
        summonerRenderer = summonerObject.GetComponent<SpriteRenderer>();
        magicCircleRenderer = magicCircle.GetComponent<SpriteRenderer>();
        // A zero-length fade hides the magic circle at once.
        magicCircleRenderer.DOFade(0f, 0f);

        // The summoner entry is added before any enemy can attack, since EnemyAttackCalculation
        // reads summonerList[0].
        summonerList.Add(new BattleSummoner("Summoner", 0, null));
        double summonerInitialHP = charaDB.summonerHP;
        SetSummonerStatus(summonerInitialHP, 0);

        // Heroes 1 to heroUnlockState are activated; when heroUnlockState is 0, none are.
        for (int i = 1; i <= charaDB.heroUnlockState; i++)
        {
            HeroSetting(i);
        }
        // Skill buttons likewise: every unlocked skill up to skillUnlockState is activated.
        for (int i = 1; i <= charaDB.skillUnlockState; i++)
        {
            SkillSetting(i);
        }

        // InitializeGM fades the circle renderer, so it has to run after that renderer is fetched
        // above.
        InitializeGM();
        onGoing = true;
        currentWave = 1;
        // A stored 0, which is also what a missing key returns, means no progress, so stage and
        // wave fall back to 1.
        stageValue= PlayerPrefs.GetInt("STAGE");
        if (stageValue == 0)
        {
            stageValue = 1;
        }        
        currentWave = PlayerPrefs.GetInt("WAVE");
        if (currentWave == 0)
        {
            currentWave = 1;
        }
        // Loading at the boss wave, or with the saved leveling flag, puts the player back on wave
        // 9 in leveling mode. There WaveProgression stops advancing the wave until EnterBoss
        // clears the mode, and the boss button offers that exit. Example: a saved wave of 10
        // becomes wave 9 with leveling set.
        if (currentWave == maxWave || PlayerPrefs.GetInt("LEVELING") == 1)
        {
            leveling = true;
            currentWave = 9;
            uiManager.ShowBossButton();
        }
        // Only one enemy is summoned per wave; the next one comes from CheckWaveClear once
        // enemyList is empty.
        StartWave(stageValue, currentWave);
        newGold = GameInformation.LoadGold();
        uiManager.DisplayGoldText(FormatNumberDouble(newGold));
        gem = GameInformation.LoadGem();
        uiManager.DisplayGemText(gem);
        uiManager.DisplayStageText(stageValue, currentWave);

        // The clouds placed in the scene drift left at constant speed and are destroyed when they
        // arrive. Later clouds come from the two Create calls here and from the timers in Update.
        initialCloudFar.transform.DOMoveX(-2.24f, 120f).SetEase(Ease.Linear).OnComplete(DestroyInitialCloudFar);
        initialCloudNear.transform.DOMoveX(-2.24f, 40f).SetEase(Ease.Linear).OnComplete(DestroyInitialCloudNear);
        CreateNewCloudFar();
        CreateNewCloudNear();

        // Durations scale with boostSkillDuration, for example 20 seconds times 1.5 gives 30.
        // UpgradeSkillDuration sets the same values again through InitialBoostSetUp.
        atkBoostCap = charaDB.skilldatabase[1].duration * charaDB.boostSkillDuration;
        speedSpellCap = charaDB.skilldatabase[2].duration * charaDB.boostSkillDuration;
        goldRushCap = charaDB.skilldatabase[3].duration * charaDB.boostSkillDuration;
        critBoostCap = charaDB.skilldatabase[4].duration * charaDB.boostSkillDuration;
        monsParadeCap = charaDB.skilldatabase[5].duration * charaDB.boostSkillDuration;
        heroBoostCap = charaDB.skilldatabase[6].duration * charaDB.boostSkillDuration;

        // Percent added to every kill reward in PlayerAttackCalculation and PoisonCalculation.
        bonusGoldValue = PlayerPrefs.GetInt("BONUSGOLD");

        playTimer = 0f;
        totalGoldearnd = 0;
        totalsummoned = 0;
        totalenemieskilled = 0;
        totalbosseskilled = 0;

        // Applies the saved upgrade boosts to hero crit rate, skill cooldowns and durations, and
        // the merchant interval.
        InitialBoostSetUp();

        double lv = 300;
        double lv2 = lv - 1;
        double cost = 100 * Math.Pow(1.12, lv - 1) + (lv - 1) * 100;
        double cost2 = 100 * Math.Pow(1.12, lv2 - 1) + (lv2 - 1) * 100;
        double costgap = cost - cost2;
        Debug.Log(FormatNumberDouble(cost) + "   " + FormatNumberDouble(cost2) + "   " + FormatNumberDouble(costgap));
        Debug.Log(cost + "   " + cost2 + "   " + costgap);
        Debug.Log(Math.Floor(cost) + "   " + Math.Floor(cost2) + "   " + Math.Floor(costgap));
        Debug.Log(FormatNumberDouble(Math.Floor(cost)) + "   " + FormatNumberDouble(Math.Floor(cost2)) + "   " + FormatNumberDouble(Math.Floor(costgap)));
        // Resumes a timed auto summon that still had time left when the game last saved.
        CheckAutoSummonTimer();
    }
    double Clickerhero(double level)
    {
        return 10 * Math.Pow(1.05, level - 1) + (level - 1) * 10;
    }
    long LVTest1(double lv)
    {
        double cost = (10 * Math.Pow(1.2, lv - 1) + (lv - 1) * 10) * 5;
        return (long)cost;
    }
    long LVTest2(double lv)
    {
        double cost = lv * 20 + lv * lv * 10;
        return (long)cost;
    }
    long LVTest3(double lv)
    {
        double cost = (10 * Math.Pow(1.2, lv - 1) + (lv - 1) * 10) * 1;
        return (long)cost;
    }
    long LVTest4(double lv)
    {
        double cost = (10 * Math.Pow(1.19, lv - 1) + (lv - 1) * 10) * 1;
        return (long)cost;
    }
    /// <summary>
    /// Finds the largest power-of-thousand threshold the value reaches, divides by it, and prints
    /// two decimals with that threshold's suffix. Example: 1234567 reaches 1e6, becomes 1.234567
    /// and prints as "1.23 M"; 5e15 prints as "5.00 q". The tests run from the largest threshold
    /// down, so they must stay in descending order.
    /// </summary>
    public string FormatNumberDouble(double value)
    {
        if (value >= 1e63)
            return (value / 1e63).ToString("0.00") + " V";
        if (value >= 1e60)
            return (value / 1e60).ToString("0.00") + " Nov";
        if (value >= 1e57)
            return (value / 1e57).ToString("0.00") + " Octo";
        if (value >= 1e54)
            return (value / 1e54).ToString("0.00") + " Septe";
        if (value >= 1e51)
            return (value / 1e51).ToString("0.00") + " Sexd";
        if (value >= 1e48)
            return (value / 1e48).ToString("0.00") + " Quind";
        if (value >= 1e45)
            return (value / 1e45).ToString("0.00") + " Quat";
        if (value >= 1e42)
            return (value / 1e42).ToString("0.00") + " Tre";
        if (value >= 1e39)
            return (value / 1e39).ToString("0.00") + " D";
        if (value >= 1e36)
            return (value / 1e36).ToString("0.00") + " U";
        if (value >= 1e33)
            return (value / 1e33).ToString("0.00") + " d";
        if (value >= 1e30)
            return (value / 1e30).ToString("0.00") + " N";
        if (value >= 1e27)
            return (value / 1e27).ToString("0.00") + " O";
        if (value >= 1e24)
            return (value / 1e24).ToString("0.00") + " S";
        if (value >= 1e21)
            return (value / 1e21).ToString("0.00") + " s";
        if (value >= 1e18)
            return (value / 1e18).ToString("0.00") + " Q";
        if (value >= 1e15)
            return (value / 1e15).ToString("0.00") + " q";
        if (value >= 1e12)
            return (value / 1e12).ToString("0.00") + " T";
        if (value >= 1000000000f)
            return (value / 1000000000f).ToString("0.00") + " B";
        if (value >= 1000000f)
            return (value / 1000000f).ToString("0.00") + " M";
        if (value >= 1000f)
            return (value / 1000f).ToString("0.00") + " K";
        // Values under 1000, negatives included, are printed as they are, with no suffix.
        return value.ToString();
    }
    /// <summary>
    /// Groups the digits with separators, for example 1234567 becomes "1,234,567" under a culture
    /// that uses commas.
    /// </summary>
    public string FormatNumberOld(long value)
    {
        return value.ToString("#,0");
    }
    /// <summary>
    /// Resets the casting state: the cast timer, grimoire 1, a 1-second cast time, and both ID
    /// counters, so unique IDs start again from 1.
    /// </summary>
    void InitializeGM()
    {
        magicCircleRenderer.DOFade(0f, 0f);
        summonTimer = 0f;
        selectedGrimoireID = 1;
        requiredCastTime = 1f;
        uniqueID = 0;
        uniqueIDEnemy = 0;
    }
    /// <summary>
    /// Every timed effect here follows the same pattern. Its flag switches the timer on, the timer
    /// counts up by Time.deltaTime, and at the cap the effect is cleared and the timer reset. They
    /// all sit inside the onGoing check, so a pause freezes them instead of letting them run out.
    /// </summary>
    private void Update()
    {
        if (onGoing)
        {
            // Manual and auto summoning share one timer, so switching between them keeps the
            // progress already made.
            if (summoning || autoSummonFlag)
            {
                if (!speedSpellFlag)
                {
                    summonTimer += Time.deltaTime;
                    if (summonTimer >= requiredCastTime)
                    {
                        summonTimer = 0f;
                        SummonMonster();
                        uiManager.AutoSummonCircleSummoned();
                        MasterAudio.PlaySound("Mystical_EnergyGlow3");
                    }
                }
                else
                {
                    // During the speed spell the interval is fixed at 0.2 seconds, which is five
                    // summons per second, instead of requiredCastTime.
                    summonTimer += Time.deltaTime;
                    if (summonTimer >= 0.2f)
                    {
                        summonTimer = 0f;
                        SummonMonster();
                        uiManager.AutoSummonCircleSummoned();
                        MasterAudio.PlaySound("Mystical_EnergyGlow3");
                    }
                }                    
            }
            // The timed auto summon counts down while it summons, and ends when its time runs out.
            if (autoSummonFlag)
            {
                autoSummonTimer -= Time.deltaTime;
                uiManager.DisplayAutoSummonTimerText(autoSummonTimer);
                // Saving every frame keeps the stored remaining time current if the app closes in
                // the middle of a run.
                SaveAutoSummonTimer();
                if (autoSummonTimer <= 0f)
                {
                    EndAutoSummon();
                }
            }
            if (regenerationFlag)
            {
                regenerationTimer += Time.deltaTime;
                if (regenerationTimer >= regenerationCap)
                {
                    SummonerSkill1Regeneration();
                    regenerationTimer = 0f;
                    regenerationCount++;
                    if (regenerationCount >= regenerationMax)
                    {
                        regenerationFlag = false;
                    }
                }
            }
            if (atkBoostFlag)
            {
                atkBoostTimer += Time.deltaTime;
                // Attack boost only sets a flag that PlayerAttackCalculation reads, so ending it
                // needs no extra end call.
                if (atkBoostTimer >= atkBoostCap)
                {
                    atkBoostFlag = false;
                    atkBoostTimer = 0f;
                }
            }

            if (speedSpellFlag)
            {
                speedSpellTimer += Time.deltaTime;
                if (speedSpellTimer >= speedSpellCap)
                {
                    // Puts requiredCastTime back to 1 second.
                    SummonerSkill2SpeedSpellEnd();
                    speedSpellTimer = 0f;
                    speedSpellFlag = false;                   
                }
            }

            if (goldRushFlag)
            {
                goldRushTimer += Time.deltaTime;
                if (goldRushTimer >= goldRushCap)
                {
                    // Zeroes goldRushValue so kills stop paying the bonus percentage.
                    SummonerSkill3GoldRushEnd();
                    goldRushTimer = 0f;
                    goldRushFlag = false;                    
                }
            }

            if (critBoostFlag)
            {
                critBoostTimer += Time.deltaTime;
                if (critBoostTimer >= critBoostCap)
                {
                    SummonerSkill4CriticalBoostEnd();
                    critBoostTimer = 0f;
                    critBoostFlag = false;                    
                }
            }
            if (monsParadeFlag)
            {
                monsParadeTimer += Time.deltaTime;
                if(monsParadeTimer >= monsParadeCap)
                {
                    monsParadeFlag = false;
                    monsParadeTimer = 0f;
                    // The static flag is cleared together with the instance flag, so code reading
                    // GameManager.monsterParading sees the parade end.
                    monsterParading = false;
                }
            }
            if (heroBoostFlag)
            {
                heroBoostTimer += Time.deltaTime;
                if(heroBoostTimer >= heroBoostCap)
                {
                    heroBoostFlag = false;
                    heroBoostTimer = 0f;
                    // Ends the healer's and heroes' boost for every unlocked slot the start call
                    // boosted.
                    SummonerSkill6HeroBoostEnd();
                }
            }
            if (dayFlag)
            {
                dayTimer += Time.deltaTime;
                if (dayTimer >= dayCap)
                {
                    // When the day ends, the night tweens start and nightFlag is set, so objects
                    // spawned from then on are tinted at once. The night timer then runs until
                    // nightCap.
                    dayFlag = false;
                    dayTimer = 0f;
                    NightComesOn();
                    nightFlag = true;
                }
            }
            if (nightFlag)
            {
                nightTimer += Time.deltaTime;
                if (nightTimer >= nightCap)
                {
                    nightFlag = false;
                    nightTimer = 0f;
                    DayComesOn();
                    dayFlag = true;
                }
            }

        }
        // Clouds and play time keep advancing even while onGoing is false.
        cloudTimerFar += Time.deltaTime;
        if(cloudTimerFar >= cloudTimerCapFar)
        {
            CreateNewCloudFar();
            cloudTimerFar = 0f;
        }
        cloudTimerNear += Time.deltaTime;
        if (cloudTimerNear >= cloudTimerCapNear)
        {
            CreateNewCloudNear();
            cloudTimerNear = 0f;
        }
        playTimer += Time.deltaTime;
    }
    private void NightCloud()
    {
        GameObject[] clouds = GameObject.FindGameObjectsWithTag("Cloud");
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i].GetComponent<SpriteRenderer>().DOColor(cloudNightColor, nightChangeSpeed);
        }
    }
    /// <summary>
    /// Starts manual summoning. The buttons are guarded, the circle takes the auto-summon colour
    /// with alpha 0, and it then fades in over circleAppearSpeed seconds.
    /// </summary>
    public void SummonType2ON()  //auto summon
    {
        uiManager.ButtonGuardON();
        summoning = true;
        summonerAnimator.SetBool("AutoSummon", true);
        uiManager.SummonType2ON();
        magicCircleRenderer.color = new Color(uiManager.summonCircleAuto.r, uiManager.summonCircleAuto.g, uiManager.summonCircleAuto.b, 0f);
        magicCircleRenderer.DOFade(1f, circleAppearSpeed);
    }
    /// <summary>
    /// Stops manual summoning and fades the circle out; it also zeroes autoSummonTimer.
    /// </summary>
    public void SummonType2OFF()
    {
        uiManager.ButtonGuardOFF();
        uiManager.SummonType2OFF();
        summoning = false;
        autoSummonTimer = 0f;
        summonerAnimator.SetBool("AutoSummon", false);
        magicCircleRenderer.DOFade(0f, circleAppearSpeed);
    }
    /// <summary>
    /// Places one monster of a random unlocked type at a random slot and registers it in
    /// monsterList, and in goblinList for type 1. It tints the monster at night and adds a smoke
    /// effect chosen by the monster's charaSize.
    /// </summary>
    void SummonMonster()
    {
        //calculate monster position
        int summonPosition = 0;
        // The int overload of Random.Range excludes its upper bound, so slots 0..31 are drawn,
        // which matches the 32 entries ListSummonPosition builds. Slots are not reserved, so two
        // monsters can share one; the ±0.02 x jitter keeps them from overlapping exactly.
        summonPosition = UnityEngine.Random.Range(0, 32);
        float Xbit = UnityEngine.Random.Range(-0.02f, 0.02f);
        Vector3 characterPosition = new Vector3(monsterPosList[summonPosition].position.x + Xbit, monsterPosList[summonPosition].position.y, monsterPosList[summonPosition].position.z);
        GameObject characterObj = null;
        MonsterStatus monsterStatus = null;
        //decide type
        int monstertype = charaDB.grimUnlockState + 1;   //number of available grimoire types
        // The upper bound is exclusive. Example: grimUnlockState 3 gives a bound of 4, so type 1,
        // 2 or 3 is drawn.
        int type = UnityEngine.Random.Range(1, monstertype);
        characterObj = (GameObject)Instantiate(characterPrefabs[type], characterPosition, Quaternion.identity);
        monsterStatus = characterObj.GetComponent<MonsterStatus>();
        monsterStatus.CharacterBuild(type, false);
        // Records which grid slot the monster took.
        monsterStatus.positionID = summonPosition;
        
        string uniqueName = monsterStatus.uniqueName;
        monsterList.Add(new BattleMonster(uniqueName, characterObj, monsterStatus));
        if (type == 1)
        {
            goblinList.Add(uniqueName);
        }
        
        if (nightFlag)
        {
            // A zero-length tween applies the night tint at once, so the new monster matches the
            // darkened scene.
            characterObj.GetComponent<SpriteRenderer>().DOColor(characterNightColor, 0);
        }
        GameObject effectSmokeObj = null;
        if (charaDB.monsterdatabase[type].charaSize == Monster.size.Small)
        {
            // The smoke is placed 0.01 nearer in z than the monster. Sizes other than Small and
            // Midium get no smoke.
            effectSmokeObj = (GameObject)Instantiate(smokeSPrefab, new Vector3(characterPosition.x, characterPosition.y, characterPosition.z - 0.01f), Quaternion.identity);
            MasterAudio.PlaySound("Explo_Grenade_Smoke_Edit");
        }
        else if (charaDB.monsterdatabase[type].charaSize == Monster.size.Midium)
        {
            effectSmokeObj = (GameObject)Instantiate(smokeMPrefab, new Vector3(characterPosition.x, characterPosition.y, characterPosition.z - 0.01f), Quaternion.identity);
            MasterAudio.PlaySound("Explo_Grenade_Incendiary");
            if (charaDB.monsterdatabase[type].smokeScale > 0f)
            {
                // A positive smokeScale overrides the smoke's x and y scale; a value of 0 keeps
                // the prefab's scale.
                effectSmokeObj.transform.localScale = new Vector3(charaDB.monsterdatabase[type].smokeScale, charaDB.monsterdatabase[type].smokeScale, 1f);
            }
        }
        
        totalsummoned++;
    }
    /// <summary>
    /// Returns 1..999 in turn. After 999 the counter reaches 1000 and resets to 1, so IDs repeat
    /// every 999 calls.
    /// </summary>
    public int DecideUniqueID()
    {
        uniqueID++;
        if(uniqueID >= 1000)
        {
            uniqueID = 1;
        }
        return uniqueID;
    }
    /// <summary>
    /// Enemy IDs use the same 1..999 wrap with their own counter.
    /// </summary>
    public int DecideUniqueIDEnemy()
    {
        uniqueIDEnemy++;
        if (uniqueIDEnemy >= 1000)
        {
            uniqueIDEnemy = 1;
        }
        return uniqueIDEnemy;
    }
    /// <summary>
    /// Picks one of the 9 enemy slots and jitters it by up to 0.02 in x and y. It builds the enemy
    /// from its data record, appends a BattleEnemy holding the enemy's full HP, tints it at night,
    /// and rolls the chest chance.
    /// </summary>
    public void SummonEnemy(Enemy enemy)
    {
        int summonPosition = UnityEngine.Random.Range(0, enemyPosList.Count);
        float Xbit = UnityEngine.Random.Range(-0.02f, 0.02f);
        float Ybit = UnityEngine.Random.Range(-0.02f, 0.02f);
        Vector3 characterPosition = new Vector3(enemyPosList[summonPosition].position.x + Xbit, enemyPosList[summonPosition].position.y + Ybit, enemyPosList[summonPosition].position.z);
        GameObject characterObj = (GameObject)Instantiate(enemyPrefab, characterPosition, Quaternion.identity);
        EnemyBehavior enemyBeh = characterObj.GetComponent<EnemyBehavior>();
        enemyBeh.CharacterBuild(enemy);
        string charaName = enemyBeh.charaName;
        double maxHP = enemy.charaHP;
        enemyList.Add(new BattleEnemy(charaName, maxHP, characterObj, enemyBeh));
        
        if (enemy.charaID == 151)
        {
            enemyList[0].isBlind = true;
            enemyList[0].isCharm = true;
            enemyList[0].isCurse = true;
            enemyList[0].isPoison = true;
            enemyList[0].isStun = true;
        }
        if (nightFlag)
        {
            characterObj.GetComponent<SpriteRenderer>().DOColor(characterNightColor, 0);
        }

        // The int overload returns 0..99 and the test is <=, so a chestChance of 2 succeeds on
        // rolls 0, 1 and 2, which is 3 in 100. This method only ever sets chestFlag to true.
        float chance = UnityEngine.Random.Range(0, 100);
        float chestChance = 2f + charaDB.boostChest;
        if (chance <= chestChance)
        {
            chestFlag = true;
        }
    }
    /// <summary>
    /// Negative values are also passed in to spend gold. Only gains of 1 or more count towards
    /// totalGoldearnd, so spending never lowers that stat. Gold is saved on every call.
    /// </summary>
    public void GetGold(double value)
    {
        newGold += value;
        GameInformation.SaveGold(newGold);
        uiManager.DisplayGoldText(FormatNumberDouble(newGold));
        if (value >= 1)
        {
            totalGoldearnd += value;
        }
    }
    public void GetGem(int value)
    {
        gem += value;
        GameInformation.SaveGem(gem);
        uiManager.DisplayGemText(gem);
    }
    /// <summary>
    /// Resolves one hit on the front enemy. Attack boost adds 20%, the curse scales by curseValue
    /// percent, a crit multiplies by (200 + boostCritDamage) percent, and a ±5% roll is applied
    /// before flooring. Example: atk 100 with boost gives 120; a crit with boostCritDamage 0 makes
    /// 240; a roll of 1.02 gives 244.8, floored to 244.
    /// </summary>
    public void PlayerAttackCalculation(double atk, float crit, int lv)
    {
        double attackValue = atk;
        if (atkBoostFlag)
        {
            attackValue = (atk * 120) / 100;
        }
        // A curse multiplies the damage by curseValue percent, 100 while the target is not cursed.
        attackValue = attackValue * enemyList[0].enemyBevaviour.curseValue / 100;
        // The int overload returns 0..99 and the test is <=, so crit 5 succeeds on six rolls in
        // 100. Crit boost adds 50 points to the parameter, which lasts only for this call.
        float critChance = UnityEngine.Random.Range(0, 100);
        if (critBoostFlag)
        {
            crit = crit + 50f;
        }
        bool crited = false;
        if (critChance <= crit)
        {
            attackValue = (attackValue * (200 + charaDB.boostCritDamage)) / 100;
            crited = true;
        }                        
        double randomValue = UnityEngine.Random.Range(0.95f, 1.05f);
        double finalDamage = attackValue * randomValue;
        finalDamage = Math.Floor(finalDamage);

        // Keeps a negative result from adding HP to the enemy.
        if (finalDamage <= 0)
        {
            finalDamage = 0;
        }
        enemyList[0].charaHP -= finalDamage;

        enemyList[0].enemyBevaviour.Damaged(finalDamage, crited);

        if (enemyList[0].charaHP <= 0)
        {
            // The kill reward reuses the damage roll. Example: charaGold 200 with bonusGoldValue
            // 10 gives 220; gold rush at 50 adds 110 for 330; a roll of 1.02 gives 336.6, floored
            // to 336.
            double rewardGold = enemyList[0].enemyBevaviour.charaGold * (100 + bonusGoldValue) / 100;
            double goldRushGold = (rewardGold / 100) * goldRushValue;
            rewardGold = rewardGold + goldRushGold;
            rewardGold = rewardGold * randomValue;
            rewardGold = Math.Floor(rewardGold);
            GetGold(rewardGold);
            enemyList[0].enemyBevaviour.ShowObtainedGoldText(FormatNumberDouble(rewardGold));
            enemyList[0].enemyBevaviour.Dead();
            // Removing the dead enemy empties enemyList for a single-enemy wave, which is the
            // condition CheckWaveClear tests.
            enemyList.RemoveAt(0);

            if (!finalBossBattle)
            {
                CheckWaveClear();
            }
            else
            {
                FinalBossProgression();
            }
        }
    }
    /// <summary>
    /// The hit roll works like the crit roll: accuracy 80 hits on rolls 0..80, which is 81 in 100.
    /// </summary>
    public void EnemyAttackCalculation(double atk, float accuracy, int lv)
    {
        float chance = UnityEngine.Random.Range(0, 100);
        if (chance <= accuracy)
        {
            float attackValue = UnityEngine.Random.Range(0.95f, 1.05f);
            double finalAttackValue = atk * attackValue;
            // Raises the hit to at least 1 before flooring, so every hit that lands starts at 1 or
            // more before the knight's defence.
            if (finalAttackValue <= 1)
            {
                finalAttackValue = 1;
            }
            finalAttackValue = Math.Floor(finalAttackValue);

            if (summonerList[0].charaName == "Summoner")
            {
                // Example: a hit of 50 against knightDEF 20 deals 30; against knightDEF 60 it
                // deals 0, and the 0 is still shown as damage text.
                if (knightDEF >= 1)
                {
                    knightAnimator.SetTrigger("AttackTrig");
                    finalAttackValue = finalAttackValue - knightDEF;
                    if (finalAttackValue <= 0)
                    {
                        finalAttackValue = 0;
                    }
                }
                summonerCurrentHP -= finalAttackValue;
                MasterAudio.PlaySound("Punch_Boxing_BodyHit01");
                uiManager.SummonerHPChange(summonerMaxHP, summonerCurrentHP, FormatNumberDouble(summonerCurrentHP));
                ShowSummonerDamageText(FormatNumberDouble(finalAttackValue));
                summonerObject.transform.DOPunchPosition(new Vector3(0.01f, 0f), 0.3f, 10, 1f).OnComplete(SummonerPositionReset);
                // On death, HP is clamped to 0, the summoner entry is removed, onGoing is cleared
                // to freeze Update, the game over panel opens, and the three sounds play staggered
                // by their delays. State that has to outlive the scene is then saved.
                if (summonerCurrentHP <= 0)
                {
                    summonerCurrentHP = 0;
                    uiManager.SummonerHPChange(summonerMaxHP, summonerCurrentHP, FormatNumberDouble(summonerCurrentHP));
                    summonerList.RemoveAt(0);
                    summonerAnimator.SetTrigger("DeadTrig");
                    onGoing = false;
                    uiManager.ShowGameOverPanel(stageValue);
                    MasterAudio.PlaySound("Book_Drop_Carpet01", 1f, null, 0.4f);
                    MasterAudio.PlaySound("Hit_DeepHugeChestThump2", 1f, null, 0.9f);
                    MasterAudio.PlaySound("Hit_Wood_DeepImpact2", 1f, null, 1.2f);
                    // Stores whether the player was in leveling mode, so the next Start restores
                    // wave 9 and the boss button.
                    if (leveling)
                    {
                        PlayerPrefs.SetInt("LEVELING", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("LEVELING", 0);
                    }
                    // Saves each skill's cooldown timer under the keys SKILLTIMER1 to SKILLTIMER6.
                    for (int i = 1; i <= 6; i++)
                    {
                        string skillString = "SKILLTIMER" + i.ToString();
                        float skillTimer = skillObj[i].GetComponent<SkillController>().skillTimer;
                        PlayerPrefs.SetFloat(skillString, skillTimer);
                    }
                    float merchantTimer = merchantObject.GetComponent<MechantBehavior>().hideTimer;   //merchant timer
                    PlayerPrefs.SetFloat("MERCHANT", merchantTimer);
                    SaveStats();
                }
            }
            else
            {

            }
        }
        else
        {
            // A missed attack shows "Miss" over the summoner and plays the swing sound.
            if (summonerList[0].charaName == "Summoner")
            {
                ShowSummonerDamageText("Miss");
            }
            else
            {

            }
            MasterAudio.PlaySound("Swish_Swing_Baseball_Bat3");
        }
    }

    /// <summary>
    /// Each status skill flags both the BattleEnemy entry and the front enemy's behaviour, and then
    /// calls the behaviour's effect and text methods.
    /// </summary>
    public void PlayerSkillBlind(int value)
    {
        enemyList[0].isBlind = true;
        enemyList[0].enemyBevaviour.isBlind = true;
        enemyList[0].enemyBevaviour.Blinded(value);
        enemyList[0].enemyBevaviour.ShowDamageTextBlind();
    }
    public void PlayerSkillPoison(int value)
    {
        enemyList[0].isPoison = true;
        enemyList[0].enemyBevaviour.isPoison = true;
        // Stores the per-tick poison amount on the front enemy; PoisonCalculation subtracts a tick
        // straight from that enemy's HP.
        enemyList[0].enemyBevaviour.poisonDamage = value;
        enemyList[0].enemyBevaviour.ShowDamageTextPoison();
    }
    /// <summary>
    /// A poison kill pays like a hit kill but without the random roll. Example: charaGold 200 with
    /// bonus 10 and no gold rush pays exactly 220.
    /// </summary>
    public void PoisonCalculation(int atk)
    {
        enemyList[0].charaHP -= atk;
        if (enemyList[0].charaHP <= 0)
        {
            double rewardGold = enemyList[0].enemyBevaviour.charaGold * (100 + bonusGoldValue) / 100;
            double goldRushGold = (rewardGold / 100) * goldRushValue;
            rewardGold = rewardGold + goldRushGold;
            GetGold(Math.Floor(rewardGold));
            enemyList[0].enemyBevaviour.ShowObtainedGoldText(FormatNumberDouble(Math.Floor(rewardGold)));
            enemyList[0].enemyBevaviour.Dead();
            enemyList.RemoveAt(0);
            if (!finalBossBattle)
            {
                CheckWaveClear();
            }
            else
            {
                FinalBossProgression();
            }
        }
    }
    public void PlayerSkillCharm(int value)
    {
        enemyList[0].isCharm = true;
        enemyList[0].enemyBevaviour.isCharm = true;
        enemyList[0].enemyBevaviour.Charmed(value);
        enemyList[0].enemyBevaviour.ShowDamageTextCharm();
    }
    public void PlayerSkillStun(float value)
    {
        enemyList[0].isStun = true;
        enemyList[0].enemyBevaviour.Stuned(value);
        // Invoke shows the stun text 0.3 seconds after the stun is applied.
        Invoke("ShowStunText", 0.3f);
    }
    void ShowStunText()
    {
        enemyList[0].enemyBevaviour.ShowDamageTextStun();
    }
    public void PlayerSkillEnchant(int value)
    {
        bool done = false;
        // This loop walks from the newest monster backwards to the first monster without the
        // enchant flag, flags it and adds the value to its enchantedATK. An empty monsterList
        // throws on the first access.
        int i = monsterList.Count - 1;
        while (!done)
        {
            if(!monsterList[i].monsStatus.isEnchant)
            {
                monsterList[i].isEnchant = true;
                monsterList[i].monsStatus.isEnchant = true;
                monsterList[i].monsStatus.enchantedATK += value;
                break;
            }
            else
            {
                i--;
                if(i < 0)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Uses the same backward scan as PlayerSkillEnchant with the war cry flag instead. It adds to
    /// the same enchantedATK, so both buffs can stack on one monster.
    /// </summary>
    public void PlayerSkillWarCry(int value)
    {
        bool done = false;
        int j = monsterList.Count - 1;
        while (!done)
        {
            if (!monsterList[j].monsStatus.isWarCried)
            {
                monsterList[j].isWarCry = true;
                monsterList[j].monsStatus.isWarCried = true;
                monsterList[j].monsStatus.enchantedATK += value;
                break;
            }
            else
            {
                j--;
                if (j < 0)
                {
                    break;
                }
            }
        }
    }
    public void PlayerSkillCurse(int value)
    {
        enemyList[0].isCurse = true;
        enemyList[0].enemyBevaviour.Cursed(value);
        enemyList[0].enemyBevaviour.ShowDamageTextCurse();
    }
    /// <summary>
    /// Only restarts the timer and sets the flag; PlayerAttackCalculation applies the 20% while the
    /// flag is on.
    /// </summary>
    public void SummonerSkill1ATKBoost()
    {
        atkBoostTimer = 0f;
        atkBoostFlag = true;
    }
    /// <summary>
    /// Casting again while regeneration runs resets the count, so ten new heals follow. The heal
    /// amount is read from skill 1's data.
    /// </summary>
    public void SummonerSkill1RegenerationStart()
    {
        regenerationTimer = 0f;
        regenerationCount = 0;
        regenerationFlag = true;
        regenerationValue = charaDB.skilldatabase[1].skillValue;
    }
    /// <summary>
    /// Heals the smaller of regenerationValue and the missing HP. Example: max 500, current 480,
    /// value 50 heals 20 and shows "+20".
    /// </summary>
    void SummonerSkill1Regeneration()
    {
        double heal = summonerMaxHP - summonerCurrentHP;
        double healValue = regenerationValue;
        if(heal < healValue)
        {
            healValue = heal;
        }
        summonerCurrentHP += healValue;
        Vector3 healPosition = new Vector3(-0.53f, -0.5f, 0.99f);
        Instantiate(waterObject, healPosition, Quaternion.identity);
        MasterAudio.PlaySound("Magic_Spell_Heal8");
        uiManager.SummonerHPChange(summonerMaxHP, summonerCurrentHP, FormatNumberDouble(summonerCurrentHP));
        ShowSummonerHealHPText(healValue.ToString());
    }
    /// <summary>
    /// The 0.01 cast time is kept by SetGrimoire while the flag is on; Update's speed branch
    /// summons every 0.2 seconds.
    /// </summary>
    public void SummonerSkill2SpeedSpellStart()
    {
        speedSpellTimer = 0f;
        requiredCastTime = 0.01f;
        speedSpellFlag = true;
    }
    void SummonerSkill2SpeedSpellEnd()
    {
        requiredCastTime = 1f;
    }
    /// <summary>
    /// Loads the bonus percentage from skill 3's data; kills add it until SummonerSkill3GoldRushEnd
    /// zeroes it.
    /// </summary>
    public void SummonerSkill3GoldRushStart()
    {
        goldRushTimer = 0f;
        goldRushFlag = true;
        goldRushValue = charaDB.skilldatabase[3].skillValue;
    }
    void SummonerSkill3GoldRushEnd()
    {
        goldRushValue = 0f;
    }
    /// <summary>
    /// While the flag is set, PlayerAttackCalculation adds 50 points to the crit chance.
    /// </summary>
    public void SummonerSkill4CriticalBoostStart()
    {
        critBoostTimer = 0f;
        critBoostFlag = true;       
    }
    void SummonerSkill4CriticalBoostEnd()
    {
    }
    /// <summary>
    /// Turns on both the static parade flag and the timer flag that Update counts against
    /// monsParadeCap.
    /// </summary>
    public void SummonerSkill5MonsterParadeStart()
    {
        monsterParading = true;
        monsParadeFlag = true;
        
    }
    public void SummonerSkill6HeroBoostStart()
    {
        heroBoostTimer = 0f;
        heroBoostFlag = true;
        // Hero slots 1 and 3 to 6 are boosted, those unlocked only (a locked hero has not started).
        // Slot 1 uses HealerBehavior, and slot 2, the knight, has no boost.
        if (charaDB.heroUnlockState >= 1) heroObj[1].GetComponent<HealerBehavior>().BoostStart();
        for (int i = 3; i <= charaDB.heroUnlockState; i++) heroObj[i].GetComponent<HeroBehavior>().BoostStart();
    }
    void SummonerSkill6HeroBoostEnd()
    {
        if (charaDB.heroUnlockState >= 1) heroObj[1].GetComponent<HealerBehavior>().BoostEnd();
        for (int i = 3; i <= charaDB.heroUnlockState; i++) heroObj[i].GetComponent<HeroBehavior>().BoostEnd();
    }
    /// <summary>
    /// Runs when the shake tween completes, so the summoner ends exactly at summonerPos.
    /// </summary>
    void SummonerPositionReset()
    {
        summonerObject.transform.position = summonerPos;
    }
    /// <summary>
    /// Builds the 32 monster slots as two 4×4 grids numbered 0..31, then the 9 enemy slots as a 3×3
    /// grid. Each row j steps down in y and back by 0.3 in z.
    /// </summary>
    void ListSummonPosition()
    {
        int number = 0;
        //front positions
        for (int i = 0; i < linesizex; i++)
        {
            for (int j = 0; j < linesizey; j++)
            {
                // Front slot formula, example i=1, j=2: x = -0.15 - 0.25 - 0.1 + 0.1 = -0.40, y =
                // -0.44 - 0.10 = -0.54, z = 1.5 - 0.6 = 0.9.
                float xvalue = initialPos.x + xinterval * i * -1f + 0.05f * j * -1f + 0.1f;
                float yvalue = initialPos.y + yinterval * j * -1f;
                float zvalue = initialPos.z + zinterval * j * -1f;
                Vector3 charaPosition = new Vector3(xvalue, yvalue, zvalue);
                monsterPosList.Add(new CharacterPosition(number, charaPosition));
                number++;
            }
        }
        //back positions
        for (int i = 0; i < linesizex; i++)
        {
            for (int j = 0; j < linesizey; j++)
            {
                // Back slots use the same formula without the +0.1, so each sits 0.1 further left
                // than its front twin; they take numbers 16..31.
                float xvalue = initialPos.x + xinterval * i * -1 + 0.05f * j * -1f;   
                float yvalue = initialPos.y + yinterval * j * -1f;       
                float zvalue = initialPos.z + zinterval * j * -1f;      
                Vector3 charaPosition = new Vector3(xvalue, yvalue, zvalue);
                monsterPosList.Add(new CharacterPosition(number, charaPosition));
                number++;
            }
        }
        //enemy positions
        int enemyNumber = 0;
        float xValueInterval = 0.07f;
        float yValueInterval = 0.05f;
        float zValueInterval = 0.3f;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Example i=2, j=1: x = 0.45 + 0.14 = 0.59, y = -0.465 - 0.05 = -0.515, z = 1.35 -
                // 0.3 = 1.05.
                float xvalue = enemyInitialPos.x + xValueInterval * i;
                float yvalue = enemyInitialPos.y + yValueInterval * j * -1;
                float zvalue = enemyInitialPos.z + zValueInterval * j * -1f;
                Vector3 enemyPosition = new Vector3(xvalue, yvalue, zvalue);
                enemyPosList.Add(new CharacterPosition(enemyNumber, enemyPosition));
                enemyNumber++;
            }
        }
    }
    Vector3 DecideMonsterPosition()
    {
        Vector3 initialposition = new Vector3(0, 0, 0);
        foreach (var p in monsterPosList)
        {
            if (!p.isActive)
            {
                initialposition = p.position;
                break;
            }
            
        }
        return initialposition;
    }
    /// <summary>
    /// Sets both max and current HP to hp and refreshes the HP bar.
    /// </summary>
    void SetSummonerStatus(double hp, int mp)
    {
        summonerMaxHP = hp;
        summonerCurrentHP = summonerMaxHP;
        uiManager.SummonerHPChange(summonerMaxHP, summonerCurrentHP, FormatNumberDouble(summonerCurrentHP));
    }
    /// <summary>
    /// Max HP jumps to newhp while current HP only gains hpplus, so missing HP stays missing.
    /// Example: 300 of 400 with newhp 450 and hpplus 50 becomes 350 of 450.
    /// </summary>
    public void LVUPSummoner(double newhp, int newmp, double hpplus, int mpplus)
    {
        summonerMaxHP = newhp;
        summonerCurrentHP += hpplus;
        uiManager.SummonerHPChange(summonerMaxHP, summonerCurrentHP, FormatNumberDouble(summonerCurrentHP));
    }
    /// <summary>
    /// Switching grimoire resets the cast time and keeps 0.01 while the speed spell runs. Outside
    /// timed auto summon it also recolours the circle and hides it at once.
    /// </summary>
    public void SetGrimoire(int value)
    {
        selectedGrimoireID = value;
        requiredCastTime = 1f;
        if (speedSpellFlag)
        {
            requiredCastTime = 0.01f;
        }
        if (!autoSummonFlag)
        {
            uiManager.ChangeCircleColor();
            magicCircleRenderer.color = summonCircleColorinStage;
            magicCircleRenderer.DOFade(0f, 0f);
        } 
    }
    /// <summary>
    /// Both circle setters do nothing during timed auto summon, so the auto-summon colour stays
    /// while it runs.
    /// </summary>
    public void InStageCircleColorSetSummon()
    {
        if (!autoSummonFlag)
        {
            magicCircleRenderer.color = summonCircleColorinStage;
            magicCircleRenderer.DOFade(0f, 0f);
        }
    }
    public void InStageCircleColorSetMagic()
    {
        if (!autoSummonFlag)
        {
            magicCircleRenderer.color = magicCircleColorinStage[selectedSpellBookID];
            magicCircleRenderer.DOFade(0f, 0f);
        }
    }
    void StartWave(int stage, int wave)
    {
        // CharaDB picks the enemy for this stage and wave, and SummonEnemy spawns it.
        Enemy nextTarget = charaDB.DecideEnemyID(stage, wave);
        SummonEnemy(nextTarget);
    }
    /// <summary>
    /// Example: stage 7, wave 10 becomes wave 11, which is above maxWave, so the wave goes to 1,
    /// stage 8 is saved, and HIGHESTSTAGE is raised if 8 exceeds it. In leveling mode the wave does
    /// not move, so the same wave repeats.
    /// </summary>
    void WaveProgression()
    {
        if (!leveling)
        {
            currentWave += 1;
        }
        if (currentWave > maxWave)
        {
            currentWave = 1;
            PlayerPrefs.SetInt("STAGE", stageValue + 1);
            stageValue += 1;
            //higheststage
            int highestStageValue = PlayerPrefs.GetInt("HIGHESTSTAGE");
            if (highestStageValue < stageValue)
            {
                PlayerPrefs.SetInt("HIGHESTSTAGE", stageValue);
            }
        }
        PlayerPrefs.SetInt("WAVE", currentWave);
        uiManager.DisplayStageText(stageValue, currentWave);
        // Example: stage 5 advancing from wave 9 to 10 meets both tests, so the final boss starts
        // instead of a normal enemy.
        if (stageValue % 5 == 0 && currentWave == maxWave)
        {
            StartFinalBoss();
        }
        else
        {
            StartWave(stageValue, currentWave);
        }
    }
    public void CheckWaveClear()
    {
        if (enemyList.Count == 0)
        {
            WaveProgression();
        }
    }
    /// <summary>
    /// Pauses play, guards every button, and spawns the boss at a fixed point. Its
    /// FinalBossBehavior is kept for FinalBossProgression.
    /// </summary>
    void StartFinalBoss()
    {
        onGoing = false;
        uiManager.AllButtonGuardOn();
        finalBossBattle = true;
        finalBossObj = (GameObject)Instantiate(finalBossPrefab, new Vector3(0.45f, -0.5f, 1f), Quaternion.identity);
        finalBossBehav = finalBossObj.GetComponent<FinalBossBehavior>();
    }
    void FinalBossProgression()
    {
        // Each kill during the boss battle pauses play again and lets the boss behaviour check its
        // state.
        onGoing = false;
        uiManager.AllButtonGuardOn();
        finalBossBehav.CheckBossState();
    }
    /// <summary>
    /// Play resumes only if the summoner still has at least 1 HP. CheckWaveClear then advances past
    /// wave 10 into the next stage when enemyList is empty, and the boss object is destroyed after
    /// one second.
    /// </summary>
    public void FinalBossDefeated()
    {
        finalBossBattle = false;
        if (summonerCurrentHP >= 1)
        {
            onGoing = true;
        }
        uiManager.AllButtonGuardOff();
        CheckWaveClear();
        Destroy(finalBossObj, 1f);
    }
    /// <summary>
    /// Spawns one of three far cloud prefabs at the right edge with a random height, tinted at once
    /// at night; CreateNewCloudNear does the same for the near layer.
    /// </summary>
    void CreateNewCloudFar()
    {
        int index = UnityEngine.Random.Range(0, 3);
        float YPosition = UnityEngine.Random.Range(cloudposYminFar, cloudposYmaxFar);
        Vector3 cloudPosition = new Vector3(cloudInitialPosFar.x, YPosition, cloudInitialPosFar.z);
        GameObject cloudObj = (GameObject)Instantiate(cloudPrefabsFar[index], cloudPosition, Quaternion.identity);
        if (nightFlag)
        {
            cloudObj.GetComponent<SpriteRenderer>().DOColor(cloudNightColor, 0);
        }
    }
    void CreateNewCloudNear()
    {
        int index = UnityEngine.Random.Range(0, 3);
        float YPosition = UnityEngine.Random.Range(cloudposYminNear, cloudposYmaxNear);
        Vector3 cloudPosition = new Vector3(cloudInitialPosNear.x, YPosition, cloudInitialPosNear.z);
        GameObject cloudObj = (GameObject)Instantiate(cloudPrefabsNear[index], cloudPosition, Quaternion.identity);
        if (nightFlag)
        {
            cloudObj.GetComponent<SpriteRenderer>().DOColor(cloudNightColor, 0);
        }
    }
    void DestroyInitialCloudFar()
    {
        Destroy(initialCloudFar);
    }
    void DestroyInitialCloudNear()
    {
        Destroy(initialCloudNear);
    }
   /// <summary>
   /// Creates a floating text under summonerCanvas. Local position and scale are set after
   /// parenting, so the text sits at the canvas origin at normal size.
   /// </summary>
   void ShowSummonerDamageText(string damageValue)
    {
        GameObject txtObj = (GameObject)Instantiate(damageTextObj, new Vector3(0f, 0f, 0f), Quaternion.identity);
        txtObj.transform.SetParent(summonerCanvas.transform);
        txtObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        txtObj.transform.localScale = new Vector3(1f, 1f, 1f);
        txtObj.GetComponent<FloatingText>().DisplayText(damageValue, 40f);
    }
    void ShowSummonerHealHPText(string damageValue)
    {
        GameObject txtObj = (GameObject)Instantiate(healHPTextObj, new Vector3(0f, 0f, 0f), Quaternion.identity);
        txtObj.transform.SetParent(summonerCanvas.transform);
        txtObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        txtObj.transform.localScale = new Vector3(1f, 1f, 1f);
        txtObj.GetComponent<FloatingText>().DisplayText("+" + damageValue, 40f);
    }
    void ShowSummonerHealMPText(string damageValue)
    {
        GameObject txtObj = (GameObject)Instantiate(healMPTextObj, new Vector3(0f, 0f, 0f), Quaternion.identity);
        txtObj.transform.SetParent(summonerCanvas.transform);
        txtObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        txtObj.transform.localScale = new Vector3(1f, 1f, 1f);
        txtObj.GetComponent<FloatingText>().DisplayText("+" + damageValue, 40f);
    }
    public void DisappearGoblin()
    {
        goblinList.RemoveAt(0);
    }
    /// <summary>
    /// Tints the sky, stage, summoner, merchant, clouds and every tagged character over
    /// nightChangeSpeed seconds, and fades the stars in.
    /// </summary>
    private void NightComesOn()
    {
        skyRenderer.DOColor(skyNightColor, nightChangeSpeed);
        starRenderer.DOFade(1f, nightChangeSpeed);
        stageRenderer.DOColor(stageNightColor, nightChangeSpeed);
        summonerRenderer.DOColor(characterNightColor, nightChangeSpeed);
        merchantObject.GetComponent<SpriteRenderer>().DOColor(characterNightColor, nightChangeSpeed);
        GameObject[] clouds = GameObject.FindGameObjectsWithTag("Cloud");
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i].GetComponent<SpriteRenderer>().DOColor(cloudNightColor, nightChangeSpeed);
        }
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
        for (int i = 0; i < monsters.Length; i++)
        {
            // Objects that are disappearing are skipped: the target colours have alpha 1, so
            // tinting them would cancel their fade-out.
            bool disappear = monsters[i].GetComponent<MonsterStatus>().isDisappearing;
            if (!disappear)
            {
                monsters[i].GetComponent<SpriteRenderer>().DOColor(characterNightColor, nightChangeSpeed);
            }
        }
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            bool disappear = enemies[i].GetComponent<EnemyBehavior>().isDisappearing;
            if (!disappear)
            {
                enemies[i].GetComponent<SpriteRenderer>().DOColor(characterNightColor, nightChangeSpeed);
            }
        }
        GameObject[] earthWalls = GameObject.FindGameObjectsWithTag("Wall");
        for (int i = 0; i < earthWalls.Length; i++)
        {
            bool disappear = earthWalls[i].GetComponent<Earth>().isDisappearing;
            if (!disappear)
            {
                earthWalls[i].GetComponent<SpriteRenderer>().DOColor(characterNightColor, nightChangeSpeed);
            }
        }
        GameObject[] followers = GameObject.FindGameObjectsWithTag("Followers");
        for (int i = 0; i < followers.Length; i++)
        {
            followers[i].GetComponent<SpriteRenderer>().DOColor(characterNightColor, nightChangeSpeed);
        }
        GameObject[] heros = GameObject.FindGameObjectsWithTag("Heroes");
        for (int i = 0; i < heros.Length; i++)
        {
            heros[i].GetComponent<SpriteRenderer>().DOColor(characterNightColor, nightChangeSpeed);
        }      
    }
    /// <summary>
    /// Reverses NightComesOn: everything tweens back to white, the stars fade out, and disappearing
    /// objects are skipped for the same reason.
    /// </summary>
    private void DayComesOn()
    {
        skyRenderer.DOColor(defaultColor, nightChangeSpeed);
        starRenderer.DOFade(0f, nightChangeSpeed);
        stageRenderer.DOColor(defaultColor, nightChangeSpeed);
        summonerRenderer.DOColor(defaultColor, nightChangeSpeed);
        merchantObject.GetComponent<SpriteRenderer>().DOColor(defaultColor, nightChangeSpeed);
        GameObject[] clouds = GameObject.FindGameObjectsWithTag("Cloud");
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i].GetComponent<SpriteRenderer>().DOColor(defaultColor, nightChangeSpeed);
        }
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
        for (int i = 0; i < monsters.Length; i++)
        {
            bool disappear = monsters[i].GetComponent<MonsterStatus>().isDisappearing;
            if (!disappear)
            {
                monsters[i].GetComponent<SpriteRenderer>().DOColor(defaultColor, nightChangeSpeed);
            }
        }
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            bool disappear = enemies[i].GetComponent<EnemyBehavior>().isDisappearing;
            if (!disappear)
            {
                enemies[i].GetComponent<SpriteRenderer>().DOColor(defaultColor, nightChangeSpeed);
            }
        }
        GameObject[] earthWalls = GameObject.FindGameObjectsWithTag("Wall");
        for (int i = 0; i < earthWalls.Length; i++)
        {
            bool disappear = earthWalls[i].GetComponent<Earth>().isDisappearing;
            if (!disappear)
            {
                earthWalls[i].GetComponent<SpriteRenderer>().DOColor(defaultColor, nightChangeSpeed);
            }
        }
        GameObject[] followers = GameObject.FindGameObjectsWithTag("Followers");
        for (int i = 0; i < followers.Length; i++)
        {
            followers[i].GetComponent<SpriteRenderer>().DOColor(defaultColor, nightChangeSpeed);
        }
        GameObject[] heros = GameObject.FindGameObjectsWithTag("Heroes");
        for (int i = 0; i < heros.Length; i++)
        {
            heros[i].GetComponent<SpriteRenderer>().DOColor(defaultColor, nightChangeSpeed);
        }
    }
    public void SceneLoadTitle()
    {
        // Scenes are loaded by name, so "Title" and "Main" have to be in the build settings.
        SceneManager.LoadScene("Title");
    }
    public void SceneLoadBattle()
    {
        SceneManager.LoadScene("Main");
    }
    /// <summary>
    /// Spends goldValue, restores full HP, re-adds the summoner entry and resumes play. The
    /// zero-length fades below make the summoner blink.
    /// </summary>
    public void Continue(double goldValue)
    {
        GetGold(-goldValue);
        summonerCurrentHP = summonerMaxHP;
        uiManager.SummonerHPChange(summonerMaxHP, summonerCurrentHP, FormatNumberDouble(summonerCurrentHP));
        summonerList.Add(new BattleSummoner("Summoner", 0, null));
        summonerAnimator.SetTrigger("ContinueTrig");
        onGoing = true;
        MasterAudio.PlaySound("Smash_MagicGlassBreak2_Edit");
        // With their delays these hide the summoner at 0.4, 0.8 and 1.2 seconds and show it at
        // 0.6, 1.0 and 1.4 seconds, ending visible.
        summonerRenderer.DOFade(0, 0).SetDelay(0.4f);
        summonerRenderer.DOFade(1, 0).SetDelay(0.6f);
        summonerRenderer.DOFade(0, 0).SetDelay(0.8f);
        summonerRenderer.DOFade(1, 0).SetDelay(1f);
        summonerRenderer.DOFade(0, 0).SetDelay(1.2f);
        summonerRenderer.DOFade(1, 0).SetDelay(1.4f);
    }
    /// <summary>
    /// Spawns the three evil egg monsters at fixed points, each with an endless yoyo y-scale tween
    /// to 1.02 over 1.5 seconds. They are not added to monsterList.
    /// </summary>
    public void SummonEvilEggMonsters()
    {
        for(int i = 0; i <= 2; i ++)
        {
            GameObject characterObj = (GameObject)Instantiate(evilEggMons[i], evilEggMonsPos[i], Quaternion.identity);
            characterObj.transform.DOScaleY(1.02f, 1.5f).SetLoops(-1, LoopType.Yoyo);
            if (nightFlag)
            {
                characterObj.GetComponent<SpriteRenderer>().DOColor(characterNightColor, 0);
            }
        }
    }
    public void SummonGolemMonsters()
    {
        for (int i = 0; i <= 2; i++)
        {
            GameObject characterObj = (GameObject)Instantiate(golemMons[i], golemMonsPos[i], Quaternion.identity);
            characterObj.transform.DOScaleY(1.02f, 1.5f).SetLoops(-1, LoopType.Yoyo);
            if (nightFlag)
            {
                characterObj.GetComponent<SpriteRenderer>().DOColor(characterNightColor, 0);
            }
        }
    }
    /// <summary>
    /// Destroys every object tagged "Followers", including those spawned by SummonEvilEggMonsters
    /// and SummonGolemMonsters if their prefabs carry that tag.
    /// </summary>
    public void DestroyFollowers()
    {
        GameObject[] heros = GameObject.FindGameObjectsWithTag("Followers");
        foreach(GameObject hero in heros)
        {
            Destroy(hero);
        }
    }
    /// <summary>
    /// Writes the cooldown timers of skills 1..6 to SKILLTIMER1..SKILLTIMER6, as the game over path
    /// does.
    /// </summary>
    public void SaveSkillTimer()
    {
        for (int i = 1; i <= 6; i++)
        {
            string skillString = "SKILLTIMER" + i.ToString();
            float skillTimer = skillObj[i].GetComponent<SkillController>().skillTimer;
            PlayerPrefs.SetFloat(skillString, skillTimer);
        }
    }
    /// <summary>
    /// Toggles music from the saved state; 0 means playing, so the first press on a new install
    /// mutes it.
    /// </summary>
    public void BGButton()
    {
        int bgState = PlayerPrefs.GetInt("BGSTATE");
        if (bgState == 0)
        {
            MuteBG();
        }
        else
        {
            PlayBG();
        }
        MasterAudio.PlaySound("Menu_Click24");
    }
    void PlayBG()
    {
        bgmSource.Play();
        bgButton.sprite = soundSettingsImage[0];
        PlayerPrefs.SetInt("BGSTATE", 0);
    }
    void MuteBG()
    {
        bgmSource.Stop();
        bgButton.sprite = soundSettingsImage[1];
        PlayerPrefs.SetInt("BGSTATE", 1);
    }
    public void SEButton()
    {
        // The bus is muted before the saved state is read; when the toggle switches sound on,
        // PlaySE unmutes it again.
        MasterAudio.MuteBus("SE");
        int seState = PlayerPrefs.GetInt("SESTATE");
        if (seState == 0)
        {
            MuteSE();
        }
        else
        {
            PlaySE();
        }
        MasterAudio.PlaySound("Menu_Click24");
    }
    void PlaySE()
    {
        MasterAudio.UnmuteBus("SE");
        seButton.sprite = soundSettingsImage[2];
        PlayerPrefs.SetInt("SESTATE", 0);
    }
    void MuteSE()
    {
        MasterAudio.MuteBus("SE");
        seButton.sprite = soundSettingsImage[3];
        PlayerPrefs.SetInt("SESTATE", 1);
    }
    public void FadeoutBGM()
    {
        // Fades the music source's volume to 0 over 0.6 seconds.
        bgmSource.DOFade(0f, 0.6f);
    }
    /// <summary>
    /// Adds time rather than setting it, so grants stack: 120 seconds left plus 300 gives 420.
    /// CheckAutoSummonTimer passes 0 to resume without adding any.
    /// </summary>
    public void StartAutoSummon(float timeVaule)
    {
        autoSummonTimer += timeVaule;
        autoSummonFlag = true;
        summonerAnimator.SetBool("AutoSummon", true);
        uiManager.AutoSummonCircleShine();
        magicCircleRenderer.color = new Color(uiManager.summonCircleAuto.r, uiManager.summonCircleAuto.g, uiManager.summonCircleAuto.b, 0f);
        magicCircleRenderer.DOFade(1f, circleAppearSpeed);
        MasterAudio.PlaySound("Magic_AirShieldOn");
    }

    /// <summary>
    /// Saves 0 so a restart does not resume the run, and resets the circle colour only after the
    /// fade-out completes.
    /// </summary>
    void EndAutoSummon()
    {
        summonerAnimator.SetBool("AutoSummon", false);
        uiManager.AutoSummonCircleOff();
        autoSummonFlag = false;
        autoSummonTimer = 0f;
        SaveAutoSummonTimer();
        magicCircleRenderer.DOFade(0f, circleAppearSpeed).OnComplete(ResetStageCircleColor);
    }
    
    void ResetStageCircleColor()
    {
        // The stage colour is set with alpha 0, so the circle stays hidden after the reset.
        magicCircleRenderer.color = new Color(summonCircleColorinStage.r, summonCircleColorinStage.g, summonCircleColorinStage.b, 0f);
    }
    /// <summary>
    /// Sets each of the six skill timers to 300 in the controllers and in PlayerPrefs.
    /// </summary>
    public void RefreshSkillTimer()
    {
        for (int i = 1; i <= 6; i++)
        {
            string skillString = "SKILLTIMER" + i.ToString();
            skillObj[i].GetComponent<SkillController>().skillTimer = 300;
            PlayerPrefs.SetFloat(skillString, 300);
        }
    }
    public void SaveAutoSummonTimer()
    {
        PlayerPrefs.SetFloat("AUTOTIMER", autoSummonTimer);
    }
    void CheckAutoSummonTimer()
    {
        // GetFloat returns 0 for a missing key, so auto summon resumes only if a positive time was
        // saved.
        autoSummonTimer = PlayerPrefs.GetFloat("AUTOTIMER");
        if(autoSummonTimer > 0f)
        {
            StartAutoSummon(0f);
        }
    }
    public void InterPlayButton()
    {
        // Plays the interstitial ad and sets portrait orientation again.
        adfuriInterScript.playMovieInterstitial();
        Screen.orientation = ScreenOrientation.Portrait;
    }
    public void InterStateButton()
    {
        // Shows "OK" in the debug text when an interstitial is ready to play, and "NO" otherwise.
        if (adfuriInterScript.isPreparedMovieInterstitial())
        {
            interDebugText.text = "OK";
        }
        else
        {
            interDebugText.text = "NO";
        }
    }
    public void PlayRewardAD()
    {
        // Plays the rewarded ad and sets portrait orientation again.
        adfuriRewardScript.playMovieReward();
        Screen.orientation = ScreenOrientation.Portrait;
    }
    /// <summary>
    /// Toggles the debug panel and shows whether play is running or paused.
    /// </summary>
    public void DebugButton()
    {
        debugPanel.SetActive(!debugPanel.activeSelf);
        if (onGoing)
        {
            debugOngoingState.text = "Ongoing";
        }
        else
        {
            debugOngoingState.text = "Pausing";
        }
    }
    public void DebugGold(int value)
    {
        // A value of 0 wipes all gold by spending the current amount.
        if(value == 0)
        {
            GetGold(-newGold);
        }
        else
        {
            GetGold(value);
        }
    }
    public void DebugGem(int value)
    {
        GetGem(value);
    }
    /// <summary>
    /// Changes stageValue only; it is not saved here, and the next stage clear stores stageValue +
    /// 1.
    /// </summary>
    public void DebugStage(int value)
    {
        stageValue += value;
    }
    public void DebugPause()
    {
        if (onGoing)
        {
            onGoing = false;
            debugOngoingState.text = "Pausing";
        }
        else
        {
            onGoing = true;
            debugOngoingState.text = "Ongoing";
        }
    }
    public void DebugDay()
    {
        // Puts the day one second short of its 70-second cap, so night starts about a second
        // later. DebugNight does the same for the night.
        dayTimer = 69f;
    }
    public void DebugNight()
    {
        nightTimer = 69f;
    }
    public void DebugReset()
    {
        // Deletes every PlayerPrefs key, including progress, gold, stats and sound settings.
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// With at least 1 second of auto summon left, the time is cut to 1 so it ends within a second;
    /// otherwise 300 seconds are granted.
    /// </summary>
    public void DebugAutoSummonOFF()
    {
        if(autoSummonTimer >= 1f)
        {
            autoSummonTimer = 1f;
        }
        else
        {
            StartAutoSummon(300f);
        }
        
    }
    public void DebugInterButtonHide()
    {
        debugInterButtons.SetActive(!debugInterButtons.activeSelf);
    }
    public void DebugTimeStop()
    {
        // At a time scale of 0, Time.deltaTime is 0, so every timer in Update stops.
        if(Time.timeScale == 0f)
        {
            Time.timeScale = 1f;
        }
        else
        {
            Time.timeScale = 0f;
        }
    }
    /// <summary>
    /// Leaves leveling mode and removes the current enemy; CheckWaveClear then advances the wave
    /// normally. Example: wave 9 on stage 10 becomes wave 10 and starts the final boss.
    /// </summary>
    public void EnterBoss()
    {
        leveling = false;
        enemyList[0].enemyBevaviour.EnterBOSS();
        enemyList.RemoveAt(0);
        CheckWaveClear();
    }
    /// <summary>
    /// Heals heroValue times a random 0.95–1.05, floored, at least 1, and capped at the missing HP.
    /// Example: heroValue 40, max 300, current 290 heals 10.
    /// </summary>
    public void HealSpell()
    {
        Vector3 healPosition = new Vector3(-0.53f, -0.5f, 0.99f);
        Instantiate(waterObject, healPosition, Quaternion.identity);
        double healValue = summonerMaxHP - summonerCurrentHP;
        double plusValue = UnityEngine.Random.Range(0.95f, 1.05f);
        double finalHealValue = Math.Floor(charaDB.herodatabase[1].heroValue * plusValue);
        if (finalHealValue < 1)
        {
            finalHealValue = 1;
        }
        if (healValue < finalHealValue)
        {
            finalHealValue = healValue;
        }
        summonerCurrentHP += finalHealValue;
        uiManager.SummonerHPChange(summonerMaxHP, summonerCurrentHP, FormatNumberDouble(summonerCurrentHP));
        ShowSummonerHealHPText(FormatNumberDouble(finalHealValue));
        MasterAudio.PlaySound("Magic_Spell_Heal8");
    }
    /// <summary>
    /// Activates a hero slot. For the knight it loads the defence and fetches the animator only
    /// when the defence is at least 1, and it tints the hero at night.
    /// </summary>
    public void HeroSetting(int heroid)
    {        
        heroObj[heroid].SetActive(true);
        if(heroid == 2)
        {
            knightDEF = charaDB.herodatabase[2].heroValue;
            if(knightDEF >= 1)
            {
                knightAnimator = heroObj[2].GetComponent<Animator>();
            }
        }
        if (nightFlag)
        {
            heroObj[heroid].GetComponent<SpriteRenderer>().DOColor(characterNightColor, 0);
        }
    }
    /// <summary>
    /// Shows skill button skillid; Start calls it for 1 to skillUnlockState.
    /// </summary>
    public void SkillSetting(int skillid)
    {
        skillObj[skillid].SetActive(true);
    }
    /// <summary>
    /// Applies an upgrade to an active hero: the knight reloads its defence and animator, heroes 3
    /// and up are upgraded, and slot 1 needs nothing here.
    /// </summary>
    public void HeroStatusSetting(int heroid)
    {
        if(heroid == 1)
        {
            
        }
        else if(heroid == 2)
        {
            knightDEF = charaDB.herodatabase[2].heroValue;
            knightAnimator = heroObj[2].GetComponent<Animator>();
        }
        else if(heroid >= 3)
        {
            heroObj[heroid].GetComponent<HeroBehavior>().UpgradeHero();
        }
    }
    /// <summary>
    /// Adds each session counter to its saved total and zeroes it, so repeated saves never count
    /// the same value twice. Example: saved "1500" plus 250 earned stores "1750".
    /// </summary>
    public void SaveStats()
    {
        float totalTime = PlayerPrefs.GetFloat("PLAYTIME");
        PlayerPrefs.SetFloat("PLAYTIME", totalTime + playTimer);
        playTimer = 0f;
        string totalGoldString = PlayerPrefs.GetString("TOTALGOLD");
        if (totalGoldString == string.Empty)
        {
            totalGoldString = "0";
        }
        // Total gold is stored as a string because PlayerPrefs has no double. The invariant
        // culture keeps the stored text readable across device locales, and an empty value counts
        // as 0.
        double totalGoldDouble = double.Parse(totalGoldString, CultureInfo.InvariantCulture);
        totalGoldDouble = totalGoldDouble + totalGoldearnd;
        PlayerPrefs.SetString("TOTALGOLD", totalGoldDouble.ToString(CultureInfo.InvariantCulture));
        totalGoldearnd = 0;

        int totalSummonNum = PlayerPrefs.GetInt("TOTALSUMMON");
        totalSummonNum = totalSummonNum + totalsummoned;
        PlayerPrefs.SetInt("TOTALSUMMON", totalSummonNum);
        totalsummoned = 0;
        
        int totalEnemiesValue = PlayerPrefs.GetInt("TOTALENEMY");
        totalEnemiesValue += totalenemieskilled;
        PlayerPrefs.SetInt("TOTALENEMY", totalEnemiesValue);
        totalenemieskilled = 0;

        int totalBossesValue = PlayerPrefs.GetInt("TOTALBOSS");
        totalBossesValue += totalbosseskilled;
        PlayerPrefs.SetInt("TOTALBOSS", totalBossesValue);
        totalbosseskilled = 0;
    }
    private void InitialBoostSetUp()
    {
        UpgradeHeroCritChance();
        UpgradeSkillCooldown();
        UpgradeSkillDuration();
        UpgradePeddlerInterval();
    }
    public void UpgradeHeroCritChance()
    {
        // Heroes 3 to 6 get a base crit rate of 3 plus the bought boost.
        heroObj[3].GetComponent<HeroBehavior>().critRate = 3 + charaDB.boostCritChance;
        heroObj[4].GetComponent<HeroBehavior>().critRate = 3 + charaDB.boostCritChance;
        heroObj[5].GetComponent<HeroBehavior>().critRate = 3 + charaDB.boostCritChance;
        heroObj[6].GetComponent<HeroBehavior>().critRate = 3 + charaDB.boostCritChance;
    }
    public void UpgradeSkillCooldown()
    {
        for(int i = 1; i <= 6; i++)
        {
            // Cooldown is the base value times the boost, for example 60 × 0.9 = 54.
            skillObj[i].GetComponent<SkillController>().skillCap = charaDB.skilldatabase[i].coolDown * charaDB.boostSkillCooldown;
        }
    }
    public void UpgradeSkillDuration()
    {
        atkBoostCap = charaDB.skilldatabase[1].duration * charaDB.boostSkillDuration;
        speedSpellCap = charaDB.skilldatabase[2].duration * charaDB.boostSkillDuration;
        goldRushCap = charaDB.skilldatabase[3].duration * charaDB.boostSkillDuration;
        critBoostCap = charaDB.skilldatabase[4].duration * charaDB.boostSkillDuration;
        monsParadeCap = charaDB.skilldatabase[5].duration * charaDB.boostSkillDuration;
        heroBoostCap = charaDB.skilldatabase[6].duration * charaDB.boostSkillDuration;

        // The same scaled durations are also pushed into each skill button's controller.
        for (int i = 1; i <= 6; i++)
        {
            skillObj[i].GetComponent<SkillController>().skillDurationTCap = charaDB.skilldatabase[i].duration * charaDB.boostSkillDuration;
        }
    }
    public void UpgradePeddlerInterval()
    {
        // The merchant's hide interval is 60 minus the boost, for example a boost of 10 gives 50.
        merchantObject.GetComponent<MechantBehavior>().hideCap = 60 - charaDB.boostPeddlerInterval;
    }
}
