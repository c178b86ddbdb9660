/*
 * Drives one battle unit, either player side or enemy side. CharacterBuild caches components and
 * starts a repeating timer whose ticks target the first entry of the GameManager's enemy or
 * summoner list and attack it. Damaged lowers HP and briefly shows the bar, while UseAP and Dead
 * fade the object out and destroy it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharaBehavior : MonoBehaviour
{
    GameManager gameManager;

    Vector3 startPosition;
    SpriteRenderer spriteRenderer;
    Animator animator;


    public int charaID;
    public string charaName;
    public int charaLV;

    public int charaHP;
    public int charaCurrentHP;
    public int charaATK;
    public int charaDEF;

    public float charaSPD;

    public int charaCOST;
    public int charaEXP;

    public bool isEnemy;
    public string targetName;


    CanvasGroup hpBarGroup;
    public Image hpBar;
    public Text damageText;
    /// <summary>
    /// Horizontal offset of the enemy lunge; negative moves left along world x.
    /// </summary>
    float attackDirection = -0.2f;

    // Start is called before the first frame update
    void Start()
    {
      

    }

    // Update is called once per frame
    void Update()
    {
    }


    /// <summary>
    /// Must run before the other methods, which rely on the HP bar, GameManager, renderer, animator
    /// and start position cached here.
    /// </summary>
    public void CharacterBuild()
    {
        hpBarGroup = transform.GetChild(0).GetChild(0).gameObject.GetComponent<CanvasGroup>();
        hpBar = transform.GetChild(0).GetChild(0).GetChild(0).gameObject.GetComponent<Image>();
        // The bar starts hidden until Damaged fades it in.
        hpBarGroup.DOFade(0f,0f);
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        startPosition = transform.position;
        Debug.Log(startPosition);
        animator = GetComponent<Animator>();
        this.gameObject.SetActive(true);
        // A zero-duration fade hides the sprite at once, so the next line fades it in from
        // invisible over 0.6 seconds.
        spriteRenderer.DOFade(0, 0);
        spriteRenderer.DOFade(1, 0.6f);
        if (!isEnemy)
        {
            // The first call comes after charaSPD seconds, then every charaSPD seconds; 1.5 gives
            // attacks at 1.5, 3.0, 4.5 seconds.
            InvokeRepeating("PDecideTarget",
                  charaSPD,
                  charaSPD);
        }
        else
        {
            // Enemies bob endlessly, stretching to 1.05 vertical scale and back over 1.5 seconds
            // each way.
            transform.DOScaleY(1.05f, 1.5f).SetLoops(-1, LoopType.Yoyo);
            InvokeRepeating("EDecideTarget",
                          charaSPD,
                          charaSPD);
        }
    }

    void PDecideTarget()
    {
        if(gameManager.enemyList.Count == 0)
        {
            targetName = string.Empty;

            Debug.Log("No Enemy");
        }
        else
        {
            // Always takes the first entry; only its name is kept.
            targetName = gameManager.enemyList[0].charaName;
            Debug.Log(gameObject.name + "Targets " + targetName);
            PAttack();
        }

    }

    void PAttack()
    {
        Debug.Log("attacked");
        animator.SetTrigger("AttackTrig");
        UseAP();
    }

    void EDecideTarget()
    {
        if (gameManager.summonerList.Count == 0)
        {
            targetName = string.Empty;
            Debug.Log("No Enemy");
        }
        else
        {
            targetName = gameManager.summonerList[0].charaName;
            Debug.Log(gameObject.name + "Targets " + targetName);

            EAttack();
        }
    }
    void EAttack()
    {
        Vector3[] path = new Vector3[3];
        path[0] = new Vector3(startPosition.x, startPosition.y, startPosition.z);
        // The path steps out by attackDirection and returns to the start, all within 0.3 seconds.
        path[1] = new Vector3(startPosition.x + attackDirection ,startPosition.y, startPosition.z);
        path[2] = new Vector3(startPosition.x, startPosition.y, startPosition.z);

        transform.DOPath(path, 0.3f, PathType.Linear, PathMode.Full3D, 10, null)
                 .SetEase(Ease.OutExpo);
    }


    public void Damaged(int value)
    {
        // Cancelling and re-invoking restarts the timer, so the bar stays up until 2 seconds after
        // the latest hit.
        CancelInvoke("FadeoutHPBar");
        Debug.Log(charaCurrentHP + "-----------");
        charaCurrentHP -= value;
        hpBarGroup.DOFade(1f, 0.2f);
        // Example: 30 of 40 gives a fill of 0.75. UseAP also lowers charaHP, so the ratio uses its
        // current value.
        hpBar.fillAmount = (float)charaCurrentHP / (float)charaHP;
     
        transform.DOPunchPosition(new Vector3(0.01f, 0f), 0.3f, 10);
        Invoke("FadeoutHPBar", 2f);

    }
    void FadeoutHPBar()
    {
        hpBarGroup.DOFade(0f, 0.2f);

    }

    void UseAP()
    {
        // charaHP doubles as the attack budget; each player attack spends one.
        charaHP -= 1;
        // Once spent, the unit stops attacking, fades out after 2 seconds and is destroyed 2
        // seconds later.
        if (charaHP <= 0)
        {
            CancelInvoke("PDecideTarget");
            Invoke("DisappearMonster", 2f);
        }
    }
    void DisappearMonster()
    {
        spriteRenderer.DOFade(0, 1f);
        Destroy(gameObject,2);
    }
    public void Dead()
    {
        hpBarGroup.DOFade(0f, 0.6f);
        spriteRenderer.DOFade(0, 0.6f);
        // Destruction waits 1 second, after the 0.6-second fades finish.
        Destroy(gameObject,1);
    }
}
