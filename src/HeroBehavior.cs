/*
 * Holds hero data and drives a hero in battle. Hero is a plain record of one hero's level, damage,
 * speed and delay. HeroBehavior picks its record by the GameObject name at Start. Then every
 * moveTimerCap seconds, if any enemy is listed, it plays the attack animation and sends its damage
 * to the game manager after damageDelay seconds. Upgrade and boost calls reread the shared hero
 * database, so they reflect its current values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

[System.Serializable]
public class Hero
{
    public int heroID;              // ID
    public string heroName;         // ヒーローの名称
    public int heroLV;              // レベル
    public double heroValue;        // ダメージ値[ダメージ/秒]
    public float heroSpeed;         // 速度[秒]
    public float heroDamageDelay;   // 効果発動のタイミング

    public Hero(int id, string name, int lv, double value, float speed, float delay)
    {
        heroID = id;
        heroName = name;
        heroLV = lv;
        heroValue = value;
        heroSpeed = speed;
        heroDamageDelay = delay;
    }
}
public class HeroBehavior : MonoBehaviour {

    [SerializeField]
    private GameObject gmObj;
    private GameManager gameManager;
    private Animator animator;

    private int heroID;
    public int lv;
    public double atkValue;
    public int critRate;
    public float moveTimer;
    public float moveTimerCap = 6f;
    public float damageDelay;

    // Use this for initialization
    void Start ()
    {
        gameManager = gmObj.GetComponent<GameManager>();
        animator = this.gameObject.GetComponent<Animator>();

        HeroBuild();
    }

    private void HeroBuild()
    {
        string heroName = gameObject.name;
        // Only these four names set an ID from 3 to 6; any other name leaves heroID at 0 and reads
        // entry 0.
        if (heroName == "Warrior") { heroID = 3; }
        else if (heroName == "Hunter") { heroID = 4; }
        else if (heroName == "Wizard") { heroID = 5; }
        else if (heroName == "Assasin") { heroID = 6; }

        lv = gameManager.charaDB.herodatabase[heroID].heroLV;
        atkValue = gameManager.charaDB.herodatabase[heroID].heroValue;
        // Base critical chance of 3 plus the database boost, so a boost of 2 gives 5.
        critRate = 3 + gameManager.charaDB.boostCritChance;
        damageDelay = gameManager.charaDB.herodatabase[heroID].heroDamageDelay;
        moveTimerCap = gameManager.charaDB.herodatabase[heroID].heroSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.onGoing)
        {
            moveTimer += Time.deltaTime;
            if (moveTimer >= moveTimerCap)
            {
                moveTimer = 0;
                DecideTarget();
            }
        }
    }

    // 攻撃先を選択
    private void DecideTarget()
    {
        if (gameManager.enemyList.Count == 0)
        {
            return;
        }
        animator.SetTrigger("AttackTrig");
        Invoke("Attack", damageDelay);
    }

    // 通常攻撃
    private void Attack()
    {
        if (gameManager.summonerCurrentHP >= 1)
        {
            // The HP check runs when the delayed hit lands, so a hit queued before the summoner
            // fell to 0 deals nothing.
            gameManager.PlayerAttackCalculation(atkValue, critRate, lv);
        }
    }

    // ヒーローのレベルアップ
    public void UpgradeHero()
    {
        // Only level and attack are reread here. Speed and delay keep their current values until
        // BoostStart or BoostEnd reload them.
        lv = gameManager.charaDB.herodatabase[heroID].heroLV;
        atkValue = gameManager.charaDB.herodatabase[heroID].heroValue;
    }

    // スキル強化の開始
    public void BoostStart()
    {
        // Halved from the database value rather than the current one, so repeated BoostStart calls
        // stay at half; a speed of 6 gives 3.
        moveTimerCap = gameManager.charaDB.herodatabase[heroID].heroSpeed / 2;
        damageDelay = gameManager.charaDB.herodatabase[heroID].heroDamageDelay / 2;
        animator.speed = 2f;
    }

    // スキル強化の終了
    public void BoostEnd()
    {
        moveTimerCap = gameManager.charaDB.herodatabase[heroID].heroSpeed;
        damageDelay = gameManager.charaDB.herodatabase[heroID].heroDamageDelay;
        animator.speed = 1f;
    }
}
