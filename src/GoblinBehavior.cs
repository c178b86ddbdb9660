/*
 * Drives one goblin on top of its MonsterStatus component. While the game is on, Update runs two
 * clocks: one removes the goblin after 17 seconds, and the other makes it act every 4 seconds.
 * Each action looks at the first entry of the game manager's enemy list. It then either casts the
 * blinding skill or makes a normal attack whose power grows with the number of other goblins.
 * Start must run before any action, since every step reads monsterStatus.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class GoblinBehavior : MonoBehaviour {

    private MonsterStatus monsterStatus;

    private float appearanceCap = 17f;
    private float attackCap = 4f;
    public string targetName;
    public float appearanceTimer;
    public float attackTimer;
    public bool skill1Flag = true;

    /// <summary>
    /// Five percent of the base attack, fixed at Start. For atk 200 this is 10, added once per
    /// counted goblin.
    /// </summary>
    public double boostedATKValue;

    // Use this for initialization
    void Start()
    {
        monsterStatus = this.gameObject.GetComponent<MonsterStatus>();
        boostedATKValue = monsterStatus.atk * 5 / 100;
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
                    // While monsters parade, the clock is wound back by 4 seconds instead of
                    // removing the goblin, so the check repeats 4 seconds later; 17.0 becomes
                    // 13.0.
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

    // [スキル1] 目潰し：プレイヤーを盲目にする
    private void Skill1()
    {
        skill1Flag = false;
        monsterStatus.animator.SetTrigger("Skill1Trig");
        monsterStatus.gameManager.PlayerSkillBlind(monsterStatus.skill1Value);
        MasterAudio.PlaySound("Rock_Fall1");
    }

    // 相手ごとのデバフ分岐
    private void DecideTarget()
    {
        if (monsterStatus.gameManager.enemyList.Count == 0)
        {
            targetName = string.Empty;
            return;
        }

        targetName = monsterStatus.gameManager.enemyList[0].charaName;
        DecideMove();
    }

    // スキル使用と攻撃行動
    private void DecideMove()
    {
        bool blindState = monsterStatus.gameManager.enemyList[0].isBlind;

        // The blind skill fires only while skill1Flag is still set, and Skill1 clears it. If the
        // target is already blind, the goblin attacks and keeps the skill for a later turn.
        if (skill1Flag && !blindState)
        {
            Skill1();                                              // 1回目の攻撃前にスキル
        }
        else
        {
            Attack();                                               // 通常攻撃
        }
    }

    // プレイヤーへの通常攻撃
    private void Attack()
    {
        monsterStatus.animator.SetTrigger("AttackTrig");

        // ゴブリンの数×スキル2レベル分の攻撃力アップ
        int goblinCount = monsterStatus.gameManager.goblinList.Count - 1;
        // Worked example: 4 entries in goblinList give 3, and with skill2Value 2 the count is
        // capped at 2. With atk 200, enchantedATK 0 and a boost of 10, the hit is 200 + 10 × 2 =
        // 220.
        if (goblinCount > monsterStatus.skill2Value)
        {
            goblinCount = monsterStatus.skill2Value;
        }
        double calculatedValue;
        calculatedValue = monsterStatus.atk + monsterStatus.enchantedATK + (boostedATKValue * goblinCount);

        monsterStatus.gameManager.PlayerAttackCalculation((int)calculatedValue, monsterStatus.critRate, monsterStatus.lv);
        MasterAudio.PlaySound("Hit_KickPad1");
    }

    // 一定時間で画面外から消える
    private void DisappearMonster()
    {
        monsterStatus.gameManager.DisappearGoblin();
        monsterStatus.Disappear();
    }
}
