/*
 * Drives one skill button through two phases: cooldown and active duration. Start works out the
 * skill id from the GameObject's name and reads that skill's cooldown and duration from the
 * GameManager's character database, each scaled by a boost multiplier. While the game is running,
 * Update advances whichever phase its flag selects. When the cooldown finishes, SkillReady
 * uncovers the button and makes it blink. ButtonPushed, called from the UI, starts the duration
 * phase and resets the cooldown timer. SkillFinish then returns the button to cooldown.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkillController : MonoBehaviour
{

    private GameManager gameManager;

    [SerializeField]
    private Image pushedImage;
    [SerializeField]
    private Image coolDownMask;
    [SerializeField]
    private Image durationMask;
    [SerializeField]
    private Image blinkMask;
    [SerializeField]
    private GameObject buttonCover;

    /// <summary>
    /// Stays 0 if the object's name matches none of the six names in Start, and then entry 0 of the
    /// skill database is read.
    /// </summary>
    private int id; // スキルの種類のID

    // クールダウンタイマー
    private bool skillWaiting; // クールダウン
    public float skillTimer;
    public float skillCap;

    // 発動中
    private bool skillUsing; // 発動中
    [SerializeField]
    private float skillDurationTimer; // デュレーション開始
    public float skillDurationTCap; // デュレーション



	// Use this for initialization
	void Start ()
    {

        // GameManager参照
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        // 自分のオブジェクトがなんのスキルかを判断&クールダウンタイムを取得
        string name = gameObject.name;
        if(name == "ATK Boost")
        {
            id = 1;
        }else if(name == "Speed Spell")
        {
            id = 2;
        }else if(name == "Gold Rush")
        {
            id = 3;
        }
        else if (name == "Critical Boost")
        {
            id = 4;
        }else if(name == "Monster Parade")
        {
            id = 5;
        }
        else if (name == "Hero Boost")
        {
            id = 6;
        }

        // クールダウンの初期値
        skillWaiting = true;
        skillTimer = 0;
        string field = "SKILLTIMER" + id.ToString();
        // Restores a saved cooldown under a per-skill key, for example "SKILLTIMER3" for Gold
        // Rush. PlayerPrefs returns 0 when the key is absent, so the cooldown starts from empty.
        skillTimer = PlayerPrefs.GetFloat(field);
        // Example: a base cooldown of 60 with a boost of 0.8 gives a cap of 48 seconds.
        skillCap = gameManager.charaDB.skilldatabase[id].coolDown * gameManager.charaDB.boostSkillCooldown;

        // 発動中の初期値
        skillUsing = false;
        skillDurationTimer = 0;
        skillDurationTCap = gameManager.charaDB.skilldatabase[id].duration * gameManager.charaDB.boostSkillDuration;
        buttonCover.SetActive(true);
    }
	
	// Update is called once per frame
	void Update ()
    {

		if(GameManager.onGoing)
        {
            // クールダウンしている場合
            if (skillWaiting)
            {
                // ゲージにタイマーを反映
                skillTimer += Time.deltaTime;
                CoolDownGauge(skillTimer, skillCap);

                // タイマーが終了したら
                if (skillTimer >= skillCap)
                {
                    // クールダウン終了
                    skillWaiting = false;
                    // Clamps the overshoot from the last frame's deltaTime so the timer rests
                    // exactly at the cap.
                    skillTimer = skillCap;

                    SkillReady(); // スキルの発動準備完了
                }
            }

            // スキルをアップした場合
            if(skillUsing)
            {
                skillDurationTimer += Time.deltaTime;
                DurationGauge(skillDurationTimer, skillDurationTCap);

                if(skillDurationTimer >= skillDurationTCap)
                {
                    // 終了
                    skillUsing = false;
                    // Reset here so the next activation's gauge starts from zero.
                    skillDurationTimer = 0;
                    SkillFinish();
                }
            }
        }
	}

    void CoolDownGauge(float cur, float max)
    {
        float remainingTime = max - cur;
        // The mask shows the remaining share. With 12 of 48 seconds elapsed it is 0.75, and it
        // shrinks to 0 when ready.
        coolDownMask.fillAmount = remainingTime / max;
    }

    void DurationGauge(float cur, float max)
    {
        // Unlike the cooldown mask, this fills up from 0 to 1 as the active time passes.
        durationMask.fillAmount = cur / max;
    }

    private void SkillReady()
    {
        coolDownMask.enabled = false;
        buttonCover.SetActive(false);
        blinkMask.enabled = true;

        // A zero-length fade sets alpha to 0 at once. The looping fade then pulses between 0 and
        // 0.2 with no end, until ButtonPushed kills it.
        blinkMask.DOFade(0f, 0);
        blinkMask.DOFade(0.2f, 1f).SetLoops(-1, LoopType.Yoyo);

        MasterAudio.PlaySound("Menu_Backup04_Edit");
    }

    public void ButtonPushed()
    {
        // The blink tween loops forever, so it must be killed before the mask is hidden.
        blinkMask.DOKill();
        blinkMask.enabled = false;
        pushedImage.color = new Color(255, 255, 255, 1f);
        // Resets the burst image to 72×72 and then grows it to 108×108 while fading it out over
        // the same 0.5 s.
        pushedImage.rectTransform.sizeDelta = new Vector2(72, 72);
        pushedImage.rectTransform.DOSizeDelta(new Vector2(108, 108), 0.5f);
        pushedImage.DOFade(0, 0.5f);

        // skillWaiting is already false at this point, so Update now advances only the duration
        // timer.
        skillUsing = true;
        buttonCover.SetActive(true);
        durationMask.enabled = true;

        // タイマーリセット
        skillTimer = 0;
        string field = "SKILLTIMER" + id.ToString();
        PlayerPrefs.SetInt(field,0);

        MasterAudio.PlaySound("Menu_Accept");
    }



    private void SkillFinish()
    {
        durationMask.enabled = false;
        coolDownMask.enabled = true;
        // skillTimer is not reset here because ButtonPushed already zeroed it.
        skillWaiting = true;
    }

}
