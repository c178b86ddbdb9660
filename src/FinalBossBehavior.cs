/*
 * Stages the boss appearance: on start the sprite fades in over 3 seconds, then SummonBoss raises
 * the magic circle, and CreateBoss, run when that fade completes, hands an enemy from the
 * character database to the GameManager, turns the battle on and fades the sprite and circle out
 * again. Summon1 to Summon3 follow the same circle-then-create chain for three fixed database
 * entries, each scaled by the current stage value with its own multipliers. CheckBossState picks
 * the ending: on a stage divisible by 100 the sprite fades back in and ToTheEnd plays sounds
 * before Ending reports the defeat four seconds later; otherwise the defeat is reported at once.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class FinalBossBehavior : MonoBehaviour
{
    /// <summary>
    /// Found by tag in Start; every later method reads stageValue and charaDB and makes its summon
    /// calls through it, so an object tagged GameManager with that component must exist when Start
    /// runs.
    /// </summary>
    private GameManager gameManager;
    private SpriteRenderer spriteRenderer;
	private Animator animator;
	/// <summary>
	/// Circle-tagged object whose SpriteRenderer is faded in before each summon and out after it.
	/// </summary>
	private GameObject magicCircle;

    /// <summary>
    /// Counts completed CreateEnemy1 to CreateEnemy3 calls; CreateBoss leaves it unchanged.
    /// </summary>
    private int bossState = 0;

    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		animator = gameObject.GetComponent<Animator>();
		magicCircle = GameObject.FindGameObjectWithTag("Circle");

        // The summon chain starts only after this 3-second fade-in completes.
        spriteRenderer.DOFade(1.0f, 3.0f)
            .OnComplete(SummonBoss);
    }
    
    void Update()
    {
        
    }

    /// <summary>
    /// 「魔人王」の状態を監視する
    /// </summary>
    public void CheckBossState()
    {
        // Stage 100 or 200 takes the ending branch; stage 150 goes straight to FinalBossDefeated
        // with no fade or sound.
        if((gameManager.stageValue % 100) == 0)
        {
            // キリのいいステージだったら魔王にする
            spriteRenderer.DOFade(1.0f, 3.0f)
                .OnComplete(ToTheEnd);
        }
        else
        {
            gameManager.FinalBossDefeated();
        }
    }

	/// <summary>
	/// 一番目のモンスターを分身生成
	/// </summary>
	void Summon1()
	{
		// アニメーション
		animator.SetInteger("GrimState", 1);
		// sfx
		MasterAudio.PlaySound("Magic_Spell_Summon04");
		// 魔法陣を出現させて、完了時にモンスターを召喚する
		magicCircle.GetComponent<SpriteRenderer>().DOFade(1.0f, 3.0f)
			.OnComplete(CreateEnemy1);
	}
	void CreateEnemy1()
	{
		Enemy tempEnemy = null;
        // Fixed enemydatabase index; the stats below read that entry and scale it.
        int id = 148;
        string name = string.Empty;
        int lv = 0;
        double hp = 0;
        double atk = 0;
        float speed = 0;
        double gold = 0;
        int type = 2;

        int lvCoefficient = 30;
        int atkCoefficient = 4;
        float speedCoefficient = 3.0f;
        int goldCoefficient = 15;

        lv = gameManager.stageValue;
        name = gameManager.charaDB.enemydatabase[id].charaName;
        // HP, ATK and gold grow linearly with the stage, speed does not. Example: base HP 10 at
        // stage 50 gives 10 × 50 × 30 = 15000 HP, and base gold 2 gives 2 × 50 × 15 = 1500.
        hp = gameManager.charaDB.enemydatabase[id].charaHP * lv * lvCoefficient;
        atk = gameManager.charaDB.enemydatabase[id].charaATK * lv * atkCoefficient;
        speed = gameManager.charaDB.enemydatabase[id].charaSpeed * speedCoefficient;
        gold = gameManager.charaDB.enemydatabase[id].charaGold * lv * goldCoefficient;

        tempEnemy = new Enemy(id, name, lv, hp, atk, speed, gold);
        // Type is set after construction because the constructor takes no type argument.
        tempEnemy.charaType = type;

		gameManager.SummonEnemy(tempEnemy);
		// FungusBehavior's Update runs its timers only while this static flag is true.
		GameManager.onGoing = true;
		bossState++;
        // The 1-second fade-out waits 2 seconds, so it runs alongside the 3-second circle fade
        // below and both finish at the same moment.
        spriteRenderer.DOFade(0.0f, 1.0f)
            .SetDelay(2.0f);

		magicCircle.GetComponent<SpriteRenderer>().DOFade(0.0f, 3.0f);
		// アニメーション
		animator.SetInteger("GrimState", 2);
	}
	/// <summary>
	/// 二番目のモンスターを分身生成
	/// </summary>
	void Summon2()
	{
		// アニメーション
		animator.SetInteger("GrimState", 1);
		// sfx
		MasterAudio.PlaySound("Magic_Spell_Summon04");
		// 魔法陣を出現させて、完了時にモンスターを召喚する
		magicCircle.GetComponent<SpriteRenderer>().DOFade(1.0f, 3.0f)
			.OnComplete(CreateEnemy2);
	}
	void CreateEnemy2()
	{
		Enemy tempEnemy = null;
        // Same recipe as CreateEnemy1 with larger multipliers (40, 5, 20); at stage 50 a base HP
        // of 10 becomes 20000.
        int id = 149;
        string name = string.Empty;
        int lv = 0;
        double hp = 0;
        double atk = 0;
        float speed = 0;
        double gold = 0;
        int type = 2;

        int lvCoefficient = 40;
        int atkCoefficient = 5;
        float speedCoefficient = 3.0f;
        int goldCoefficient = 20;

        lv = gameManager.stageValue;
        name = gameManager.charaDB.enemydatabase[id].charaName;
        hp = gameManager.charaDB.enemydatabase[id].charaHP * lv * lvCoefficient;
        atk = gameManager.charaDB.enemydatabase[id].charaATK * lv * atkCoefficient;
        speed = gameManager.charaDB.enemydatabase[id].charaSpeed * speedCoefficient;
        gold = gameManager.charaDB.enemydatabase[id].charaGold * lv * goldCoefficient;

        tempEnemy = new Enemy(id, name, lv, hp, atk, speed, gold);
        tempEnemy.charaType = type;

		gameManager.SummonEnemy(tempEnemy);
		GameManager.onGoing = true;
		bossState++;
        spriteRenderer.DOFade(0.0f, 1.0f)
            .SetDelay(2.0f);

		magicCircle.GetComponent<SpriteRenderer>().DOFade(0.0f, 3.0f);
		// アニメーション
		animator.SetInteger("GrimState", 2);
	}
	/// <summary>
	/// 三番目のモンスターを分身生成
	/// </summary>
	void Summon3()
	{
		// アニメーション
		animator.SetInteger("GrimState", 1);
		// sfx
		MasterAudio.PlaySound("Magic_Spell_Summon04");
		// 魔法陣を出現させて、完了時にモンスターを召喚する
		magicCircle.GetComponent<SpriteRenderer>().DOFade(1.0f, 3.0f)
			.OnComplete(CreateEnemy3);
	}
	void CreateEnemy3()
	{
		Enemy tempEnemy = null;
        // The third entry uses the largest multipliers (50, 6, 25) and type 3 instead of 2; speed
        // stays at base × 3 as in the other two.
        int id = 150;
        string name = string.Empty;
        int lv = 0;
        double hp = 0;
        double atk = 0;
        float speed = 0;
        double gold = 0;
        int type = 3;

        int lvCoefficient = 50;
        int atkCoefficient = 6;
        float speedCoefficient = 3.0f;
        int goldCoefficient = 25;

        lv = gameManager.stageValue;
        name = gameManager.charaDB.enemydatabase[id].charaName;
        hp = gameManager.charaDB.enemydatabase[id].charaHP * lv * lvCoefficient;
        atk = gameManager.charaDB.enemydatabase[id].charaATK * lv * atkCoefficient;
        speed = gameManager.charaDB.enemydatabase[id].charaSpeed * speedCoefficient;
        gold = gameManager.charaDB.enemydatabase[id].charaGold * lv * goldCoefficient;

        tempEnemy = new Enemy(id, name, lv, hp, atk, speed, gold);
        tempEnemy.charaType = type;

		gameManager.SummonEnemy(tempEnemy);
		GameManager.onGoing = true;
		bossState++;
        spriteRenderer.DOFade(0.0f, 1.0f)
            .SetDelay(2.0f);

		magicCircle.GetComponent<SpriteRenderer>().DOFade(0.0f, 3.0f);
		// アニメーション
		animator.SetInteger("GrimState", 2);
	}

	/// <summary>
	/// ラスボス前半
	/// </summary>
	void ToTheEnd()
	{
		// アニメーション
		animator.SetInteger("GrimState", 3);
		// sfx
		MasterAudio.PlaySound("Book_Drop_Carpet02", 1, null, 1.4f);
		// The fourth argument delays each sound, so the two drops play 1.4 s and 1.8 s after this
		// call.
		MasterAudio.PlaySound("Book_Drop_Carpet01", 1, null, 1.8f);
		// Ending runs 4 seconds later, after both delayed sounds have started.
		Invoke("Ending", 4.0f);
	}
	/// <summary>
	/// ゲーム終了
	/// </summary>
	void Ending()
	{
		spriteRenderer.DOFade(0.0f, 1.0f);
		// Here the defeat is reported as soon as the 1-second fade starts, not after it.
		gameManager.FinalBossDefeated();
	}

	/// <summary>
	/// プレイヤーがボスステージに到達した時の演出
	/// </summary>
	void SummonBoss()
	{
		// アニメーション
		animator.SetInteger("GrimState", 1);
		// sfx
		MasterAudio.PlaySound("Magic_Spell_Summon04");
		// 魔法陣を出現させて、完了時にモンスターを召喚する
		magicCircle.GetComponent<SpriteRenderer>().DOFade(1.0f, 3.0f)
			.OnComplete(CreateBoss);
	}
	/// <summary>
	/// ボス生成
	/// </summary>
	void CreateBoss()
	{
		Enemy tempEnemy = null;
		// Unlike the fixed summons, the boss comes from DecideEnemyID, given the stage value and
		// 10.
		tempEnemy = gameManager.charaDB.DecideEnemyID(gameManager.stageValue, 10);
		gameManager.SummonEnemy(tempEnemy);
		GameManager.onGoing = true;
		// Only the boss summon turns the UI button guard off; the three CreateEnemy methods leave
		// it as it is.
		gameManager.uiManager.AllButtonGuardOff();
        spriteRenderer.DOFade(0.0f, 1.0f)
            .SetDelay(2.0f);

		magicCircle.GetComponent<SpriteRenderer>().DOFade(0.0f, 3.0f);
		// アニメーション
		animator.SetInteger("GrimState", 2);
	}
}
