/*
 * Drives one enemy in battle: CharacterBuild sets it up from an Enemy record, Update runs its
 * attack timer and status-effect timers, and Damaged, the status methods and Dead are called from
 * outside. Start is empty, so CharacterBuild must run before Update or any damage call, because it
 * caches the GameManager, the sprite and the canvas. Each attack sends its damage to
 * GameManager.EnemyAttackCalculation while a DOTween path plays the lunge. charaType picks the HP
 * display: 2 and above use the shared boss panel, and lower values use a bar on the enemy. When a
 * status effect expires, the matching flag on gameManager.enemyList[0] is cleared too.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class EnemyBehavior : MonoBehaviour
{
    private GameManager gameManager;
    private SpriteRenderer spriteRenderer;

    public Vector3 startPosition;

    public string charaName;
    public int charaLV;
    public double charaHP;
    public double charaCurrentHP;
    public double charaATK;
    public float charaSPD;
    public double charaGold;
    public int charaType;

    /// <summary>
    /// Hit chance in percent passed to EnemyAttackCalculation: 100 normally, between 50 and 100
    /// while blinded.
    /// </summary>
    public float accuracy;

    //status effect

    public bool isBlind;
    private float blindTimer;
    /// <summary>
    /// The initial 5 is overwritten by CharacterBuild.
    /// </summary>
    private int charaID = 5;
    private float blindCap = 30;

    public bool isPoison;
    private float poisonTimer;
    /// <summary>
    /// Poison ticks once per second, five ticks per application.
    /// </summary>
    private float poisonCap = 1f;
    private int poisonMaxNum = 5;
    private int poisonNum;
    /// <summary>
    /// Not assigned in this class; each tick subtracts it directly from current HP.
    /// </summary>
    public int poisonDamage;

    public bool isCharm;
    /// <summary>
    /// Attack multiplier in percent: 100 normally, between 50 and 100 while charmed.
    /// </summary>
    public int atkDownValue;
    private float charmTimer;
    private float charmCap = 30f;

    public bool isStun;
    private float stunResistanceTimer;
    /// <summary>
    /// Stuned overwrites this with three times the stun duration.
    /// </summary>
    [SerializeField]
    private float stunResistanceCap = 30;


    public bool isCruse;
    private float curseTimer;
    private float curseCap = 30;
    /// <summary>
    /// Percent value: 100 normally, between 100 and 150 while cursed.
    /// </summary>
    public int curseValue;

    private GameObject canvasObj;
    private CanvasGroup hpBarGroup;
    public Image hpBarBack;
    public Image hpBar;
    public Text damageText;

    //行動用
    [SerializeField]
    private float attackTimer;
    /// <summary>
    /// The lunge moves 0.2 units left and back.
    /// </summary>
    private float attackDirection = -0.2f;
    [SerializeField]
    private float attackCap = 5.0f;
    public bool isAttacking = false;
    public bool isDisappearing = false;
    private float alfa = 1;
    private float fadespeed = 0.08f;
    /// <summary>
    /// Vertical offset for floating texts: 0 for boss types, otherwise based on sprite height.
    /// </summary>
    private float hpBarPos;
    /// <summary>
    /// Counts hits until the next forced position reset.
    /// </summary>
    private int posResetCount;

    private bool hasFollowers;
    private ShadowBehavior shadowbehav;

    /// <summary>
    /// Lunge waypoints: the start, the offset point, and the start again.
    /// </summary>
    private Vector3[] attackPaths = new Vector3[3];
    private Vector3 bossPos = new Vector3(0.65f, -0.5f, 1f);
    // Start is called before the first frame update
    void Start()
    {
                
    }

    // Update is called once per frame
    void Update()
    {
        //行動更新
        if(GameManager.onGoing == true)
        {
            // Counts only while GameManager.onGoing is true, so attacks and effect timers freeze
            // when it is false. A stun or death can push this timer negative, which delays the
            // next attack.
            attackTimer += Time.deltaTime;
            if (attackTimer >= attackCap)
            {
                // The timer is reset even when DecideTarget skips the attack, so the full wait
                // starts over.
                DecideTarget();
                attackTimer = 0;

            }


            //status effect
            if (isBlind == true)
            {
                blindTimer += Time.deltaTime;
                if(blindTimer >= blindCap)
                {
                    isBlind = false;
                    blindTimer = 0;
                    accuracy = 100;
                    // Clears the matching flag on the first enemyList entry as well.
                    gameManager.enemyList[0].isBlind = false;
                }
            }

            if (isPoison == true)
            {
                poisonTimer += Time.deltaTime;
                // Five ticks at one per second means poison lasts about five seconds; then
                // poisonNum resets for the next application.
                if (poisonTimer >= poisonCap)
                {
                    PoisonDamaged();
                    poisonTimer = 0;
                    poisonNum += 1;
                    if(poisonNum >= poisonMaxNum)
                    {
                        isPoison = false;
                        poisonNum = 0;
                        gameManager.enemyList[0].isPoison = false;
                    }
                    
                }
            }

            if (isCharm == true)
            {
                charmTimer += Time.deltaTime;
                if(charmTimer >= charmCap)
                {
                    isCharm = false;
                    charmTimer = 0;
                    gameManager.enemyList[0].isCharm = false;
                    atkDownValue = 100;
                }
            }

            // isStun marks a resistance window of three times the stun length; Stuned has already
            // applied the actual delay to attackTimer.
            if (isStun == true)
            {
                stunResistanceTimer += Time.deltaTime;
                if(stunResistanceTimer >= stunResistanceCap)
                {
                    isStun = false;
                    gameManager.enemyList[0].isStun = false;
                    stunResistanceTimer = 0;
                }
            }

            if (isCruse == true)
            {
                curseTimer += Time.deltaTime;
                if (curseTimer >= curseCap)
                {
                    isCruse = false;
                    curseTimer = 0;
                    gameManager.enemyList[0].isCurse = false;
                    curseValue = 100;
                }
            }

        }

        // Runs outside the onGoing check. Alpha falls by 0.08 per frame and reaches 0 after about
        // 13 frames, well before the 2-second Destroy.
        if (isDisappearing == true)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alfa);
            alfa -= fadespeed;
        }
    }

    //ビルド処理
    public void CharacterBuild(Enemy enemy)
    {
        // References are cached here, not in Start, and Update and every damage method depend on
        // them.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        var charaIMGname = "Enemy" + enemy.charaID.ToString();
        // The sprite is loaded from Resources under "Enemy" followed by the ID.
        spriteRenderer.sprite = Resources.Load<Sprite>(charaIMGname);
        // The negative X scale mirrors the sprite horizontally.
        transform.localScale = new Vector3(-1, 1, 1);

        float enemysize = spriteRenderer.bounds.size.y;

        charaType = enemy.charaType;

        // Type -1 and types 1 and above are moved to the fixed boss position.
        if(charaType >= 1 || charaType == -1)
        {
            transform.position = bossPos;
        }

        // Hides the sprite at once; it fades back in over 0.2 seconds near the end of this method.
        spriteRenderer.DOFade(0, 0);
        


        // Captured after the boss move, so the lunge path and every position reset return to the
        // final spot.
        startPosition = transform.position;
        attackPaths[0] = new Vector3(startPosition.x, startPosition.y, startPosition.z);
        attackPaths[1] = new Vector3(startPosition.x + attackDirection, startPosition.y, startPosition.z);
        attackPaths[2] = new Vector3(startPosition.x, startPosition.y, startPosition.z);

        // Root canvas used as the parent for all floating texts.
        canvasObj = this.transform.GetChild(0).gameObject;


        if (charaType >= 2)
        {
            // Boss types show HP on the shared panel, so floating texts sit at the canvas origin.
            hpBarPos = 0;
            charaHP = enemy.charaHP;
            gameManager.uiManager.DisplayBossHP(charaHP, charaHP);
            gameManager.uiManager.ShowBossHPPanel();
        }
        else
        {
            hpBarGroup = this.transform.GetChild(0).GetChild(0).gameObject.GetComponent<CanvasGroup>();
            hpBarBack = this.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Image>();
            hpBar = this.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.GetComponent<Image>();

            // The offset scales with sprite height in world units: a sprite 0.5 units tall gives
            // 0.5 × 100 + 2 = 52.
            hpBarPos = (enemysize * 100) + 2;
            hpBarBack.rectTransform.DOLocalMoveY(hpBarPos, 0);
            float longdis = 45;
            hpBarBack.rectTransform.sizeDelta = new Vector2(longdis, 3.5f);
            hpBar.rectTransform.sizeDelta = new Vector2(longdis, 3.5f);
            hpBarGroup.DOFade(1, 0.2f);
        }

        // Type 0 and above get a 2% vertical stretch that loops forever.
        if (charaType >= 0)
        {
            transform.DOScaleY(1.02f, 1.5f).SetLoops(-1, LoopType.Yoyo);
        }
        

        this.charaID = enemy.charaID;
        // The ID from DecideUniqueIDEnemy is appended to both charaName and the GameObject name.
        int uniqueID = gameManager.DecideUniqueIDEnemy();
        this.charaName = enemy.charaName + uniqueID.ToString();
        gameObject.name = this.charaName;
        this.charaLV = enemy.charaLV;
        this.charaHP = enemy.charaHP;
        this.charaCurrentHP = this.charaHP;
        this.charaATK = enemy.charaATK;
        this.charaSPD = enemy.charaSpeed;
        this.charaGold = enemy.charaGold;
        // Speed is used as seconds between attacks, so a smaller charaSPD means more frequent
        // attacks.
        this.attackCap = charaSPD;
        this.accuracy = 100;
        isBlind = false;
        isPoison = false;
        isCharm = false;
        atkDownValue = 100;
        curseValue = 100;
        isDisappearing = false;

        // IDs 123 and 127 summon followers through GameManager, and hasFollowers makes Dead remove
        // them.
        if(charaID == 123)
        {
            gameManager.SummonEvilEggMonsters();
            hasFollowers = true;
        }

        if (charaID == 127)
        {
            gameManager.SummonGolemMonsters();
            hasFollowers = true;
        }

        spriteRenderer.DOFade(1, 0.2f);





        // ID 147 gets a shadow child, and Attack calls the shadow instead of playing the lunge.
        if(charaID == 147)
        {
            GameObject ShadowObj = Instantiate(gameManager.shadowPrefab, transform.position,Quaternion.identity) as GameObject;
            ShadowObj.transform.parent = this.transform;
            shadowbehav = ShadowObj.GetComponent<ShadowBehavior>();

        }


    }

    private void DecideTarget()
    {
        // With no summoners there is nothing to hit, so this cycle plays no animation and deals no
        // damage.
        if(gameManager.summonerList.Count == 0)
        {
            return;
        }



        Attack();
    }

    private void Attack()
    {
        // Charm scales attack by percent: ATK 200 at atkDownValue 70 gives 200 × 70 / 100 = 140.
        // The result is floored at 0.
        double attack = charaATK * atkDownValue / 100;
        if (attack < 0)
        {
            attack = 0;
        }

        if (charaID != 147)
        {
            transform.DOPath(attackPaths, 0.3f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.OutExpo).OnStart(AttackStart).OnComplete(AttackEnd);
        }
        else if(charaID == 147)
        {
            shadowbehav.Attack();
        }


        // Damage is reported as soon as the attack starts, not when the lunge finishes.
        gameManager.EnemyAttackCalculation(attack, accuracy, charaLV);

    }

    void AttackStart()
    {
        // isAttacking is true only while the 0.3-second lunge tween plays.
        isAttacking = true;
    }

    void AttackEnd()
    {
        isAttacking = false;
    }

    /// <summary>
    /// Subtracts value with a floor of 0, then shows normal or critical text with a matching shake
    /// (0.02 units for criticals, 0.01 otherwise) and refreshes the HP display. It does not call
    /// Dead itself.
    /// </summary>
    public void Damaged(double value,bool crit)
    {
        charaCurrentHP -= value;
        if(charaCurrentHP <= 0)
        {
            charaCurrentHP = 0;

        }
        if (crit == false)
        {
            ShowDamageText(gameManager.FormatNumberDouble(value));
            PunchPosition();
        }else if(crit == true)
        {
            ShowDamageTextCritical(gameManager.FormatNumberDouble(value));
            PunchPositionCitical();
        }

        if(charaType >= 2)
        {
            gameManager.uiManager.DisplayBossHP(charaCurrentHP, charaHP);
        }
        else
        {
            // Fill fraction: for example, 30 of 120 HP gives 0.25.
            double hpamount = charaCurrentHP / charaHP;
            hpBar.DOFillAmount((float)hpamount, 0.2f);
        }
        
        // Every 30th hit also snaps straight back to startPosition, on top of the reset that each
        // punch tween runs when it completes.
        posResetCount += 1;
        if (posResetCount >= 30)
        {
            PositionReset();
            posResetCount = 0;
        }
    }
    /// <summary>
    /// Reports the poison damage to GameManager, subtracts it, shows it and updates the HP display
    /// the same way Damaged does.
    /// </summary>
    private void PoisonDamaged()
    {
        gameManager.PoisonCalculation(poisonDamage);
        charaCurrentHP -= poisonDamage;

        ShowPoisonDamage(poisonDamage.ToString());
        MasterAudio.PlaySound("Foot_DeepWater_Scuff5");
        if (charaType >= 2)
        {
            gameManager.uiManager.DisplayBossHP(charaCurrentHP, charaHP);
        }
        else
        {
            double hpamount = charaCurrentHP / charaHP;
            hpBar.DOFillAmount((float)hpamount, 0.2f);
        }

    }

    public void Blinded(int value)
    {

        // A value of 30 gives accuracy 70, and any value of 50 or more gives 50. This sets only
        // accuracy; the expiry timer runs while isBlind is true.
        this.accuracy = 100 - value;
        if (accuracy <= 50){
            accuracy = 50;
        }
    }

    public void Charmed(int value)
    {
        // A value of 20 gives 80, and any value of 50 or more gives the floor of 50.
        this.atkDownValue = 100 - value;
        if(atkDownValue <= 50)
        {
            atkDownValue = 50;
        }
    }

    public void Stuned(float time)
    {
        isStun = true;
        // Pushes the next attack back by time seconds; a 2-second stun also sets a 6-second isStun
        // window.
        attackTimer -= time;
        stunResistanceCap = time * 3;
    }

    public void Cursed(int value)
    {
        this.isCruse = true;
        // A value of 20 gives 120; the result is capped at 150.
        this.curseValue = 100 + value;
        if (curseValue >= 150)
        {
            curseValue = 150;
        }
    }

    public void PunchPosition()
    {
        transform.DOPunchPosition(new Vector3(0.01f, 0, 0), 0.3f, 10, 1, false).OnComplete(PositionReset);
    }

    public void PunchPositionCitical()
    {
        transform.DOPunchPosition(new Vector3(0.02f, 0, 0), 0.3f, 10, 1, false).OnComplete(PositionReset);
    }
    //位置を戻す
    void PositionReset()
    {

        transform.position = startPosition;
    }



    public void ShowDamageText(string value)
    {

        GameObject damagetextobj = Instantiate(gameManager.damageTextObj, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        DamageTextSetUp(damagetextobj, value);
    }

    public void ShowDamageTextCritical(string value)
    {

        GameObject damagetextobj = Instantiate(gameManager.critDamageText, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        DamageTextSetUp(damagetextobj, value);
    }
    //ダメージ用のテキストの設定を行う
    private void DamageTextSetUp(GameObject textobj, string textvalue)
    {
        // Prefabs are spawned at the world origin, so after parenting under the canvas the local
        // position and scale are reset. The text then starts at the canvas center, and hpBarPos
        // supplies the offset.
        textobj.transform.SetParent(canvasObj.transform);
        textobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        textobj.transform.localScale = new Vector3(1f, 1f, 1f);
        textobj.GetComponent<FloatingText>().DisplayText(textvalue, hpBarPos);
    }

    public void ShowDamageTextPoison()
    {
        GameObject damagetextobj = Instantiate(gameManager.damageTextObjPoison, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        StatusEffectTextSetUp(damagetextobj);

    }

    public void ShowPoisonDamage(string value)
    {

        GameObject damagetextobj = Instantiate(gameManager.damageTextObjPoisonValue, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        DamageTextSetUp(damagetextobj, value);
    }

    public void ShowDamageTextBlind()
    {
        GameObject damagetextobj = Instantiate(gameManager.damageTextObjBlind, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        StatusEffectTextSetUp(damagetextobj);

    }

    public void ShowDamageTextCharm()
    {
        GameObject damagetextobj = Instantiate(gameManager.damageTextObjCharm, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        StatusEffectTextSetUp(damagetextobj);

    }

    public void ShowDamageTextStun()
    {
        GameObject damagetextobj = Instantiate(gameManager.damageTextObjStun, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        StatusEffectTextSetUp(damagetextobj);

    }

    public void ShowDamageTextCurse()
    {
        GameObject damagetextobj = Instantiate(gameManager.damageTextObjCurse, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        StatusEffectTextSetUp(damagetextobj);

    }

    /// <summary>
    /// Same placement as DamageTextSetUp, but for status labels that carry no number.
    /// </summary>
    private void StatusEffectTextSetUp(GameObject damagetextobj)
    {
        damagetextobj.transform.SetParent(canvasObj.transform);
        damagetextobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        damagetextobj.transform.localScale = new Vector3(1f, 1f, 1f);
        damagetextobj.GetComponent<FloatingText>().DisplayStatusEffect(hpBarPos);
    }


    public void ShowObtainedGoldText(string formatStr)
    {
        GameObject damagetextobj = Instantiate(gameManager.goldTextObj, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        damagetextobj.transform.SetParent(canvasObj.transform);
        damagetextobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        damagetextobj.transform.localScale = new Vector3(1f, 1f, 1f);
        damagetextobj.GetComponent<FloatingText>().DisplayObtainedGold(formatStr, hpBarPos);
    }

    /// <summary>
    /// The gem amount is shown through the same DisplayObtainedGold call used for gold.
    /// </summary>
    public void ShowObtainedGemText(int gemValue)
    {
        GameObject damagetextobj = Instantiate(gameManager.gemTextObj, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        damagetextobj.transform.SetParent(canvasObj.transform);
        damagetextobj.transform.localPosition = new Vector3(0f, 0f, 0f);
        damagetextobj.transform.localScale = new Vector3(1f, 1f, 1f);
        damagetextobj.GetComponent<FloatingText>().DisplayObtainedGold(gemValue.ToString(), hpBarPos);
    }

    /// <summary>
    /// Invoked 0.4 seconds after a type 2 death; grants one gem and shows its text and sound.
    /// </summary>
    private void BossDefeated()
    {
        gameManager.GetGem(1);
        ShowObtainedGemText(1);
        MasterAudio.PlaySound("Pickup_Coins03");
    }

    /// <summary>
    /// Invoked 0.4 seconds after a type 3 death with the same one-gem reward.
    /// </summary>
    private void EpicBossDefeated()
    {
        gameManager.GetGem(1);
        ShowObtainedGemText(1);
        MasterAudio.PlaySound("Pickup_Coins03");
    }

    public void Dead()
    {
        // Pushes the timer 100 seconds back, so no attack fires during the 2-second removal.
        attackTimer -= 100;
        isDisappearing = true;
        isPoison = false;
        isBlind = false;
        isCharm = false;
        isStun = false;
        isCruse = false;
        MasterAudio.PlaySound("Pickup_Coins01");
        // Types 2 and 3 get a delayed gem reward and hide the boss panel; other types get no gem.
        if (charaType == 2)
        {
            Invoke("BossDefeated", 0.4f);
            gameManager.uiManager.HideBossHPPanel();
        }
        else if (charaType == 3)
        {
            Invoke("EpicBossDefeated", 0.4f);
            gameManager.uiManager.HideBossHPPanel();
        }

        if(hasFollowers == true)
        {
            gameManager.DestroyFollowers();
        }

        if(charaID == 147)
        {
            shadowbehav.Dead();
        }

        // Type 1 counts as a boss kill here even though it uses a bar on the enemy.
        if(charaType >= 1)
        {
            gameManager.totalbosseskilled++;
        }
        else
        {
            gameManager.totalenemieskilled++;
        }

        // Types 2 and above have no hpBarGroup; they use the boss HP panel.
        if (charaType < 2)
        {
            hpBarGroup.DOFade(0, 0.2f);
        }
        Destroy(this.gameObject, 2f);
    }

    /// <summary>
    /// Removes the enemy with the same timer push, fade and 2-second destroy as Dead, but gives no
    /// reward, plays no sound and leaves followers, the shadow and the kill counters untouched.
    /// </summary>
    public void EnterBOSS()
    {
        attackTimer -= 100;
        isDisappearing = true;
        isPoison = false;
        isBlind = false;
        isCharm = false;
        isStun = false;
        isCruse = false;

        hpBarGroup.DOFade(0, 0.2f);
        Destroy(this.gameObject, 2f);
    }
}
