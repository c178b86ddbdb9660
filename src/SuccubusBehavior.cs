/*
 * Runs one summoned monster while the game is running. It despawns after 16 s unless a monster
 * parade is active. Every 3 s it acts, but only if an enemy exists. First it casts a charm
 * (Skill1), which needs the first enemy to be uncharmed. After that, the Attack and Skill2 steps
 * alternate, because Attack sets skill2Flag and Skill2 clears it. Attack and Skill2 run 0.5 s
 * after their animation trigger.
 */
using UnityEngine;

public class SuccubusBehavior : MonoBehaviour
{
    private MonsterStatus monsterStatus;

    [SerializeField]
    private float appearanceTimer; // 出現時間タイマー
    private float appearanceCap = 16; // 出現時間(sec)
    [SerializeField]
    private float attackTimer; // 次の行動を判断するタイマー
    private float attackCap = 3; // 行動間隔(sec)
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
                if(GameManager.monsterParading)
                {
                    // During a parade the timer is pulled back by attackCap. For example, 16.01
                    // becomes 13.01, so despawn is checked again 3 s later for as long as the
                    // parade lasts.
                    appearanceTimer -= attackCap;
                }else
                {
                    DisappearMonster();
                    appearanceTimer = 0;
                }
            }

            // 次の行動を決定するタイマー(毎秒行動を決めたら連続で相手を攻撃できてしまうので)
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
        // Safe to index because DecideTarget returns early when the enemy list is empty.
        bool isCharm = monsterStatus.gameManager.enemyList[0].isCharm;

        // If the first enemy is already charmed, the charm is held back and the monster falls
        // through to Skill2 or a normal attack. skill1Flag stays true.
        if (skill1Flag && !isCharm) // スキル1
        {
            Skill1();
        }
        else if (skill2Flag) // スキル2
        {
            monsterStatus.animator.SetTrigger("Skill2Trig");
            // Invoke looks up the method by its string name, so renaming Skill2 or Attack silently
            // breaks these calls.
            Invoke("Skill2", 0.5f);
        }
        else // 通常
        {
            monsterStatus.animator.SetTrigger("AttackTrig");
            Invoke("Attack", 0.5f);
        }
    }

    private void Attack()
    {
        double atk = monsterStatus.atk + monsterStatus.enchantedATK;
        monsterStatus.gameManager.PlayerAttackCalculation(atk, monsterStatus.critRate, monsterStatus.lv);
        skill2Flag = true;

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Hit_GunButt_PistolWhip1");
    }

    private void Skill1()
    {
        skill1Flag = false;
        monsterStatus.animator.SetTrigger("Skill1Trig");
        monsterStatus.gameManager.PlayerSkillCharm(monsterStatus.skill1Value);

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Pickup_MagicBells06");
    }

    private void Skill2()
    {
        skill2Flag = false;
        // Only base atk is scaled by the percentage. For example, atk 200 with skill2Value 150
        // gives 300 plus the unscaled enchantedATK.
        double atk = monsterStatus.enchantedATK + monsterStatus.atk * monsterStatus.skill2Value / 100.0;
        monsterStatus.gameManager.PlayerAttackCalculation(atk, monsterStatus.critRate, monsterStatus.lv);

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Fireball_Launch5");
    }


    private void DisappearMonster()
    {
        monsterStatus.Disappear();
    }


}
