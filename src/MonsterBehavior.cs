/*
 * Defines the monster data record and the MonsterStatus component that each summoned monster
 * carries. CharacterBuild fills MonsterStatus from the shared character database, names the object
 * and fades the sprite in. Species scripts then read its attack, skill values and animator. Update
 * runs its own attack clock, so each monster attacks a few times on a widening interval and then
 * leaves unless monsters are parading. Disappear fades the sprite, releases the list entry and
 * position slot, and destroys the object.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

[System.Serializable]
public class Monster
{
    // 種族 共通　スモール／中型

    [System.Serializable]
    public enum size
    {
        Small,              // ゴブリン
        Midium,             // オーク
    }

    public int charaID;             // ID
    public string charaName;        // キャラクターの名称
    public int charaLV;             // キャラクターのレベル
    public double charaATK;         // キャラクターの攻撃力
    public float charaATKDelay;     // ダメージ発動までのタイミング
    public size charaSize;          // キャラクターのサイズ
    public float charaHight;        // タップした時に表示する位置の高さ
    public float atkFactor;         // 次LV上限値の計算倍率
    public int nextGoldFactor1;     // 次レベル出現時の獲得ゴールド倍率に対する、このレベルの値
    public int nextGoldFactor2;     // 次レベル出現時の獲得ゴールド倍率に対する、次の値
    public float smokeScale;        // 召喚時の煙表示倍率

    //コンストラクタ
    public Monster(int id, string name, int lv, double atk, float atkDelay, size csize, float hight, float atkfac,
        int goldfac1, int goldfac2, float smoke)
    {
        charaID = id;
        charaName = name;
        charaLV = lv;
        charaATK = atk;
        charaATKDelay = atkDelay;
        charaSize = csize;
        charaHight = hight;
        atkFactor = atkfac;
        nextGoldFactor1 = goldfac1;
        nextGoldFactor2 = goldfac2;
        smokeScale = smoke;
    }
}

/// <summary>
/// Start does nothing; gameManager, animator and spriteRenderer are assigned in CharacterBuild,
/// which Update and Attack rely on.
/// </summary>
public class MonsterStatus : MonoBehaviour {

    public GameManager gameManager;
    public SpriteRenderer spriteRenderer;
    public Animator animator;

    private int id;
    public string uniqueName;
    public int lv;
    public double atk;
    public int skill1LV;
    public int skill1Value;
    public int skill2LV;
    public int skill2Value;
    public int attackCount;
    public int positionID;
    public int critRate;
    public bool isWarCried = false;
    public bool isEnchant;
    public int enchantedATK;
    public bool isDisappearing;

    public int attackCountCap = 3;
    public float attackTimerCap = 1.8f;
    private float alfa = 1f;
    private float fadespeed = 0.04f;
    public float attackTimer;
    public float damageDelay;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (GameManager.onGoing)
        {
            // 徐々に薄くして消す
            if (isDisappearing)
            {
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alfa);
                // alfa drops by 0.04 per frame, so the sprite reaches zero alpha after 25 frames
                // regardless of elapsed time.
                alfa -= fadespeed;
            }

            // 攻撃
            attackTimer += Time.deltaTime;
            if (attackTimer >= attackTimerCap)
            {
                DecideTarget();
                attackTimer = 0f;
            }
        }
    }

    // 攻撃を仕掛けるかどうか判定
    private void DecideTarget()
    {
        if (gameManager.enemyList.Count == 0)
        {
            return;
        }

        animator.SetTrigger("AttackTrig");
        Invoke("Attack", damageDelay);
    }

    // プレイヤーに攻撃
    private void Attack()
    {
        if (gameManager.summonerCurrentHP >= 1)
        {
            attackCount++;
            // The first two hits each widen the interval by 0.4 seconds, taking it from 1.8 to 2.2
            // to 2.6. From the third hit on, the monster leaves one second later unless monsters
            // are parading.
            if (attackCount <= 2)
            {
                attackTimerCap += 0.4f;
            }
            else if (!GameManager.monsterParading)
            {
                Invoke("Disappear", 1f);
            }
            gameManager.PlayerAttackCalculation(atk, critRate, lv);
            MasterAudio.PlaySound("Hit_KickPad1");
        }
    }

    // キャラの新規作成
    public void CharacterBuild(int charaID, bool critMons)
    {
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        // Fades to zero at once so the later 0.6-second fade starts from invisible.
        spriteRenderer.DOFade(0f, 0f);

        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        animator = GetComponent<Animator>();

        // 固有ID
        int uniqueID = gameManager.DecideUniqueID();
        // Appending the ID from DecideUniqueID keeps names apart when several monsters share a
        // species name.
        uniqueName = gameManager.charaDB.monsterdatabase[charaID].charaName + uniqueID.ToString();

        this.gameObject.name = uniqueName;
        lv = gameManager.charaDB.monsterdatabase[charaID].charaLV;
        atk = gameManager.charaDB.monsterdatabase[charaID].charaATK;
        critRate = 3 + gameManager.charaDB.boostCritChance;
        damageDelay = gameManager.charaDB.monsterdatabase[charaID].charaATKDelay;
        // Skill levels and values come from charadatabase, a different table from monsterdatabase,
        // indexed by the same charaID.
        skill1LV = gameManager.charaDB.charadatabase[charaID].charaSkill1LV;
        skill1Value = gameManager.charaDB.charadatabase[charaID].charaSkill1Value;
        skill2LV = gameManager.charaDB.charadatabase[charaID].charaSkill2LV;
        skill2Value = gameManager.charaDB.charadatabase[charaID].charaSkill2Value;
        isEnchant = false;
        isWarCried = false;
        isDisappearing = false;

        // ATK0の場合は1にする
        if (atk == 0)
        {
            // Raises a zero database attack to 1, so a zero never reaches the damage call.
            atk = 1;
        }
        spriteRenderer.DOFade(1f, 0.6f);
    }

    // 画面外に消える
    public void Disappear()
    {
        isDisappearing = true;
        MasterAudio.PlaySound("Menu_Backup02");
        // Removes its own entry, so monsters may disappear in any order.
        gameManager.monsterList.RemoveAll(m => m.monsStatus == this);
        // positionID decides which slot is freed, so it has to be set before this runs.
        gameManager.monsterPosList[positionID].isActive = false;
        // The 0.5-second stretch finishes before the object is destroyed at 0.6 seconds.
        transform.DOScaleY(1.5f, 0.5f);
        Destroy(this.gameObject, 0.6f);
    }
}
