/*
 * Runs one summoned troll while the game is running. It despawns after 18 s unless a monster
 * parade is active. Every 5.5 s it acts, but only if an enemy exists. First it does a stomp
 * (Skill1) that deals damage and may stun. After that it alternates the Attack and Skill2 steps,
 * because Attack sets skill2Flag and Skill2 clears it. Each action runs after a delay that follows
 * its animation trigger: 0.4 s, 0.6 s or 0.3 s.
 */
using UnityEngine;

public class TrollBehavior : MonoBehaviour
{
    private MonsterStatus monsterStatus;

    [SerializeField]
    private float appearanceTimer; // 出現時間タイマー
    private float appearanceCap = 18; // 出現時間(sec)
    [SerializeField]
    private float attackTimer; // 次の行動を判断するタイマー
    private float attackCap = 5.5f; // 行動間隔(sec)
    [SerializeField]
    private bool skill1Flag = true; // スキル1が撃てるかどうか
    [SerializeField]
    private bool skill2Flag; // スキル2が撃てるかどうか


    void Start()
    {
        monsterStatus = gameObject.GetComponent<MonsterStatus>();
        skill1Flag = true;
        skill2Flag = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.onGoing)
        {
            // 出現時間を過ぎたらデスポーン
            appearanceTimer += Time.deltaTime;
            if (appearanceTimer >= appearanceCap)
            {
                if (GameManager.monsterParading)
                {
                    // During a parade the timer drops back by 5.5 s. For example, 18.01 becomes
                    // 12.51, so despawn is checked again after another 5.5 s.
                    appearanceTimer -= attackCap;
                }
                else
                {
                    DisappearMonster();
                    appearanceTimer = 0;
                }
            }
            // 次の行動を決定するタイマー
            attackTimer += Time.deltaTime;
            if (attackTimer >= attackCap)
            {
                DecideTarget();
                attackTimer = 0;
            }
        }
    }

    private void DecideTarget()
    {
		if (monsterStatus.gameManager.enemyList.Count == 0)
		{
		    return;
		}

        DecideMove();
    }

    private void DecideMove()
    {
        // 行動パターンを決める
        if (skill1Flag) // スキル1
        {
            monsterStatus.animator.SetTrigger("Skill1Trig");
            // Invoke finds Skill1, Skill2 and Attack by their string names, so renaming those
            // methods breaks these calls.
            Invoke("Skill1", 0.4f);
        }
        else if (skill2Flag) // スキル2
        {
            monsterStatus.animator.SetTrigger("Skill2Trig");
            Invoke("Skill2", 0.6f);
        }
        else // 通常
        {
            monsterStatus.animator.SetTrigger("AttackTrig");
            Invoke("Attack", 0.3f);
        }
    }

    private void Attack()
    {
        double atk = monsterStatus.atk + monsterStatus.enchantedATK;
        monsterStatus.gameManager.PlayerAttackCalculation(atk, monsterStatus.critRate, monsterStatus.lv);
        skill2Flag = true;

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Hit_DeepEnergyImpact2");
    }

    private void Skill1()
    {
        // The last enemy may have been removed during the 0.4 second delay.
        if (monsterStatus.gameManager.enemyList.Count == 0)
        {
            // skill1Flag is still true here, so the stomp is tried again at the next action.
            return;
        }
        skill1Flag = false;
        double atk = monsterStatus.atk + monsterStatus.enchantedATK;
        monsterStatus.gameManager.PlayerAttackCalculation(atk, monsterStatus.critRate, monsterStatus.lv);

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Smash_DeepFootStomp07");

        // スキル1判定
        bool isStun = monsterStatus.gameManager.enemyList[0].isStun;
        if (!isStun)
        {
            int stunPer = UnityEngine.Random.Range(1, 101);
            // Range(1, 101) on ints yields 1 to 100. With skill1Value 30, rolls from 1 to 30 stun,
            // which is a 30% chance.
            if (stunPer <= monsterStatus.skill1Value) // skill1Value%の確率で10秒スタンさせる
            {
                monsterStatus.gameManager.PlayerSkillStun(10f);
            }
        }

    }

    private void Skill2()
    {
        skill2Flag = false;
        // For example, atk 100 with skill2Value 250 gives 250, plus enchantedATK unscaled.
        double atk = (monsterStatus.atk * monsterStatus.skill2Value / 100.0) + monsterStatus.enchantedATK;
        monsterStatus.gameManager.PlayerAttackCalculation(atk, monsterStatus.critRate, monsterStatus.lv);

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Swish_SwingHugeShovel");
    }


    private void DisappearMonster()
    {
        monsterStatus.Disappear();
    }

}
