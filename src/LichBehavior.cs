/*
 * Drives one lich through its MonsterStatus on two clocks: it is removed after 17 seconds unless
 * monsters are parading, and it acts every 5 seconds while an enemy is listed. Its first action
 * curses the first enemy if that enemy is not already cursed. After that it alternates a normal
 * attack with a drain that enchants by a share of its attack, because each attack sets skill2Flag
 * and each drain clears it.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class LichBehavior : MonoBehaviour {

    private MonsterStatus monsterStatus;

    private float appearanceCap = 17f;
    private float attackCap = 5f;
    [SerializeField]
    private bool skill1Flag = true;
    [SerializeField]
    private bool skill2Flag;
    [SerializeField]
    private float appearanceTimer;
    [SerializeField]
    private float attackTimer;

    // Use this for initialization
    void Start () {
        monsterStatus = this.gameObject.GetComponent<MonsterStatus>();

        // These assignments override any values set in the inspector, so each lich starts with the
        // curse ready and the drain off.
        skill1Flag = true;
        skill2Flag = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (GameManager.onGoing)
        {
            // 一定時間で消える
            appearanceTimer += Time.deltaTime;
            if (appearanceTimer >= appearanceCap)
            {
                if (GameManager.monsterParading)
                {
                    appearanceTimer -= attackCap;
                }
                else
                {
                    DisappearMonster();
                    appearanceTimer = 0f;
                }
            }

            // 攻撃
            attackTimer += Time.deltaTime;
            if (attackTimer >= attackCap)
            {
                DecideTarget();
                attackTimer = 0f;
            }
        }
    }

    // 相手ごとのデバフ分岐
    private void DecideTarget()
    {
        if (monsterStatus.gameManager.enemyList.Count == 0)
        {
            return;
        }

        DecideMove();
    }

    // スキル使用と攻撃行動
    private void DecideMove()
    {
        bool curseState = monsterStatus.gameManager.enemyList[0].isCurse;

        if (skill1Flag && !curseState)
        {
            Skill1();                                                   // 1回目の攻撃前にスキル
        }
        else if (skill2Flag)
        {
            Skill2();                                                   // 魔力吸収
        }
        else
        {
            // ノーマル攻撃
            monsterStatus.animator.SetTrigger("AttackTrig");
            // The hit lands 0.3 seconds after the animation trigger, through Invoke by name.
            Invoke("Attack", 0.3f);
        }
    }

    // プレイヤーへの通常攻撃
    private void Attack()
    {
        double calculatedValue = monsterStatus.atk + monsterStatus.enchantedATK;

        // プレイヤーへダメージ計算
        monsterStatus.gameManager.PlayerAttackCalculation(calculatedValue, monsterStatus.critRate, monsterStatus.lv);
        skill2Flag = true;
        MasterAudio.PlaySound("Hit_MetalRodInsert3");
    }

    // [スキル1] 儀式：プレイヤーに呪い
    private void Skill1()
    {
        skill1Flag = false;
        monsterStatus.animator.SetTrigger("Skill2Trig");
        monsterStatus.gameManager.PlayerSkillCurse(monsterStatus.skill1Value);
        MasterAudio.PlaySound("Pickup_Magic10");
    }

    // [スキル2] 魔力吸収 プレイヤーの魔力を吸収して自身にエンチャント
    private void Skill2()
    {
        skill2Flag = false;
        monsterStatus.animator.SetTrigger("Skill1Trig");

        // 自身の攻撃力に対する割合を決定
        double calculatedValue;
        // atk is a double, so this is a plain percentage: atk 300 and skill2Value 20 give 60,
        // truncated to int when passed on.
        calculatedValue = monsterStatus.atk * monsterStatus.skill2Value / 100;

        monsterStatus.gameManager.PlayerSkillEnchant((int)calculatedValue);
        MasterAudio.PlaySound("Pickup_Magic03");
    }

    // 一定時間で画面外から消える
    private void DisappearMonster()
    {
        // Only MonsterStatus.Disappear is called here; the game manager gets no separate removal
        // call as the goblin's does.
        monsterStatus.Disappear();
    }
}
