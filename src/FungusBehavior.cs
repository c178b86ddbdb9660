/*
 * Drives one monster's actions while GameManager.onGoing is true: a 3.5-second timer picks an
 * action against the first entry of the enemy list, and a 16-second timer removes the monster. The
 * first action against an unpoisoned target is a one-time poison skill; every other action is a
 * normal attack fired 0.3 s after its animation trigger.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class FungusBehavior : MonoBehaviour {
    private MonsterStatus monsterStatus;
    public string targetName;
    public float appearanceTimer;
    public float attackTimer;
    private float appearanceCap = 16.0f;
    private float attackCap = 3.5f;

    /// <summary>
    /// Cleared by Skill1 and set back nowhere in this class, so the poison skill fires once unless
    /// another class resets it.
    /// </summary>
    public bool skill1Flag = true;

    void Start ()
    {
        monsterStatus = gameObject.GetComponent<MonsterStatus>();
    }

    void Update()
    {
        if(GameManager.onGoing)
        {
            // 出現しっぱなしのモンスターを消去する
            appearanceTimer += Time.deltaTime;
            if(appearanceTimer >= appearanceCap)
            {
                if(GameManager.monsterParading)
                {
                    // While monsters parade, removal is postponed: 16 drops to 12.5, so the check
                    // comes round again 3.5 s later.
                    appearanceTimer -= attackCap;
                }
                else
                {
                    DisappearMonster();
                    appearanceTimer = 0;
                }
            }

            // 3.5秒ごとに行動決定
            attackTimer += Time.deltaTime;
            if(attackTimer >= attackCap)
            {
                DecideTarget();
                attackTimer = 0;
            }
        }
    }

    /// <summary>
    /// 攻撃するターゲットを決める
    /// </summary>
    void DecideTarget()
    {
        // 画面上にプレイヤーがいない場合
        if(monsterStatus.gameManager.enemyList.Count == 0)
        {
            // With no enemies the turn is skipped, but attackTimer is still reset, so the next
            // check comes 3.5 s later.
            targetName = string.Empty;
            return;
        }
        DecideMove();
    }

    /// <summary>
    /// モンスターの挙動を決める
    /// </summary>
    void DecideMove()
    {
        bool isTargetPoison = monsterStatus.gameManager.enemyList[0].isPoison;
        if(skill1Flag && (!isTargetPoison))
        {
            Skill1();
        }
        else
        {
            monsterStatus.animator.SetTrigger("AttackTrig");
            Invoke("Attack", 0.30f);
        }
    }

    /// <summary>
    /// 通常攻撃
    /// </summary>
    void Attack()
    {
        // Enchanted ATK is added flat to the base ATK.
        double dmg = monsterStatus.atk + monsterStatus.enchantedATK;
        monsterStatus.gameManager.PlayerAttackCalculation(dmg, monsterStatus.critRate, monsterStatus.lv);
        MasterAudio.PlaySound("Hit_KickPad3");
    }

    /// <summary>
    /// 特殊技
    /// </summary>
    void Skill1()
    {
        skill1Flag = false;
        monsterStatus.animator.SetTrigger("Skill1Trig");
        // Poison strength is a percentage of ATK: atk 200 and skill1Value 25 give 50, and the int
        // cast below truncates any fraction.
        double val = monsterStatus.atk * monsterStatus.skill1Value / 100.0;
        monsterStatus.gameManager.PlayerSkillPoison((int)val);
        MasterAudio.PlaySound("Steam_Burst01");
    }

    /// <summary>
    /// モンスターを消去する
    /// </summary>
    void DisappearMonster()
    {
        monsterStatus.Disappear();
    }
}
