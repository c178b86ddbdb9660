/*
 * Drives one orc through its MonsterStatus. While the game is on, it is removed after 18 seconds
 * unless monsters are parading, and every 4 seconds it acts if an enemy is listed. The first
 * action raises its own critical chance. After that it makes normal attacks, and after every
 * second one its next action is a war cry, so the order runs skill, attack, attack, war cry,
 * attack, attack, war cry.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class OrcBehavior : MonoBehaviour {

    private MonsterStatus monsterStatus;
    
    private float appearanceCap = 18f;
    private float attackCap = 4f;
    public bool skill1Flag = true;
    public bool skill2Flag;
    public string targetName;
    public float appearanceTimer;
    public float attackTimer;
    private int skill2Count;
    public int boostedATK;

    // Use this for initialization
    void Start()
    {
        monsterStatus = this.gameObject.GetComponent<MonsterStatus>();

        skill1Flag = true;
        skill2Flag = false;

        boostedATK = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.onGoing)
        {
            // 一定時間で消える
            appearanceTimer += Time.deltaTime;
            if (appearanceTimer >= appearanceCap)
            {
                if (GameManager.monsterParading)
                {
                    // Parading winds the clock back 4 seconds, so the removal check repeats 4
                    // seconds later.
                    appearanceTimer -= attackCap;
                }
                else { 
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
            targetName = string.Empty;
            return;
        }

        DecideMove();
    }

    // スキル使用と攻撃行動
    private void DecideMove()
    {
        if (skill1Flag)
        {
            Skill1();                                               // 1回目の攻撃前にスキル
        }
        else if (!skill1Flag && skill2Flag)
        {
            Skill2();                                                   // ウォークライ
        }
        else
        {
            // ノーマル攻撃
            monsterStatus.animator.SetTrigger("AttackTrig");
            // The hit lands half a second after the animation trigger, through Invoke by name.
            Invoke("Attack", 0.5f);
        }
    }

    // プレイヤーへの通常攻撃
    private void Attack()
    {
        // boostedATK is set to 0 in Start and not changed in this file, so the sum here is atk
        // plus enchantedATK.
        double calculatedValue = monsterStatus.atk + monsterStatus.enchantedATK + boostedATK;
        monsterStatus.gameManager.PlayerAttackCalculation(calculatedValue, monsterStatus.critRate, monsterStatus.lv);

        skill2Count++;
        // Counts attacks since the last war cry; the second one sets the flag and restarts the
        // count.
        if (skill2Count >= 2)
        {
            skill2Flag = true;
            skill2Count = 0;
        }
        MasterAudio.PlaySound("Hit_SwordStabEarth_Rumble1");
    }

    // [スキル1]クリティカル
    private void Skill1()
    {
        skill1Flag = false;
        monsterStatus.animator.SetTrigger("Skill1Trig");
        // Added to the shared MonsterStatus value, and nothing in this file takes it away, so it
        // lasts for the orc's life; 3 plus a skill value of 10 gives 13.
        monsterStatus.critRate += monsterStatus.skill1Value;
        MasterAudio.PlaySound("Pickup_Misc10");
    }

    // [スキル2] ウォークライ
    private void Skill2()
    {
        skill2Flag = false;
        monsterStatus.animator.SetTrigger("Skill2Trig");
        monsterStatus.gameManager.PlayerSkillWarCry(monsterStatus.skill2Value);
        MasterAudio.PlaySound("Smash_MagicGlassBreak4");
    }

    // 一定時間で消える
    private void DisappearMonster()
    {
        monsterStatus.Disappear();
    }
}
