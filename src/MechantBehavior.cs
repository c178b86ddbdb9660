/*
 * Runs a travelling merchant that cycles through hiding, walking in, waiting and walking out, and
 * hands out a gift when its button is pressed. While hidden, hideTimer counts toward hideCap; then
 * Depart tweens it to endPos, and that tween's completion calls Arrival. While staying, stayTimer
 * counts to 15 seconds; then Leave tweens it back to startPos, and that tween's completion calls
 * Hide. Gifts rotate through a saved index, and gold gifts scale with the current stage value and
 * a saved bonus percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class MechantBehavior : MonoBehaviour {

    private GameManager gameManager;
    private Animator animator;

    /// <summary>
    /// Off-screen spot used at Start and as the Leave target; endPos is where Arrival happens.
    /// </summary>
    private Vector3 startPos = new Vector3(-1.24f, -0.7f, 0f);
    private Vector3 endPos = new Vector3(-0.8f, -0.7f, 0f);
    private float stayCap = 15f;
    public float hideCap = 60f;

    [SerializeField]
    private GameObject canvasObj;
    [SerializeField]
    private Image balloon;
    [SerializeField]
    private GameObject presentButton;

    private bool stayFlag;
    private float stayTimer;
    private bool hideFlag;
    public float hideTimer;

    private int presentType;
    private int bonusGold;
    private float hight = 50f;

    // Use this for initialization
    void Start () {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        animator = this.gameObject.GetComponent<Animator>();

        // A saved interval boost shortens the wait between visits; a boost of 10 gives 50 seconds.
        hideCap = 60f - gameManager.charaDB.boostPeddlerInterval;
        
        this.gameObject.transform.position = startPos;

        // Hide runs before the saved values load, so the merchant begins hidden and resumes the
        // saved hideTimer rather than starting from 0.
        Hide();

        // PlayerPrefsからのロードデータ
        presentType = PlayerPrefs.GetInt("PRESENT");
        hideTimer = PlayerPrefs.GetFloat("MERCHANT");
        bonusGold = PlayerPrefs.GetInt("BONUSGOLD");
    }
	
	// Update is called once per frame
	void Update () {
        if (GameManager.onGoing)
        {
            if (stayFlag)
            {
                stayTimer += Time.deltaTime;
                if (stayTimer >= stayCap)
                {
                    Leave();
                    // Clearing stayFlag stops Leave from being called again on later frames; the
                    // hideFlag branch below does the same for Depart.
                    stayFlag = false;
                    stayTimer = 0f;
                }

            }
            if (hideFlag)
            {
                hideTimer += Time.deltaTime;
                if (hideTimer >= hideCap)
                { 
                    Depart();
                    hideFlag = false;
                    hideTimer = 0f;
                }
            }
        }
    }

    // アニメで右端へ移動
    private void Arrival()
    {
        animator.SetBool("Leave", false);
        animator.SetBool("Arrival", true);

        stayFlag = true;
        presentButton.SetActive(true);
        balloon.DOFade(1f, 0.2f);

        MasterAudio.PlaySound("Menu_Click06");
    }

    // アニメで左端へ移動
    private void Leave()
    {
        presentButton.SetActive(false);
        balloon.DOFade(0f, 0.2f);

        animator.SetBool("Leave", true);
        animator.SetBool("Arrival", false);

        // Leave waits 1.2 seconds and flips the sprite through TurnBack as the move starts. It
        // then walks for 5.5 seconds at constant speed, and only afterwards does Hide set hideFlag
        // again.
        transform.DOMove(startPos, 5.5f).SetEase(Ease.Linear).SetDelay(1.2f).OnStart(TurnBack).OnComplete(Hide);
    }

    // 左端へ移動し始める時に発火
    private void TurnBack()
    {
        transform.localScale = new Vector3(-1f, 1f, 1f);
    }

    // 左端に移動した状態
    private void Hide()
    {
        hideFlag = true;
        animator.SetBool("Waiting", true);
    }

    // 左端から再登場する過程
    private void Depart()
    {
        animator.SetBool("Waiting", false);
        transform.localScale = new Vector3(1f, 1f, 1f);

        transform.DOMove(endPos, 5.5f).SetEase(Ease.Linear).OnComplete(Arrival);
    }

    // 「プレゼントをもらう」ボタン
    public void PresentButtonPushed()
    {
        presentButton.SetActive(false);
        balloon.DOFade(0f, 0.2f);

        PresentSelect();
    }

    // プレゼント分岐
    private void PresentSelect()
    {
        // Index 2 gives a gem and 0, 1, 3 and 4 give gold, so one gift in five is a gem while the
        // cycle runs in order.
        switch (presentType)
        {
            case 0: // 現在進行中の召喚ゲートレベルに応じたゴールドを直接加算
                PresentGold();
                break;
            case 1:
                PresentGold();
                break;
            case 2: // ジェムをもらう
                PresentGem();
                break;
            case 3:
                PresentGold();
                break;
            case 4:
                PresentGold();
                break;
        }
        MasterAudio.PlaySound("Menu_Click24");

        // Wraps 4 back to 0 and saves at once, so the rotation carries over between sessions.
        presentType++;
        if (presentType >= 5)
        {
            presentType = 0;
        }
        PlayerPrefs.SetInt("PRESENT", presentType);
    }

    private void PresentGold()
    {
        int stageValue = gameManager.stageValue;
        float fluctValue = UnityEngine.Random.Range(0.95f, 1.05f);
        double beforeUpgradeValue;
        // Worked example: stage 1 gives 10 + 0 = 10, and stage 11 gives about 10 × 5.69 + 100 ≈
        // 157.
        beforeUpgradeValue = 10 * System.Math.Pow(1.19, stageValue - 1) + ((stageValue - 1) * 10);
        // Ten times the base, varied by up to 5% either way and raised by bonusGold percent. Stage
        // 1 with fluct 1.0 and bonusGold 20 gives 100 × 120 / 100 = 120.
        double presentValue = (beforeUpgradeValue * 10 * fluctValue) * (100 + bonusGold) / 100;

        // The same floored value is shown and credited, so the text matches the gold added.
        ShowObtainedGoldText(System.Math.Floor(presentValue));
        gameManager.GetGold(System.Math.Floor(presentValue));
        MasterAudio.PlaySound("Pickup_Coins01");

        Leave();
        // Resetting the stay state here keeps the 15-second clock from calling Leave a second
        // time.
        stayFlag = false;
        stayTimer = 0f;
    }

    private void PresentVideoGold()
    {
        gameManager.uiManager.DisplayPresentPanelGold();
    }
    public void PresentGoldCanseled()
    {
        gameManager.uiManager.PresentPanelGoldClose();
        Leave();
        stayFlag = false;
        stayTimer = 0f;
    }
    public void PresentGoldAccepted()
    {
        // Without a connection no ad plays and nothing is granted, but the panel still closes and
        // the merchant still leaves.
        if (gameManager.uiManager.CheckInternet())
        {
            gameManager.PlayRewardAD();
            // The reward equals whatever TotalRequiredGold returns from the character database at
            // this moment.
            double presentValue = gameManager.charaDB.TotalRequiredGold();

            ShowObtainedGoldText(presentValue);
            gameManager.GetGold(presentValue);
            MasterAudio.PlaySound("Pickup_Coins01");
        }
        gameManager.uiManager.PresentPanelGoldClose();
        Leave();
        stayFlag = false;
        stayTimer = 0f;
    }

    private void PresentGem()
    {
        int presentValue = 1;

        ShowObtainedGemText(presentValue);
        gameManager.GetGem(presentValue);
        MasterAudio.PlaySound("Pickup_Coins03");

        Leave();
        stayFlag = false;
        stayTimer = 0f;
    }

    private void PresentVideoGem()
    {
        gameManager.uiManager.DisplayPresentPanelGem();
    }
    public void PresentGemCanseled()
    {
        gameManager.uiManager.PresentPanelGemClose();
        Leave();
        stayFlag = false;
        stayTimer = 0f;
    }

    public void PresentGemAccepted()
    {
        if (gameManager.uiManager.CheckInternet())
        {
            gameManager.PlayRewardAD();
            // The video reward is five gems, against one for the plain gem gift.
            int presentValue = 5;

            ShowObtainedGemText(presentValue);
            gameManager.GetGem(presentValue);
            MasterAudio.PlaySound("Pickup_Coins03");
        }
        gameManager.uiManager.PresentPanelGemClose();
        Leave();
        stayFlag = false;
        stayTimer = 0f;
    }

    // 獲得したゴールドの数値をフロートさせて表示
    private void ShowObtainedGoldText(double goldValue)
    {
        // SetParent keeps the world position, so local position and scale are reset right after to
        // place the text at the canvas centre at unit size.
        GameObject goldText = Instantiate(gameManager.goldTextObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        goldText.transform.SetParent(canvasObj.transform);
        goldText.transform.localPosition = new Vector3(0f, 0f, 0f);
        goldText.transform.localScale = new Vector3(1f, 1f, 1f);

        goldText.GetComponent<FloatingText>().DisplayObtainedGold(gameManager.FormatNumberDouble(goldValue), hight);
    }

    private void ShowObtainedGemText(int gemValue)
    {
        GameObject gemText = Instantiate(gameManager.gemTextObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        gemText.transform.SetParent(canvasObj.transform);
        gemText.transform.localPosition = new Vector3(0f, 0f, 0f);
        gemText.transform.localScale = new Vector3(1f, 1f, 1f);

        // Gem amounts reuse the gold display routine, passing the count as a string and the same
        // height of 50.
        gemText.GetComponent<FloatingText>().DisplayObtainedGold(gemValue.ToString(), hight);
    }

    // 自動召喚のテキストをフロートさせて表示
    private void ShowAutoSummonText()
    {
        GameObject autoSummon = Instantiate(gameManager.autoSummonTextObj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        autoSummon.transform.SetParent(canvasObj.transform);
        autoSummon.transform.localPosition = new Vector3(0f, 0f, 0f);
        autoSummon.transform.localScale = new Vector3(1f, 1f, 1f);

        autoSummon.GetComponent<FloatingText>().DisplayAutoSummon(hight);
    }

    // 60秒の自動召喚
    private void PresentAutoSummon()
    {
        gameManager.StartAutoSummon(60f);
        ShowAutoSummonText();
        Leave();
        stayFlag = false;
        stayTimer = 0f;
    }

    // デバッグ用：商人をすぐに登場させる
    public void DebugMerchant()
    {
        // With the default hideCap of 60, the merchant departs about one second later, but only
        // while hideFlag is set.
        hideTimer = 59f;
    }
}
