/*
 * Heals the summoner on a fixed clock. Every moveTimerCap seconds it plays the attack animation,
 * and moveDelay seconds later it asks the game manager for a heal spell if summoner HP is at least
 * 1. BoostStart halves both times and doubles animation speed; BoostEnd restores them.
 */
using UnityEngine;

public class HealerBehavior : MonoBehaviour {

    [SerializeField]
    private GameObject gmObj;
    private GameManager gameManager;
    private Animator animator;

    private float moveTimer;
    private float moveTimerCap = 6f;
    private float moveDelay = 1.5f;
    private bool moveFlag;
    
    // Use this for initialization
    void Start () {
        gameManager = gmObj.GetComponent<GameManager>();
        animator = this.gameObject.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        if (GameManager.onGoing)
        {
            moveTimer += Time.deltaTime;
            if (moveTimer >= moveTimerCap)
            {
                moveTimer = 0;
                Heal();
            }
        }
    }

    // プレイヤーに回復
    private void Heal()
    {
        animator.SetTrigger("AttackTrig");
        // Invoke calls by name, so renaming Healing silently stops the heal.
        Invoke("Healing", moveDelay);
    }

    private void Healing()
    {
        if (gameManager.summonerCurrentHP >= 1)
        {
            gameManager.HealSpell();
        }
    }

    // スキル強化の適用開始
    public void BoostStart()
    {
        moveTimerCap = 3f;
        moveDelay = 0.75f;
        animator.speed = 2f;
    }

    // スキル強化の適用終了
    public void BoostEnd()
    {
        moveTimerCap = 6f;
        moveDelay = 1.5f;
        animator.speed = 1f;
    }
}
