/*
 * Drives the in-battle user interface: it takes GameManager and CharaDB from the gmObject object
 * and turns their values into text, fill bars, masks and DOTween animations, and it passes button
 * taps back to GameManager. The magic, summon and upgrade menus switch through the showing* flags.
 * The upgrade menu holds four sliding tabs, tracked by currentUGPanelvalue. Each Check* method
 * compares the current gold or gems with costs held in CharaDB and shows or hides the masks over
 * those buttons, so it has to run again after gold, gems or costs change. The upgrade, settings,
 * present and shop panels clear GameManager.onGoing while open, and the game-over, continue and
 * reincarnation flows write progress to PlayerPrefs and load scenes behind a full-screen fade.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Globalization;

public class UIManager : MonoBehaviour
{
	//スクリプト内の変数などを管理するオブジェクト
	public GameObject gmObject;
	/// <summary>
	/// Fetched from gmObject in Start, so public methods that read gameManager or charaDB only work
	/// once Start has run.
	/// </summary>
	GameManager gameManager;
	/// <summary>
	/// Supplies levels, costs and unlock states. Its cost arrays are indexed by 0-based UI row,
	/// while its skill, hero and monster databases are keyed from 1 (see Start).
	/// </summary>
	CharaDB charaDB;

	//メインカメラ
	public GameObject mainCamera;

	//所持金の表示
	public Text goldText;
	public Text gemText;

	//現在のステージ、ウェーブ番号の表示
	public Text stageWaveText;

	//魔法メニューパネル、召喚メニューパネル、UG(アップグレード)メニューパネル 本体のGameObject
	public GameObject magicPanel, summonPanel, upgradePanel;
	//メニューボタンのイメージ（ボタンは4つ配置してあって、今表示しているメニューに対応するボタンを光らせるので，そのボタンのイメージを参照）
	public Image magicButton, summonButton, upgradeButton;

	//ボタン誤爆防止用の保護用ゾーン
	public GameObject buttonGuardbottom, buttonGuardR, buttonGuardL;

	//召喚サークル表示用のイメージ系（演出用にアニメーションさせる関係で2枚用意しました）
	[SerializeField]
	Image summonCircleBack, summonCircleFront, summonCircleEffect;
	//現在召喚されるチャラの要素アイコン
	public Image currentGrimoireImage;
	//次に召喚されるチャラの召喚に必要なMPに相当する召喚サークル
	public Image requiredMPImage;
	//召喚者HPとMPバー
	public Image summonerHPBar;
	public Text summonerHPText;
	public Image summonerMPBar;
	public Text summonerMPText;

	//魔方陣表示用のイメージ系（演出用にアニメーションさせる関係で2枚用意しました）
	[SerializeField]
	Image magicCircleBack, magicCircleFront,magicCircleEffect1;

	//スペルブックの表示
	[SerializeField]
	Image spellBookFire, spellBookWater, spellBookWind, spellBookEarth, currentSpellBookImage;

	//魔法メニューの召喚円
	public Image grimoire1g, grimoire2f, grimoire3o, grimoire4s, grimoire5t, grimoire6l;

	//画面にパネルが表示されているかどうかをチェックするためのBool
	public bool showingMagicPanel, showingSummonPanel, showingUpgradePanel;


	//召喚メニューパネルのUpgradeボタン群
	[SerializeField]
	Image ugSummonerButton,ugGrimoireButton, ugHeroButton, ugBoostButton;

	//upgradeメニューパネルの表示オブジェクト
	[SerializeField]
	GameObject upgradePanelSummoner, upgradePanelGrimoire, upgradePanelHero, upgradePanelBoost;

	/// <summary>
	/// Off-screen x positions for the tab slides. A tab entering from the left starts at -642, and
	/// one leaving to the right ends at 642.
	/// </summary>
	float panelLeft = -642f;
	float panelRight = 642f;
    /// <summary>
    /// Never assigned, so it keeps the float default 0, and the visible tab rests at local x 0.
    /// </summary>
    float panelCenter;
	/// <summary>
	/// Shared by the tab slides and the indicator mark, so both arrive together.
	/// </summary>
	float panelMoveDuration = 0.2f;

	//Upgradeメニューパネルのインジケータ
	public GameObject upgradeDisplayMark;
	/// <summary>
	/// Open upgrade tab: 1 summoner, 2 grimoire, 3 hero, 4 boost. It starts at 1, so the summoner
	/// tab counts as already shown and a first tap on it does nothing.
	/// </summary>
	int currentUGPanelvalue = 1;

	/// <summary>
	/// Local x of the indicator mark under tabs 1 to 4, laid out symmetrically about 0.
	/// </summary>
	float markpos1 = -239f;
	float markpos2 = -79f;
	float markpos3 = 79f;
	float markpos4 = 239f;

	//Upgradeボタンメニューの各種ボタンのイメージ
	public  Sprite[] allButtonImages = new Sprite[8];

	//Upgradeメニュー「召喚者」パネル 表示用テキスト
	[SerializeField]
	GameObject[] upgradeSkillMask = new GameObject[6];

	[SerializeField]
	Text[] upgradeSkillLVText = new Text[6];

	[SerializeField]
	Text[] upgradeSkillGoldText = new Text[6];

	/// <summary>
	/// One mask per skill row. CheckRequiredGoldSummonerPanel toggles each one against
	/// summonerSkillUnlockGold for that row.
	/// </summary>
	[SerializeField]
	GameObject[] upgradeSkillUnkockMask = new GameObject[6];

	[SerializeField]
	Text[] upgradeSkillUnlockGold = new Text[6];

	//Upgradeパネル「魔法グリモワール」パネル 表示用テキスト
	[SerializeField]
	Text ugSummonerLVtext, ugSummonerHPtext, ugSummonerHPGoldtext, ugSummonerMPtext, ugSummonerMPGoldtext;

	[SerializeField]
	GameObject upgradeSummonerHPMask, upgradeSummonerMPMask;

	public Image testCircle;

	[SerializeField]
	Text[] grimUpgradeText = new Text[3];

	//Upgradeパネル「エレメント」パネル 表示用テキスト
	[SerializeField]
	Text[] upgradeSpellLVText = new Text[6];

	[SerializeField]
	Text[] upgradeSpellValueText = new Text[6];

	[SerializeField]
	Text[] upgradeSpellGoldText = new Text[6];

	[SerializeField]
	GameObject[] upgradeSpellMask = new GameObject[6];

	[SerializeField]
	GameObject[] upgradeSpellUnlock = new GameObject[6];

	[SerializeField]
	Text[] upgradeHeroUnlockGold = new Text[6];

	//Upgradeパネル「精霊の魔鏡」パネル 表示用テキスト
	[SerializeField]
	GameObject[] upgradeMonsterATKMask = new GameObject[13];

	[SerializeField]
	GameObject[] upgradeMonsterUnlockMask = new GameObject[13];

	[SerializeField]
	Text[] upgradeMonsterUnlockGold = new Text[13];

	[SerializeField]
	Text[] upgradeMonsterLVText = new Text[13];

	[SerializeField]
	Text[] upgradeMonsterATKText = new Text[13];

	[SerializeField]
	Text[] upgradeMonsterGoldText = new Text[13];

	//Upgradeパネル「Stats」パネル 表示用テキスト
	[SerializeField]
	Text[] statsText = new Text[8];

	//Upgradeパネル「Present」パネル
	[SerializeField]
	GameObject[] presentRewardMask = new GameObject[2];

	[SerializeField]
	GameObject[] gemicon = new GameObject[2];

	//Upgradeパネル「Shop」パネル
	[SerializeField]
	GameObject[] shopRewardMask = new GameObject[2];

	[SerializeField]
	GameObject[] shopGemMask2 = new GameObject[2];

	//魔法グリモワールの召喚サークルのカラー
	Color[] magicCircleBackColor = { new Color(0.316f, 0.316f, 0.316f), new Color(0.515f, 0.515f, 0.515f) }; //魔方陣雛形外周の色 [0]本体 [1]光る
	/// <summary>
	/// SetGrimoire indexes this array directly with the grimoire id it receives.
	/// </summary>
	public Sprite[] allGrimoireSprites = new Sprite[7];
	/// <summary>
	/// Together with the Shine array, this is indexed by the id passed to MagicCircleFrontColor,
	/// MagicCircleFrontReady and MagicFinish, so valid ids are 0 to 4.
	/// </summary>
	Color[] magicCircleColorNormal = { new Color(1f, 1.0f, 1.0f), new Color(0.831f, 0.202f, 0.202f), new Color(0.083f, 0.543f, 0.868f), new Color(0.369f, 0.809f, 0.372f), new Color(0.831f, 0.744f, 0.379f) };  //属性ないときの色
	Color[] magicCircleColorShine = { new Color(1f, 1.0f, 1.0f), new Color(1.000f, 0.228f, 0.228f), new Color(0.000f, 0.586f, 1f), new Color(0.474f, 0.949f, 0.478f), new Color(0.941f, 0.848f, 0.457f) }; //属性あるときの色　白、火、水、風、土

	//召喚円の初期カラー
	Color summonCircleNormal = new Color(0.177f, 0.86f, 0.89f);

	//召喚円が光る時のカラー
	Color summonCircleShine = new Color(0f, 0.958f, 1f);

	//自動召喚の時のカラー
	public Color summonCircleAuto = new Color(0.950f, 0.809f, 1f);



	//ゲームオーバー用の各種Objectと変数
	[SerializeField]
	Image fadeImage;

	[SerializeField]
	GameObject gameoverPanel, continuePanel, restartPanel;

	[SerializeField]
	GameObject continueVideoMask, continueGoldMask;

	[SerializeField]
	Text continueGoldText;
	/// <summary>
	/// Set by ShowGameOverPanel and paid later by ContinueButtonGold, so it always holds the price
	/// from the most recent boss defeat.
	/// </summary>
	double continueRequiredGold;

	//Settings画面のUI
	[SerializeField]
	GameObject settingsPanel, creditPanel, statsPanel;


	//Present画面のＵＩ
	[SerializeField]
	GameObject presentPanelGold;
	[SerializeField]
	Text presentGoldText;
	/// <summary>
	/// Filled from CharaDB.TotalRequiredGold() each time the gold present panel opens.
	/// </summary>
	double presentGoldValue;

	[SerializeField]
	GameObject presentPanelGem;

	// Boss状態表示用UI
	[SerializeField]
	GameObject bossHPPanel;
	[SerializeField]
	Image bossHPbar;
	[SerializeField]
	Text bossHPText;

	//マナ不足通知
	[SerializeField]
	GameObject notificationPanel;

	//自動召喚のパネルカウント用
	[SerializeField]
	GameObject autoSummonCountPanel;

	//自動召喚のタイマー
	[SerializeField]
	Text autoSummonTimerText;

	//「Shop」パネル
	[SerializeField]
	GameObject shopPanel;

	[SerializeField]
	Text exchangeGoldText;
	/// <summary>
	/// Set each time the shop opens. Both ShopExchangeButton and ShopVideoGoldButton pay this
	/// amount.
	/// </summary>
	double exchangeGoldValue;

	[SerializeField]
	GameObject[] upgradeBoost1UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost2UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost3UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost4UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost5UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost6UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost7UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost8UnlockMask = new GameObject[5];

	[SerializeField]
	GameObject[] upgradeBoost9UnlockMask = new GameObject[5];

	//リインカーネーション

	[SerializeField]
	GameObject reincarnationPanel;

	[SerializeField]
	Text goldBonusText;

	[SerializeField]
	GameObject reincarnationMask;

	[SerializeField]
	GameObject reincarnationLockMask;

	/// <summary>
	/// Loaded from and written back to the ADCOUNT preference inside GameOverRetryButton, so the
	/// count carries across sessions.
	/// </summary>
	int interstitialCount;

	//高レアチャラボタン
	[SerializeField]
	GameObject bossButton;

	[SerializeField]
	GameObject upgradeGrimoireATKMask;

	[SerializeField]
	Sprite[] allUpgradeButtonImages = new Sprite[8];



	// Use this for initialization
	void Start()
	{

		//GameManagerのスクリプトを参照したと名入れる変数を取得
		gameManager = gmObject.GetComponent<GameManager>();

		//charaDBのスクリプトを参照したと名入れる変数を取得
		charaDB = gmObject.GetComponent<CharaDB>();

		//画面構成の初期化
		HideSummonPanel();
		// All three menus are hidden before summon is shown, so that summon ends up the only menu
		// flagged as showing. HideUpgradePanel also sets GameManager.onGoing to true here.
		HideMagicPanel();
		HideUpgradePanel();
		// AllButtonOff darkens every menu button, and ShowSummonPanel then lights only the summon
		// button.
		AllButtonOff();
		ShowSummonPanel();
		ButtonGuardOFF();

		//スペルブックを初期化
		spellBookFire.DOFade(0f, 0f);
		// Hides the first book icon at once. SetGrimoire fades an icon out when its book becomes
		// current and back in when it stops being current.
		grimoire1g.DOFade(0f, 0f);

		//召喚者状態を表示
		DisplaySummonerHP(charaDB.summonerLV, charaDB.summonerHP, charaDB.summonerHPRequiredGold);

		//スキル状態を表示
		for (int i = 0; i <= 5; i++)
		{
			// UI rows are 0-based and skilldatabase is keyed from 1, so row i shows entry i+1.
			int id = i + 1;
			int level = charaDB.skilldatabase[id].skillLV;
			DisplaySummonerSkillLV(i, level, charaDB.summonerSkillRequiredGold[i]);
			upgradeSkillUnlockGold[i].text = gameManager.FormatNumberDouble(charaDB.summonerSkillUnlockGold[i]);
		}

		//ヒーロー状態を表示
		for (int i = 0; i <= 5; i++)
		{
			// Hero rows follow the same offset: row 0 shows herodatabase[1]. The level, value and
			// cost go to the upgradeSpell* text arrays.
			int id = i + 1;
			int level = charaDB.herodatabase[id].heroLV;
			double value = charaDB.herodatabase[id].heroValue;
			DisplayHeroStatus(i, level, value, charaDB.heroRequiredGold[i]);
			upgradeHeroUnlockGold[i].text = gameManager.FormatNumberDouble(charaDB.heroUnlockGold[i]);
		}

		//グリモワール状態を表示
		DisplayGrimoireStatus(charaDB.grimoireLV, charaDB.grimoireATK, charaDB.grimoireRequiredGold);

		//モンスター状態を表示
		for (int i = 0; i <= 12; i++)
		{
			// Thirteen monster rows, from monsterdatabase[1] to monsterdatabase[13]. The cost for
			// the next level comes from monsterATKRequiredGold[i].
			int id = i + 1;
			int level = charaDB.monsterdatabase[id].charaLV;
			double atk = charaDB.monsterdatabase[id].charaATK;
			double gold = charaDB.monsterATKRequiredGold[i];
			DisplayMonsterStatus(i, level, atk, gold);
			// Row 0 has no unlock price text, which matches the i > 0 check in
			// CheckRequiredGoldGrimoirePanel.
			if (i > 0){
			upgradeMonsterUnlockGold[i].text = gameManager.FormatNumberDouble(charaDB.monsterUnlockGold[i]);
			}
		}

		//Gameover画面を無効にする
		gameoverPanel.SetActive(false);

		//Twitter、Facebookボタン押した時についているアイコンの制御
		if (PlayerPrefs.GetInt("TWITTERGEM") == 1)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so the gem icon stays visible until
			// TwitterButton stores 1.
			gemicon[0].SetActive(false);
		}

		if (PlayerPrefs.GetInt("FACEBOOKGEM") == 1)
		{
			gemicon[1].SetActive(false);
		}

	}

	// Update is called once per frame
	void Update()
	{

	}

	void InitializeUI()
	{

	}


	////////////////////////////////////////////////////////////
	// GameManagerから呼ばれる関数群（UIの状態を変化させる）  //
	////////////////////////////////////////////////////////////


	//所持金のテキストを更新
	public void DisplayGoldText(string value)
	{
		goldText.text = value;
	}

	//所持魔石のテキストを更新
	public void DisplayGemText(int value)
	{
		// The #,0 pattern groups thousands with no decimals. For example, 12345 shows as 12,345
		// under a culture that groups with commas.
		string formatted = string.Format("{0:#,0}", value);
		gemText.text = formatted;
	}

	//「Stage - Wave」のテキストを更新
	public void DisplayStageText(int stageValue, int waveValue)
	{
		// For example, stage 3, wave 7 gives "3 - 7".
		stageWaveText.text = stageValue + " - " + waveValue;

	}

	//現在のグリモワールの状態を変更
	public void SetGrimoire(int value)
	{

		// Read before gameManager.SetGrimoire changes it, because the old id decides which book
		// icon fades back in.
		int preValue = gameManager.selectedGrimoireID;

		if (preValue == value) // 選択したグリが元と同じなら何もしないで戻る。
		{
			return;
		}

		gameManager.SetGrimoire(value); // GameManager内のグリ種類変数を変える

		// The current-book image starts transparent at 225x297, then shrinks to 150x198 while
		// fading in over 0.4 s. Each change pops in from slightly larger.
		currentGrimoireImage.color = new Color(255f, 255f, 255f, 0f);
		currentGrimoireImage.sprite = allGrimoireSprites[value];
		currentGrimoireImage.rectTransform.sizeDelta = new Vector2(225f, 297f);

		currentGrimoireImage.rectTransform.DOSizeDelta(new Vector2(150f, 198f), 0.4f);
		currentGrimoireImage.DOFade(1f, 0.4f);

		//グリエレメントの回転状態を変える
		MasterAudio.PlaySound("Book_Drop_Carpet03");

		// The book that was current becomes selectable again, so its icon fades back in. An id
		// outside 1 to 6 matches no case and nothing fades.
		switch (preValue)
		{
			case 1:
				grimoire1g.DOFade(1f, 0.4f);
				break;
			case 2:
				grimoire2f.DOFade(1f, 0.4f);
				break;
			case 3:
				grimoire3o.DOFade(1f, 0.4f);
				break;
			case 4:
				grimoire4s.DOFade(1f, 0.4f);
				break;
			case 5:
				grimoire5t.DOFade(1f, 0.4f);
				break;
			case 6:
				grimoire6l.DOFade(1f, 0.4f);
				break;
		}

		// The chosen book's icon fades out, because that book is now shown in currentGrimoireImage
		// instead.
		switch (value)
		{
			case 1:
				grimoire1g.DOFade(0f, 0.4f);
				break;
			case 2:
				grimoire2f.DOFade(0f, 0.4f);
				break;
			case 3:
				grimoire3o.DOFade(0f, 0.4f);
				break;
			case 4:
				grimoire4s.DOFade(0f, 0.4f);
				break;
			case 5:
				grimoire5t.DOFade(0f, 0.4f);
				break;
			case 6:
				grimoire6l.DOFade(0f, 0.4f);
				break;
		}


	}

	//魔法ボタンを押した時
	public void MainButtonMagic()
	{

		// Does nothing only when magic is already the visible menu. If the upgrade panel covers
		// it, the upgrade panel is closed and the magic panel is built again.
		if (showingMagicPanel == true && showingUpgradePanel == false)
		{
			// 魔法画面が表示されてたらなにもしない
		}
		else
		{
			AllButtonOff();   //メニューボタン3つの表示を黒にする
			HideSummonPanel();//後から表示するから今見えてる古いパネルを消す
			HideUpgradePanel();
			ShowMagicPanel(); //今から表示する新しいパネル
			MasterAudio.PlaySound("Menu_Click19");//タップしたことを知らせる音
		}


	}

	//召喚ボタンを押した時
	public void MainButtonSummon()
	{
		// Same rule as MainButtonMagic, applied to the summon menu.
		if (showingSummonPanel == true && showingUpgradePanel == false)
		{
			// 召喚画面が表示されてたらなにもしない
		}
		else
		{
			AllButtonOff();
			HideMagicPanel();
			HideUpgradePanel();
			ShowSummonPanel();
			MasterAudio.PlaySound("Menu_Click19");
		}
	}


	//魔法ボタンタップ時の処理
	void ShowMagicPanel()
	{
		// Sets the flag that MainButtonMagic and CheckUpgradePanel read. The lit sprite at index 3
		// pairs with the dark index 2 that AllButtonOff sets.
		magicPanel.SetActive(true);
		showingMagicPanel = true;
		magicButton.sprite = allButtonImages[3];

		// GlowMagicCircleBack also kills the summon circle's loop, so only the magic circle keeps
		// pulsing.
		GlowMagicCircleBack();
		gameManager.InStageCircleColorSetMagic();

		// Each book snaps 100 units outward with a zero-length tween, then slides 100 units back
		// in with OutBack, so it overshoots a little. Left-hand books use negative x and
		// right-hand books positive x.
		spellBookFire.rectTransform.DOLocalMove(new Vector3(-400f, 90f, 0f), 0f);
		spellBookFire.rectTransform.DOLocalMove(new Vector3(-300f, 90f, 0f), 0.2f).SetEase(Ease.OutBack);

		spellBookWater.rectTransform.DOLocalMove(new Vector3(400f, 90f, 0f), 0f);
		spellBookWater.rectTransform.DOLocalMove(new Vector3(300f, 90f, 0f), 0.2f).SetEase(Ease.OutBack);

		spellBookWind.rectTransform.DOLocalMove(new Vector3(-400f, -71f, 0f), 0f);
		spellBookWind.rectTransform.DOLocalMove(new Vector3(-300f, -71f, 0f), 0.2f).SetEase(Ease.OutBack);

		spellBookEarth.rectTransform.DOLocalMove(new Vector3(400f, -71f, 0f), 0f);
		spellBookEarth.rectTransform.DOLocalMove(new Vector3(300f, -71f, 0f), 0.2f).SetEase(Ease.OutBack);

	}

	//魔法選択時消す処理
	void HideMagicPanel()
	{
		// Deactivates at once, with no tween, and clears the flag the menu buttons test.
		magicPanel.SetActive(false);
		showingMagicPanel = false;
	}



	//召喚ボタンタップ時の処理
	void ShowSummonPanel()
	{
		// Mirrors ShowMagicPanel for the summon menu. The lit sprite at index 5 pairs with the
		// dark index 4.
		summonPanel.SetActive(true);
		showingSummonPanel = true;
		summonButton.sprite = allButtonImages[5];

		GlowSummonCircleBack();
		gameManager.InStageCircleColorSetSummon();

		// Same slide-in as the spell books, for six icons in three rows at y 118, -11 and -140.
		grimoire1g.rectTransform.DOLocalMove(new Vector3(-400f, 118f, 0f), 0f);
		grimoire1g.rectTransform.DOLocalMove(new Vector3(-300f, 118f, 0f), 0.2f).SetEase(Ease.OutBack);

		grimoire2f.rectTransform.DOLocalMove(new Vector3(400f, 118f, 0f), 0f);
		grimoire2f.rectTransform.DOLocalMove(new Vector3(300f, 118f, 0f), 0.2f).SetEase(Ease.OutBack);

		grimoire3o.rectTransform.DOLocalMove(new Vector3(-400f, -11f, 0f), 0f);
		grimoire3o.rectTransform.DOLocalMove(new Vector3(-300f, -11f, 0f), 0.2f).SetEase(Ease.OutBack);

		grimoire4s.rectTransform.DOLocalMove(new Vector3(400f, -11f, 0f), 0f);
		grimoire4s.rectTransform.DOLocalMove(new Vector3(300f, -11f, 0f), 0.2f).SetEase(Ease.OutBack);

		grimoire5t.rectTransform.DOLocalMove(new Vector3(-400f, -140f, 0f), 0f);
		grimoire5t.rectTransform.DOLocalMove(new Vector3(-300f, -140f, 0f), 0.2f).SetEase(Ease.OutBack);

		grimoire6l.rectTransform.DOLocalMove(new Vector3(400f, -140f, 0f), 0f);
		grimoire6l.rectTransform.DOLocalMove(new Vector3(300f, -140f, 0f), 0.2f).SetEase(Ease.OutBack);

	}

	//召喚ボタン選択時消す処理
	void HideSummonPanel()
	{
		summonPanel.SetActive(false);
		showingSummonPanel = false;
	}

	//UGボタンを押した時
	public void CheckUpgradePanel()
	{
		// Works as a toggle. Opening the upgrade panel leaves showingMagicPanel and
		// showingSummonPanel as they were, so on close those flags still say which menu lay
		// underneath, and that menu is shown again.
		if (showingUpgradePanel == true)
		{
			AllButtonOff();
			HideUpgradePanel();
			if (showingMagicPanel == true)
			{
				ShowMagicPanel();
			}
			else if (showingSummonPanel == true)
			{
				ShowSummonPanel();
			}

		}
		else
		{
			//アップグレード表示時
			ShowUpgradePanel();
		}

		//アップグレードボタンを押した時の音
		MasterAudio.PlaySound("Menu_Click19");

	}




	//UG(アップグレード)ボタンタップ時の処理
	void ShowUpgradePanel()
	{
		// Refreshes the masks of every tab on opening, because gold and gems may have changed
		// while the panel was closed, whichever tab is currently in view.
		upgradePanel.SetActive(true);
		showingUpgradePanel = true;
		// Cleared here and set back in HideUpgradePanel.
		GameManager.onGoing = false;
		upgradeButton.sprite = allButtonImages[7];
		CheckRequiredGoldSummonerPanel();
		CheckRequiredGemSummonerPanel();
		CheckRequiredGoldSpellPanel();
		CheckRequiredGoldGrimoirePanel();
		CheckRequiredGemGrimoirePanel();
		CheckRequiredGemBoostPanel();

	}


	//UG表示パネル終了時消す処理
	void HideUpgradePanel()
	{
		// Sets GameManager.onGoing to true even when the upgrade panel was not open. This happens
		// in Start and on every menu switch through MainButtonMagic or MainButtonSummon.
		upgradePanel.SetActive(false);
		showingUpgradePanel = false;
		GameManager.onGoing = true;
	}

	//UGパネル内の各ボタンが押された時（召喚者）
	public void UpgradePanelSummonerButton(int nextvalue)
	{
		// nextvalue is the tab number the button stands for. Tapping the open tab returns before
		// any sound or tween.
		if (nextvalue == currentUGPanelvalue)
		{
			return; //もともと同じパネルが開かれてた場合は何も再生しない
		}

		AllUpgradeBttonOff(); //タップされたら真っ先にボタンをすべて暗く戻す

		// In allUpgradeButtonImages, odd indices are the lit sprites and even indices the dark
		// ones that AllUpgradeBttonOff restores.
		ugSummonerButton.sprite = allUpgradeButtonImages[1];

		// The mark and the panels use the same panelMoveDuration, so they move in step.
		upgradeDisplayMark.transform.DOLocalMoveX(markpos1 ,panelMoveDuration);
		ShowUpgradePanelSummoner();
		CheckRequiredGoldSummonerPanel();
		CheckRequiredGemSummonerPanel();
		MasterAudio.PlaySound("Book_PageTurn02");

		// Tabs are ordered 1 to 4 from left to right, so moving to tab 1 sends whichever tab was
		// open off to the right. Tab 1 itself always enters from the left.
		switch (currentUGPanelvalue)
		{
			case 2:
				HideUpgradePanelGrimoiretoRight();
				break;
			case 3:
				HideUpgradePanelHerotoRight();
				break;
			case 4:
				HideUpgradePanelBoost();
				break;

		}

		// Written last, because the switch above needs the previous tab.
		currentUGPanelvalue = 1;

	}

	//UGパネル内の各ボタンが押された時（魔法グリモワール）
	public void UpgradePanelGrimoireButton(int nextvalue)
	{

		if (nextvalue == currentUGPanelvalue)
		{
			return; //もともと同じパネルが開かれてた場合は何も再生しない
		}

		AllUpgradeBttonOff(); //タップされたら真っ先にボタンをすべて暗く戻す

		ugGrimoireButton.sprite = allUpgradeButtonImages[3];

		upgradeDisplayMark.transform.DOLocalMoveX(markpos2, panelMoveDuration);
		CheckRequiredGoldGrimoirePanel();
		CheckRequiredGemGrimoirePanel();
		MasterAudio.PlaySound("Book_PageTurn02");

		// From tab 1, on its left, the grimoire tab enters from the right while summoner leaves to
		// the left. From tab 3 or 4 it enters from the left while those leave to the right.
		switch (currentUGPanelvalue)
		{
			case 1:
				ShowUpgradePanelGrimoireFromRight();
				HideUpgradePanelSummoner();
				break;
			case 3:
				ShowUpgradePanelGrimoireFromLeft();
				HideUpgradePanelHerotoRight();
				break;
			case 4:
				ShowUpgradePanelGrimoireFromLeft();
				HideUpgradePanelBoost();
				break;

		}

		currentUGPanelvalue = 2;

	}

	//UGパネル内の各ボタンが押された時（エレメント）
	public void UpgradePanelHeroButton(int nextvalue)
	{
		if (nextvalue == currentUGPanelvalue)
		{
			return; //もともと同じパネルが開かれてた場合は何も再生しない
		}


		AllUpgradeBttonOff(); //タップされたら真っ先にボタンをすべて暗く戻す

		ugHeroButton.sprite = allUpgradeButtonImages[5];

		upgradeDisplayMark.transform.DOLocalMoveX(markpos3, panelMoveDuration);
		CheckRequiredGoldSpellPanel();
		MasterAudio.PlaySound("Book_PageTurn02");

		// From tab 1 or 2 the hero tab enters from the right and the old tab leaves left. From tab
		// 4 it enters from the left while boost leaves right.
		switch (currentUGPanelvalue)
		{
			case 1:
				ShowUpgradePanelHeroFromRight();
				HideUpgradePanelSummoner();
				break;
			case 2:
				ShowUpgradePanelHeroFromRight();
				HideUpgradePanelGrimoiretoLeft();
				break;
			case 4:
				ShowUpgradePanelHeroFromLeft();
				HideUpgradePanelBoost();
				break;

		}

		currentUGPanelvalue = 3;

	}

	//UGパネル内の各ボタンが押された時（精霊の魔鏡）
	public void UpgradePanelBoostButton(int nextvalue)
	{
		if (nextvalue == currentUGPanelvalue)
		{
			return; //もともと同じパネルが開かれてた場合は何も再生しない
		}
		AllUpgradeBttonOff(); //タップされたら真っ先にボタンをすべて暗く戻す

		ugBoostButton.sprite = allUpgradeButtonImages[7];

		upgradeDisplayMark.transform.DOLocalMoveX(markpos4, panelMoveDuration);
		CheckRequiredGemBoostPanel();
		MasterAudio.PlaySound("Book_PageTurn02");

		// Boost is the rightmost tab, so it always enters from the right and the previous tab
		// always leaves to the left.
		switch (currentUGPanelvalue)
		{
			case 1:
				ShowUpgradePanelBoost();
				HideUpgradePanelSummoner();
				break;
			case 2:
				ShowUpgradePanelBoost();
				HideUpgradePanelGrimoiretoLeft();
				break;
			case 3:
				ShowUpgradePanelBoost();
				HideUpgradePanelHerotoLeft();
				break;

		}

		currentUGPanelvalue = 4;

	}

	//UG各ボタンのUI - アクティブ状態から表示/非表示部分を分離
	void ShowUpgradePanelSummoner()
	{
		// A zero-length tween snaps the panel to its starting x before the timed slide, so each
		// slide starts from the edge even if an earlier tween was interrupted.
		upgradePanelSummoner.transform.DOLocalMoveX(panelLeft, 0f);
		upgradePanelSummoner.transform.DOLocalMoveX(panelCenter, panelMoveDuration);
	}

	void HideUpgradePanelSummoner()
	{
		// Hide starts from the centre instead, so the panel always travels its full width off
		// screen.
		upgradePanelSummoner.transform.DOLocalMoveX(panelCenter, 0f);
		upgradePanelSummoner.transform.DOLocalMoveX(panelLeft, panelMoveDuration);
	}

	void ShowUpgradePanelGrimoireFromRight()
	{
		upgradePanelGrimoire.transform.DOLocalMoveX(panelRight, 0f);
		upgradePanelGrimoire.transform.DOLocalMoveX(panelCenter, panelMoveDuration);
	}
	
	void ShowUpgradePanelGrimoireFromLeft()
	{
		upgradePanelGrimoire.transform.DOLocalMoveX(panelLeft, 0f);
		upgradePanelGrimoire.transform.DOLocalMoveX(panelCenter, panelMoveDuration);
	}

	void HideUpgradePanelGrimoiretoRight()
	{
		upgradePanelGrimoire.transform.DOLocalMoveX(panelCenter, 0f);
		upgradePanelGrimoire.transform.DOLocalMoveX(panelRight, panelMoveDuration);
	}
	
	void HideUpgradePanelGrimoiretoLeft()
	{
		upgradePanelGrimoire.transform.DOLocalMoveX(panelCenter, 0f);
		upgradePanelGrimoire.transform.DOLocalMoveX(panelLeft, panelMoveDuration);
	}

	void ShowUpgradePanelHeroFromRight()
	{
		upgradePanelHero.transform.DOLocalMoveX(panelRight, 0f);
		upgradePanelHero.transform.DOLocalMoveX(panelCenter, panelMoveDuration);
	}
	
	void ShowUpgradePanelHeroFromLeft()
	{
		upgradePanelHero.transform.DOLocalMoveX(panelLeft, 0f);
		upgradePanelHero.transform.DOLocalMoveX(panelCenter, panelMoveDuration);
	}

	void HideUpgradePanelHerotoRight()
	{
		upgradePanelHero.transform.DOLocalMoveX(panelCenter, 0f);
		upgradePanelHero.transform.DOLocalMoveX(panelRight, panelMoveDuration);
	}
	
	void HideUpgradePanelHerotoLeft()
	{
		upgradePanelHero.transform.DOLocalMoveX(panelCenter, 0f);
		upgradePanelHero.transform.DOLocalMoveX(panelLeft, panelMoveDuration);
	}

	void ShowUpgradePanelBoost()
	{
		upgradePanelBoost.transform.DOLocalMoveX(panelRight, 0f);
		upgradePanelBoost.transform.DOLocalMoveX(panelCenter, panelMoveDuration);
	}

	void HideUpgradePanelBoost()
	{
		upgradePanelBoost.transform.DOLocalMoveX(panelCenter, 0f);
		upgradePanelBoost.transform.DOLocalMoveX(panelRight, panelMoveDuration);
	}

	//UGアップグレードパネルの各ボタンを非アクティブ化
	void AllUpgradeBttonOff()
	{
		// Dark sprites sit at the even indices 0, 2, 4 and 6. Each button's lit sprite is the next
		// index up.
		ugSummonerButton.sprite = allUpgradeButtonImages[0];
		ugGrimoireButton.sprite = allUpgradeButtonImages[2];
		ugHeroButton.sprite = allUpgradeButtonImages[4];
		ugBoostButton.sprite = allUpgradeButtonImages[6];
	}

	//メニューボタンをすべて非アクティブ表示にする
	public void AllButtonOff()
	{
		// Indices 2, 4 and 6 are the dark sprites for magic, summon and upgrade. Show*Panel sets
		// the next index up to light one button.
		magicButton.sprite = allButtonImages[2];
		summonButton.sprite = allButtonImages[4];
		upgradeButton.sprite = allButtonImages[6];
	}

	//魔石で強化したことで影響がでるub（boostUnlockGem[]とboostUnlockState[]
	public void CheckRequiredGemBoostPanel()
	{
		// For each of the nine boosts, boostUnlockState (0 to 4) picks which of the five masks in
		// that boost's row reflects the current gem price. A state above 4 leaves the whole row
		// untouched. Only that one mask is toggled, so the other masks in the row keep their last
		// setting. For example, state 2 with 30 gems against a price of 25 hides mask [2].
		int gemvalue = gameManager.gem;

		//追加ブーストの影響で上限解除状態などがかわと可能性があるから，ここでも値を再設定をしておく．
		charaDB.SetBoostUnlockGem();

		if (charaDB.boostUnlockState[0] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[0])
			{
				upgradeBoost1UnlockMask[charaDB.boostUnlockState[0]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost1UnlockMask[charaDB.boostUnlockState[0]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		// Same check for the second boost, using index 1 of both CharaDB arrays and its own mask
		// row. The blocks below repeat it for boosts 3 to 9, with indices 2 to 8.
		if (charaDB.boostUnlockState[1] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[1])
			{
				upgradeBoost2UnlockMask[charaDB.boostUnlockState[1]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost2UnlockMask[charaDB.boostUnlockState[1]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		if (charaDB.boostUnlockState[2] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[2])
			{
				upgradeBoost3UnlockMask[charaDB.boostUnlockState[2]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost3UnlockMask[charaDB.boostUnlockState[2]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		if (charaDB.boostUnlockState[3] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[3])
			{
				upgradeBoost4UnlockMask[charaDB.boostUnlockState[3]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost4UnlockMask[charaDB.boostUnlockState[3]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		if (charaDB.boostUnlockState[4] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[4])
			{
				upgradeBoost5UnlockMask[charaDB.boostUnlockState[4]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost5UnlockMask[charaDB.boostUnlockState[4]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		if (charaDB.boostUnlockState[5] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[5])
			{
				upgradeBoost6UnlockMask[charaDB.boostUnlockState[5]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost6UnlockMask[charaDB.boostUnlockState[5]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		if (charaDB.boostUnlockState[6] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[6])
			{
				upgradeBoost7UnlockMask[charaDB.boostUnlockState[6]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost7UnlockMask[charaDB.boostUnlockState[6]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		if (charaDB.boostUnlockState[7] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[7])
			{
				upgradeBoost8UnlockMask[charaDB.boostUnlockState[7]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost8UnlockMask[charaDB.boostUnlockState[7]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}

		if (charaDB.boostUnlockState[8] <= 4) //1つ目の解除状態が、かりに０～３なら実際に解除必要魔石数に基づいて実際に解除する。解除状態ｵｲﾁﾞｰなら何もしない
		{
			if (gemvalue >= charaDB.boostUnlockGem[8])
			{
				upgradeBoost9UnlockMask[charaDB.boostUnlockState[8]].SetActive(false); //ブーストを解除して押せるようにする
			}
			else
			{
				upgradeBoost9UnlockMask[charaDB.boostUnlockState[8]].SetActive(true); //同一の段階で解除状態で止まっているので表示は変えず現在の状態を変えるだけ
			}
		}


	}


	//召喚者のHPが変化した場合に表示をかえる
	public void SummonerHPChange(double max, double cur, string format)
	{
		// The text shows format exactly as passed in. The bar moves to cur/max over 0.2 s, so 250
		// of 1000 gives 0.25. A max of 0 makes the double division yield infinity or NaN before
		// the float cast.
		summonerHPText.text = format;
		var value = cur / max;
		summonerHPBar.DOFillAmount((float)value, 0.2f);
	}

	//召喚周りのUI変更用
	//召喚サークルの光らせる場所を変える (Blueに光っているのがデフォ、赤に光らせてからBlueに光らせないと変わり方が検知されない）
	void GlowSummonCircleBack()
	{
		// Killing both circles' tweens first leaves only one infinite yoyo running. The summon
		// circle starts at the dim colour and swings to the bright one and back, one second each
		// way.
		magicCircleBack.DOKill();
		summonCircleBack.DOKill();
		summonCircleBack.color = magicCircleBackColor[0];
		summonCircleBack.DOColor(magicCircleBackColor[1], 1f).SetLoops(-1, LoopType.Yoyo); //色を変えた後の点滅、仰々しい

	}

	public void GlowMagicCircleBack()
	{
		// Same as GlowSummonCircleBack with the roles swapped, so calling either one stops the
		// other circle's pulse.
		magicCircleBack.DOKill();
		summonCircleBack.DOKill();
		magicCircleBack.color = magicCircleBackColor[0];
		magicCircleBack.DOColor(magicCircleBackColor[1], 1f).SetLoops(-1, LoopType.Yoyo); //色を変えた後の点滅、仰々しい
	}

	public void MagicCircleBackWaiting()
	{
		// Stops the pulse and settles the magic circle on the bright colour over 0.5 s.
		// GlowMagicCircleBack restarts the pulse.
		magicCircleBack.DOKill();
		magicCircleBack.DOColor(magicCircleBackColor[1], 0.5f); //色を変えた後の点滅、釈然
	}

	//召喚ゲージの表示
	public void SummonGauge(float currentTime, float requiredTime)
	{
		// Float division. For example, 1.5 of 3 seconds fills half the circle. The caller owns
		// both times and calls this each time they change.
		summonCircleFront.fillAmount = currentTime / requiredTime;
	}

	//ゲージがいっぱいになった時の光り方
	public void SummonReady()
	{

		// Tints the full gauge to the shine colour over 0.2 s. ChangeCircleColor puts back the
		// normal colour.
		summonCircleFront.DOColor(summonCircleShine, 0.2f);
	}


	//ゲージの色を変える
	public void ChangeCircleColor()
	{

		// Resets to the normal colour and makes the gauge fully transparent at once. SummonStart
		// then fades it in over 0.5 s.
		summonCircleFront.color = summonCircleNormal;
		summonCircleFront.DOFade(0f, 0f);
	}

	public void SummonStart()
	{
		summonCircleFront.DOFade(1f, 0.5f);
	}

	public void SummonEnd()
	{
		summonCircleFront.DOFade(0f, 0.5f);
	}

	//召喚完了時の演出（ひろがって消えるエフェクト）
	public void SummonFinish()
	{
		// Each call snaps the effect back to full alpha at 384 size, so a new call restarts the
		// burst even mid-animation. It then grows to 420 while fading out over 0.7 s.
		summonCircleEffect.color = summonCircleShine;
		summonCircleEffect.DOFade(1f, 0f);
		summonCircleEffect.rectTransform.sizeDelta = new Vector2(384f, 384f);
		summonCircleEffect.rectTransform.DOSizeDelta(new Vector2(420f, 420f), 0.7f);
		summonCircleEffect.DOFade(0f, 0.7f);
	}



	//魔法周りのUI変更用
	//魔法ゲージの表示
	public void MagicCiecleGauge(float cur, float max)
	{
		// Same fill rule as SummonGauge, with arguments in current, maximum order.
		magicCircleFront.fillAmount = cur / max;
	}

	//ゲージがいっぱいになった時の光り方
	public void MagicCircleFrontReady(int id)
	{

		// id indexes magicCircleColorShine, so it must be 0 to 4.
		magicCircleFront.DOColor(magicCircleColorShine[id], 0.2f);
	}


	//ゲージの色を変える
	public void MagicCircleFrontColor(int id)
	{
		// Sets the element's normal colour and hides the gauge at once, ready for MagicStart to
		// fade it in.
		magicCircleFront.color = magicCircleColorNormal[id];
		magicCircleFront.DOFade(0f, 0f);
	}

	public void MagicStart()
	{
		magicCircleFront.DOFade(1f, 0.5f);
	}

	public void MagicEnd()
	{
		magicCircleFront.DOFade(0f, 0.5f);
	}

	//召喚完了時の演出（ひろがって消えるエフェクト）
	public void MagicFinish(int id)
	{
		// Same burst as SummonFinish, tinted with the shine colour for id.
		magicCircleEffect1.color = magicCircleColorShine[id];
		magicCircleEffect1.DOFade(1f, 0f);
		magicCircleEffect1.rectTransform.sizeDelta = new Vector2(384f, 384f);
		magicCircleEffect1.rectTransform.DOSizeDelta(new Vector2(420f, 420f), 0.7f);
		magicCircleEffect1.DOFade(0f, 0.7f);
	}




	//ボタン押し間違い防止ゾーンのオンオフ
	public void ButtonGuardON()
	{
		// The three guard objects are always switched together. Start turns them off.
		buttonGuardbottom.SetActive(true);
		buttonGuardR.SetActive(true);
		buttonGuardL.SetActive(true);
	}

	public void ButtonGuardOFF()
	{
		buttonGuardbottom.SetActive(false);
		buttonGuardR.SetActive(false);
		buttonGuardL.SetActive(false);
	}



	//現在所持コイン量から召喚者（SUMMONER)のアップグレードパネルがアップグレードできるかどうかをチェックする
	//召喚士HP、魔法士スキルは金額によるMaskの有無、魔石を使う召喚してもいいかのMaskの有無

	public void CheckRequiredGoldSummonerPanel()
	{



		//タップが確定したボタンのマスク確認（HP、MP）
		double requiredGoldHP = charaDB.summonerHPRequiredGold;
		// newGold is read once and compared with each cost. A mask hides when gold is at least the
		// cost, so an exact amount counts as affordable.
		double goldvalue = gameManager.newGold;

		if (goldvalue >= requiredGoldHP)
		{
			upgradeSummonerHPMask.SetActive(false); //UIにMaskが表示されている場合は、代わりに他のパネルが選択できるようになる
		}
		else
		{
			upgradeSummonerHPMask.SetActive(true); //Maskがアクティブ化された場合は、他のパネルを選択できないようにする
		}


		//スキル（召喚子スキル）のマスク確認（0～5番）
		int currentSkillUnlockState = charaDB.skillUnlockState; //CharaDB内のスキル上限を確認 ２～６
		if (currentSkillUnlockState >= 6)
		{
			currentSkillUnlockState--; //確認目的なので減らして扱う。3～5の時に3～5の表示色設定から行うため
		}

		for (int i = 0; i <= currentSkillUnlockState; i++) //２～5の場合は1～4の動作を行う ０～５（５が上限の場合は0～4を行う）
		{
			if (goldvalue >= charaDB.summonerSkillRequiredGold[i])
			{
				upgradeSkillMask[i].SetActive(false); //UIにMaskが表示されている場合は、代わりに他のパネルが選択できるようになる
			}
			else
			{
				upgradeSkillMask[i].SetActive(true); //Maskがアクティブ化された場合は、他のパネルを選択できないようにする
			}

			// Both the level-up mask and the unlock mask are set for every checked row, whether or
			// not that row is already unlocked.
			if (goldvalue >= charaDB.summonerSkillUnlockGold[i])
			{
				upgradeSkillUnkockMask[i].SetActive(false); //UIにMaskが表示されている場合は、代わりに他のパネルが選択できるようになる
			}
			else
			{
				upgradeSkillUnkockMask[i].SetActive(true); //Maskがアクティブ化された場合は、他のパネルを選択できないようにする
			}
		}

	}

	//現在所持している魔石が召喚パネルにあるアップグレードのための魔石所持量条件を満たしているかどうかをチェック
	public void CheckRequiredGemSummonerPanel()
	{
		int gemvalue = gameManager.gem;

		// ReincarnationOKButton takes 10 gems with GetGem(-10), so this mask hides exactly when
		// reincarnation can be paid for.
		if (gemvalue >= 10)
		{
			reincarnationMask.SetActive(false); //UIにMaskが表示されている場合は、代わりに他のパネルが選択できるようになる
		}
		else
		{
			reincarnationMask.SetActive(true); //Maskがアクティブ化された場合は、他のパネルを選択できないようにする
		}
	}

	//召喚パネルのヒーローステートを表示を変更
	public void DisplaySummonerHP(int lv, double hp, double gold)
	{
		// For example, level 4 shows "LV 4". HP and cost go through GameManager's number
		// formatter.
		ugSummonerLVtext.text = "LV " + lv.ToString();

		string hvalue = gameManager.FormatNumberDouble(hp);
		ugSummonerHPtext.text = "HP " + hvalue;

		string gvalue = gameManager.FormatNumberDouble(gold);
		ugSummonerHPGoldtext.text = gvalue;
	}

	public void DisplaySummonerSkillLV(int id, int lv, double nextGold)
	{
		upgradeSkillLVText[id].text = "LV " + lv.ToString(); //スキル

		// The cost uses the #,0 pattern instead of GameManager's formatter, so large costs show as
		// full grouped digits with no unit suffix.
		string formatted = string.Format("{0:#,0}", nextGold);
		upgradeSkillGoldText[id].text = formatted; //次スキルLVまでに必要なゴールド
	}

	public void DisplayHeroStatus(int id, int lv, double value, double nextgold) //ヒーローへの干渉の際
	{

		upgradeSpellLVText[id].text = "LV " + lv.ToString();

		string rname = string.Empty;

		// Row 0 shows an HP bonus, row 1 a DEF bonus and every other row ATK. Only the first two
		// labels carry a plus sign.
		if (id == 0)
		{
			rname = "HP + ";
		}
		else if (id == 1)
		{
			rname = "DEF + ";
		}
		else
		{
			rname = "ATK ";
		}

		string hvalue = gameManager.FormatNumberDouble(value);
		upgradeSpellValueText[id].text = rname + hvalue; //ヒーロー

		string gvalue = gameManager.FormatNumberDouble(nextgold);
		upgradeSpellGoldText[id].text = gvalue; //次のLVまでに必要なゴールド
	}

	public void CheckRequiredGoldSpellPanel()
	{
		double goldvalue = gameManager.newGold;

		// Same row-count rule as the summoner panel, using heroUnlockState. The two tests on
		// heroRequiredGold are opposites, so every checked row's mask is set one way or the other.
		int currentHeroUnlockState = charaDB.heroUnlockState; //CharaDB内のスキル上限を確認 ２～６
		if (currentHeroUnlockState >= 6)
		{
			currentHeroUnlockState--; //確認目的なので減らして扱う。3～5の時に3～5の表示色設定から行うため
		}

		for (int i = 0; i <= currentHeroUnlockState; i++) //２～5の場合は1～4の動作を行う ０～５（５が上限の場合は0～4を行う）
		{
			if (goldvalue >= charaDB.heroRequiredGold[i])
			{
				upgradeSpellMask[i].SetActive(false);
			}
			else if (goldvalue < charaDB.heroRequiredGold[i])
			{
				upgradeSpellMask[i].SetActive(true);
			}

			//解除の表示
			if (goldvalue >= charaDB.heroUnlockGold[i])
			{
				upgradeSpellUnlock[i].SetActive(false);
			}
			else
			{
				upgradeSpellUnlock[i].SetActive(true);
			}
		}

	}

	public void DisplayGrimoireStatus(int lv, double atk, double nextgold)
	{
		grimUpgradeText[0].text = "LV " + lv.ToString();

		// Uses this class's two-decimal formatter instead of GameManager's.
		string avalue = FormatNumberDoubleUI(atk);
		grimUpgradeText[1].text = "ATK " + avalue;

		string gvalue = FormatNumberDoubleUI(nextgold);
		grimUpgradeText[2].text = gvalue;
	}

	//数値を変換し、単位を含む文字列にする（パネル用、小数点２桁）
	public string FormatNumberDoubleUI(double value)
	{
		// Thresholds are checked from largest to smallest, so the first match picks the largest
		// unit the value reaches. For example, 1234567 gives 1.234567 → "1.23 M". 999999 rounds to
		// "1000.00 K". Anything from 1e66 up still uses the 1e63 unit. The decimal separator
		// follows the current culture.
		if (value >= 1e+63)
		{
			return (value / 1e63).ToString("0.00") + " V";  //V(ビギンティ：10の63乗
		}
		else if (value >= 1e+60)
		{
			return (value / 1e60).ToString("0.00") + " Nov";  //Nov(ノヴェムナノンアギンティ：10の60乗
		}
		else if (value >= 1e+57)
		{
			return (value / 1e57).ToString("0.00") + " Octo";  //Octo(オクトオクトアギンティ：10の57乗
		}
		else if (value >= 1e+54)
		{
			return (value / 1e54).ToString("0.00") + " Septe";  //Septe(セプテセプテアギンティ：10の54乗
		}
		else if (value >= 1e+51)
		{
			return (value / 1e51).ToString("0.00") + " Sexd";  //Sexd(セキスデアギンティ：10の51乗
		}
		else if (value >= 1e+48)
		{
			return (value / 1e48).ToString("0.00") + " Quind";  //Quind(クインクインクアギンティ：10の48乗
		}
		else if (value >= 1e+45)
		{
			return (value / 1e45).ToString("0.00") + " Quat";  //Quat(クアトラアギンティ：10の45乗
		}
		else if (value >= 1e+42)
		{
			return (value / 1e42).ToString("0.00") + " Tre";  //Tre(トレアギンティ：10の42乗
		}
		else if (value >= 1e+39)
		{
			return (value / 1e39).ToString("0.00") + " D";  //D(デシリオン：10の39乗
		}
		else if (value >= 1e+36)
		{
			return (value / 1e36).ToString("0.00") + " U";  //U(ウンデシリオン：10の36乗
		}
		else if (value >= 1e+33)
		{
			return (value / 1e33).ToString("0.00") + " d";  //d（ノニリオン：10の33乗）
		}
		else if (value >= 1e+30)
		{
			return (value / 1e30).ToString("0.00") + " N";  //N（ノニリオン：10の30乗）
		}
		else if (value >= 1e+27)
		{
			return (value / 1e27).ToString("0.00") + " O";  //O（オクティリオン：10の27乗）
		}
		else if (value >= 1e+24)
		{
			return (value / 1e24).ToString("0.00") + " S";  //S（セクスティリオン：10の24乗）
		}
		else if (value >= 1e+21)
		{
			return (value / 1e21).ToString("0.00") + " s";  //s（セプティリオン：10の21乗）
		}
		else if (value >= 1e+18)
		{
			return (value / 1e18).ToString("0.00") + " Q";  //Q（クインティリオン：10の18乗）
		}
		else if (value >= 1e+15)
		{
			return (value / 1e15).ToString("0.00") + " q";  //q(クインティリオン：10の15乗）
		}
		else if (value >= 1e+12)
		{
			return (value / 1e12).ToString("0.00") + " T";  //T(トリリオン：10の12乗）
		}
		else if (value >= 1e+9)
		{
			return (value / 1e9).ToString("0.00") + " B";  //B(ビリオン：10の９乗）
		}
		else if (value >= 1e+6)
		{
			return (value / 1e6).ToString("0.00") + " M";  //M(ミリオン：10の６乗）
		}
		else if (value >= 1e+3)
		{
			return (value / 1e3).ToString("0.00") + " K";  //K(キロ相当：10の３乗）
		}
		else
		{
			// Values below 1000, negatives included, are returned unrounded, so 999.5 shows as
			// "999.5".
			return value.ToString();  // そのまま数値を返す
		}
	}


	//召喚(Monster)のステータス表示
	public void DisplayMonsterStatus(int id, int lv, double atk, double nextgold) //モンスターへの干渉の際
	{
		// The level shows as "LV n". ATK and next-level cost go through GameManager's formatter.
		upgradeMonsterLVText[id].text = "LV " + lv.ToString();

		string avalue = gameManager.FormatNumberDouble(atk);
		upgradeMonsterATKText[id].text = "ATK " + avalue;

		string gvalue = gameManager.FormatNumberDouble(nextgold);
		upgradeMonsterGoldText[id].text = gvalue; //次のLVまでに必要なゴールド
	}

	public void CheckRequiredGoldGrimoirePanel()
	{
		// First sets the single grimoire ATK mask from grimoireRequiredGold, then walks the
		// monster rows.
		double goldvalue = gameManager.newGold;

		if (goldvalue >= charaDB.grimoireRequiredGold)
		{
			upgradeGrimoireATKMask.SetActive(false);
		}
		else
		{
			upgradeGrimoireATKMask.SetActive(true);
		}

		//召喚モンスターの表示色設定（０～１２番目）
		int currentUnlockState = charaDB.grimUnlockState; //CharaDB内のモンスター上限を確認 ２～１３番目
		if (currentUnlockState >= 13)
		{
			currentUnlockState--; //確認目的なので減らして扱う。5～12番の時に4～11番の表示色設定から行うため
		}

		for (int i = 0; i <= currentUnlockState; i++) //２～13の場合は1～12の動作を行う　１～１３（１３が上限の場合は0～12を行う）
		{
			if (goldvalue >= charaDB.monsterATKRequiredGold[i])
			{
				upgradeMonsterATKMask[i].SetActive(false);
			}
			else if (goldvalue < charaDB.monsterATKRequiredGold[i])
			{
				upgradeMonsterATKMask[i].SetActive(true);
			}

			//解除なし（マスク非アクティブ化）の手前までは解除の場合もあるので、一旦導入．ブロンズ以降は、別にいらないかも
			if (i > 0)
			{
				if (goldvalue >= charaDB.monsterUnlockGold[i])
				{
					upgradeMonsterUnlockMask[i].SetActive(false);
				}
				else
				{
					upgradeMonsterUnlockMask[i].SetActive(true);
				}
			}


		}


	}

	//現在所持している魔石が（アリーナ）パネルにあるアップグレードのための魔石所持量条件を満たしているかどうかをチェック
	public void CheckRequiredGemGrimoirePanel()
	{
	}






	//ゲームオーバー時呼び出しているシーン間移動時のフェードインアウトの演出群

	public void Fadein()
	{
		// Snaps the overlay to opaque and enables it, then fades it out over 1 s. FadeinEnd
		// disables it once the fade completes.
		fadeImage.DOFade(1f, 0f);
		fadeImage.enabled = true;
		fadeImage.DOFade(0f, 1f).SetEase(Ease.OutQuad).OnComplete(FadeinEnd);
	}

	void FadeinEnd()
	{
		fadeImage.enabled = false;

	}

	void FadeoutToTitle()
	{

		// Starts transparent and fades to opaque over 1 s. The scene load runs only from
		// OnComplete, so it waits until the screen is covered.
		fadeImage.DOFade(0f, 0f);
		fadeImage.enabled = true;
		fadeImage.DOFade(1f, 1f).SetEase(Ease.InQuad).OnComplete(ToTitle);

	}

	void ToTitle()
	{

		gameManager.SceneLoadTitle();

	}

	void FadeoutToRestart()
	{

		// Reached from GameOverRetryButton and, after a 0.5 s Invoke, from ReincarnationOKButton.
		// Both end in gameManager.SceneLoadBattle.
		fadeImage.DOFade(0f, 0f);
		fadeImage.enabled = true;
		fadeImage.DOFade(1f, 1f).SetEase(Ease.InQuad).OnComplete(ToRestart);

	}

	void ToRestart()
	{

		gameManager.SceneLoadBattle();

	}

	public void AllButtonGuardOn()
	{
		// Only toggles enabled and leaves the overlay's alpha wherever the last fade left it.
		fadeImage.enabled = true;
	}

	public void AllButtonGuardOff()
	{
		fadeImage.enabled = false;
	}


	//ゲームオーバー時の表示と３つの選択パネル

	public void ShowGameOverPanel(int stageValue)
	{
		// The panel starts 30 units up. After a 2 s delay it moves to 0 and fades in over 2 s
		// through its CanvasGroup, so that component is required.
		gameoverPanel.SetActive(true);
		gameoverPanel.transform.localPosition = new Vector3(0f, 30f, 0f);
		gameoverPanel.transform.DOLocalMoveY(0f, 2f).SetDelay(2f);
		gameoverPanel.GetComponent<CanvasGroup>().DOFade(1f, 2f).SetDelay(2f);

		//もし、ボス戦の闘いだったら「魔石保有量」によって、追加挑戦を選択することがある
		if (gameManager.currentWave == 10 && gameManager.stageValue % 5 == 0)
		{
			Invoke("ShowContinuePanel", 3f);

			//続けるためのゴールドを設定
			int stagevalue = gameManager.stageValue;
			// For example, stage 5 with a 0% bonus gives valueA = 10 × 1.19^4 + 40 ≈ 60.05 and
			// valueB ≈ 6005.34, floored to 6005. A 20% bonus multiplies that by 1.2, giving 7206.
			double valueA = 10f * Math.Pow(1.19, stagevalue - 1) + ((stagevalue - 1) * 10);
			double valueB = valueA * 100f * (100 + gameManager.bonusGoldValue) / 100f;

			continueRequiredGold = Math.Floor(valueB);

			string formatted = gameManager.FormatNumberDouble(continueRequiredGold);

			continueGoldText.text = formatted;

			//それに対して、現在所持しているゴールド量が上回っていたら、選択可能に
			if (gameManager.newGold >= continueRequiredGold)
			{
				// The mask is fixed here from current gold and is not checked again when the
				// continue panel appears 3 s later.
				continueGoldMask.SetActive(false);
			}
			else
			{
				continueGoldMask.SetActive(true);
			}
		}
		else
		{
			// Invoke looks up the method by name, so renaming ShowRestartPanel or
			// ShowContinuePanel would make this call find nothing.
			Invoke("ShowRestartPanel", 3f);

		}


	}

	void ShowRestartPanel()
	{
		// Starts at y -90 and rises to -70 while fading in over 0.6 s. It needs a CanvasGroup.
		restartPanel.SetActive(true);
		restartPanel.transform.localPosition = new Vector3(0f, -90f, 0f);
		restartPanel.transform.DOLocalMoveY(-70f, 0.6f);
		restartPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.6f);
	}

	public void GameOverRetryButton()
	{
		// The counter grows by one on each retry. Once it reaches 4 while online, it resets to 0
		// and InterPlayButton is called. Offline retries keep it growing, so the next online retry
		// triggers. For example, a stored 3 becomes 4, and if online the call runs and 0 is saved.
		interstitialCount = PlayerPrefs.GetInt("ADCOUNT");
		interstitialCount++;

		if (interstitialCount >= 4 && CheckInternet())
		{
			interstitialCount = 0;
			gameManager.InterPlayButton();
		}

		PlayerPrefs.SetInt("ADCOUNT", interstitialCount);

		ClickSound();
		// The music fade and screen fade start together. The battle scene loads only when the
		// screen fade completes.
		gameManager.FadeoutBGM();
		FadeoutToRestart();
	}

	public void GameOverQuitButton()
	{
		ClickSound();
		gameManager.FadeoutBGM();
		FadeoutToTitle();

	}

	void ShowContinuePanel()
	{
		//動画広告の準備ができていたらマスクを非表示に
		if (gameManager.adfuriRewardScript.isPreparedMovieReward()&& CheckInternet() )
		{
			// The video mask hides only when isPreparedMovieReward is true and a network route
			// exists.
			continueVideoMask.SetActive(false);
		}
		else
		{
			continueVideoMask.SetActive(true);
		}

		continuePanel.SetActive(true);
		continuePanel.transform.localPosition = new Vector3(0f, -90f, 0f);
		continuePanel.transform.DOLocalMoveY(-70f, 0.6f);
		continuePanel.GetComponent<CanvasGroup>().DOFade(1f, 0.6f);
	}


	public void ContinueButtonGold()
	{
		// Pays the price computed in ShowGameOverPanel without checking gold again. The mask set
		// there decides whether the button can be reached.
		gameManager.Continue(continueRequiredGold);
		ClickSound();
		ContinueAccept();

	}

	public void ContinueButtonVideo()
	{
		// Offline, nothing happens, not even a click sound.
		if (CheckInternet())
		{
			gameManager.PlayRewardAD();
			gameManager.Continue(0f);
			ClickSound();
			ContinueAccept();

		}

	}

	void ContinueAccept()
	{

		// Both panels fade out together. They are deactivated only when the game-over panel's fade
		// completes.
		continuePanel.GetComponent<CanvasGroup>().DOFade(0f, 0.6f);
		gameoverPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.6f).OnComplete(DisableGameOverPanel);
	}

	void DisableGameOverPanel()
	{
		continuePanel.SetActive(false);
		gameoverPanel.SetActive(false);
	}

	//SETTINGボタン

	public void SettingsButton()
	{
		// Clears onGoing and saves the skill timer and stats on opening. DisableSettingsPanel
		// restores onGoing only after the closing fade, so it stays false during the fade.
		GameManager.onGoing = false;
		settingsPanel.SetActive(true);
		settingsPanel.transform.localPosition = new Vector3(0f, -20f, 0f);
		settingsPanel.transform.DOLocalMoveY(0f, 0.4f);
		settingsPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);
		ClickSound();
		gameManager.SaveSkillTimer();
		gameManager.SaveStats();
	}

	public void SettingsCloseButton()
	{
		settingsPanel.transform.DOLocalMoveY(-20f, 0.4f);
		settingsPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DisableSettingsPanel);
		ClickSound();
	}


	void DisableSettingsPanel()
	{
		settingsPanel.SetActive(false);
		GameManager.onGoing = true;
	}

	//CREDITボタン

	public void CreditButton()
	{
		// Unlike settings, the credit panel leaves GameManager.onGoing as it is.
		creditPanel.SetActive(true);
		creditPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);
		ClickSound();
	}

	public void CreditCloseButton()
	{
		creditPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DisableCreditPanel);
		ClickSound();
	}

	void DisableCreditPanel()
	{
		creditPanel.SetActive(false);
	}

	//STATSボタン

	public void StatsButton()
	{
		statsPanel.SetActive(true);

		// PlayerPrefs.GetInt gives 0 for a missing key, so a player with no saved record sees
		// stage 1.
		int highestStage = PlayerPrefs.GetInt("HIGHESTSTAGE");

		if (highestStage == 0){
			highestStage = 1;
		}

		statsText[0].text = highestStage.ToString();

		// Total gold is stored as a string and parsed with the invariant culture, so the stored
		// text does not depend on locale. A missing key returns an empty string, which is treated
		// as "0".
		string totalGold = PlayerPrefs.GetString("TOTALGOLD");

		if (totalGold == string.Empty){
			totalGold = "0";
		}

		double value = double.Parse(totalGold, CultureInfo.InvariantCulture);

		statsText[1].text = gameManager.FormatNumberDouble(value);

		int bonus = PlayerPrefs.GetInt("BONUSGOLD");
		statsText[2].text = "+" + bonus.ToString() + "%";

		int summon = PlayerPrefs.GetInt("TOTALSUMMON");
		// The int counts are widened to double to fit GameManager's formatter.
		statsText[3].text = gameManager.FormatNumberDouble(summon);

		int enemy = PlayerPrefs.GetInt("TOTALENEMY");
		statsText[4].text = gameManager.FormatNumberDouble(enemy); //敵を倒した回数

		int boss = PlayerPrefs.GetInt("TOTALBOSS");
		statsText[5].text = gameManager.FormatNumberDouble(boss);

		int reincarnation = PlayerPrefs.GetInt("REINCARNATIONS");
		statsText[6].text = reincarnation.ToString();

		statsText[7].text = PlayTimeString();

		statsPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);
		ClickSound();
	}

	public string PlayTimeString(){

		// Adds this session's timer to the saved total, in seconds. For example, 3725.4 s gives
		// hours 3725/3600 = 1, minutes (int)125.4/60 = 2 and seconds 3725 % 60 = 5, so "01:02:05".
		// From 359999 s, which is 99:59:59, the text stays fixed at that value.
		float preTime = gameManager.playTimer;
		float postTime = PlayerPrefs.GetFloat("PLAYTIME");

		float totalTime = preTime + postTime;

		int hours = (int)totalTime / 3600;
		int minutes = (int)(totalTime % 3600) / 60;
		int seconds = (int)totalTime % 60;

		string timeString = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");

		if (totalTime >= 359999){
			timeString = "99:59:59";
		} 

		return timeString;

	}

	public void StatsCloseButton()
	{
		statsPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DisableStatsPanel);
		ClickSound();
	}

	void DisableStatsPanel()
	{
		statsPanel.SetActive(false);
	}

	//PRESENTボタン

	public void DisplayPresentPanelGold()
	{
		// Reward masks are refreshed before display. onGoing is cleared here and restored in
		// DiablePresentGoldPanel.
		CheckRewardStatePresentPanel();

		GameManager.onGoing = false;

		// The gift equals CharaDB.TotalRequiredGold(). For example, 1234567 shows as +1,234,567
		// under comma grouping.
		presentGoldValue = charaDB.TotalRequiredGold();

		string formatted = string.Format("{0:#,0}", presentGoldValue);

		presentPanelGold.SetActive(true);
		presentGoldText.text = "+" + formatted;

		// The label's x goes back to 90 with a zero-length tween on every open.
		presentGoldText.transform.DOLocalMoveX(90f, 0f);

		presentPanelGold.transform.localPosition = new Vector3(0f, -20f, 0f);
		presentPanelGold.transform.DOLocalMoveY(0f, 0.4f);
		presentPanelGold.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);
	}

	int GetDigit(int num){
		// Counts decimal digits: 0 gives 1, 9 gives 1, 10 gives 2 and 345 gives 3. Only
		// ReincarnationButton calls it, to shift its label.
		return num == 0 ? 1 : (int)Mathf.Log10(num) + 1;
	}

	public void PresentPanelGoldClose()
	{
		presentPanelGold.transform.DOLocalMoveY(-20f, 0.4f);
		presentPanelGold.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DiablePresentGoldPanel);
		ClickSound();
	}

	void DiablePresentGoldPanel()
	{
		presentPanelGold.SetActive(false);
		GameManager.onGoing = true;
	}

	public void DisplayPresentPanelGem()
	{
		CheckRewardStatePresentPanel();

		GameManager.onGoing = false;

		presentPanelGem.SetActive(true);
		presentPanelGem.transform.localPosition = new Vector3(0f, -20f, 0f);
		presentPanelGem.transform.DOLocalMoveY(0f, 0.4f);
		presentPanelGem.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);
	}

	public void PresentPanelGemClose()
	{
		presentPanelGem.transform.DOLocalMoveY(-20f, 0.4f);
		presentPanelGem.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DiablePresentGemPanel);
		ClickSound();
	}

	void DiablePresentGemPanel()
	{
		presentPanelGem.SetActive(false);
		GameManager.onGoing = true;
	}

	void CheckRewardStatePresentPanel()
	{

		// Both reward buttons share one condition, so they are unmasked or masked together.
		if (gameManager.adfuriRewardScript.isPreparedMovieReward() && CheckInternet())
		{
			presentRewardMask[0].SetActive(false);
			presentRewardMask[1].SetActive(false);
		}
		else
		{
			presentRewardMask[0].SetActive(true);
			presentRewardMask[1].SetActive(true);
		}
	}

	//BOSSのHPバー

	public void DisplayBossHP(double curHP, double maxHP)
	{

		// The text shows the current HP. The bar moves to curHP/maxHP over 0.2 s, the same ratio
		// rule as the summoner bar.
		bossHPText.text = gameManager.FormatNumberDouble(curHP);

		var value = curHP / maxHP;
		bossHPbar.DOFillAmount((float)value, 0.2f);
	}

	public void ShowBossHPPanel()
	{
		// Activates the panel before fading its CanvasGroup in, because a tween on an inactive
		// panel would not be seen.
		bossHPPanel.SetActive(true);

		bossHPPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);
	}

	public void HideBossHPPanel()
	{
		// The panel is deactivated only after the 0.4 s fade-out completes.
		bossHPPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DisableBossHPPanel);

	}

	void DisableBossHPPanel()
	{
		bossHPPanel.SetActive(false);
	}


	//マナ不足通知

	public void ShowNotEnoughMP()
	{
		// The panel is shown and the warning sound plays. It stays up until HideNotEnoughMP is
		// called.
		notificationPanel.SetActive(true);
		MasterAudio.PlaySound("Beep_SynthLowTone01");
	}

	public void HideNotEnoughMP()
	{
		notificationPanel.SetActive(false);
	}


	public void ClickSound()
	{

		MasterAudio.PlaySound("Menu_Click24");
	}

	//自動召喚ボタンを表示
	public void AutoSummonCircleShine()
	{
		// The auto colour, full fill and a snap to transparent make the whole circle fade in over
		// 0.8 s.
		summonCircleFront.color = summonCircleAuto;
		summonCircleFront.DOFade(0f, 0f);
		summonCircleFront.fillAmount = 1f;
		summonCircleFront.DOFade(1f, 0.8f);

		autoSummonCountPanel.SetActive(true);

		// The count panel snaps to y -10, then rises to 0 while fading in. AutoSummonCircleOff
		// reverses this and deactivates the panel when its move completes.
		autoSummonCountPanel.transform.DOLocalMoveY(-10f, 0f);

		CanvasGroup cg = autoSummonCountPanel.GetComponent<CanvasGroup>();
		cg.DOFade(1f, 0.2f);
		autoSummonCountPanel.transform.DOLocalMoveY(0f, 0.2f);

	}

	public void AutoSummonCircleSummoned()
	{
		// Same burst as SummonFinish, tinted with the auto-summon colour.
		summonCircleEffect.color = summonCircleAuto;
		summonCircleEffect.DOFade(1f, 0f);
		summonCircleEffect.rectTransform.sizeDelta = new Vector2(384f, 384f);
		summonCircleEffect.rectTransform.DOSizeDelta(new Vector2(420f, 420f), 0.7f);
		summonCircleEffect.DOFade(0f, 0.7f);

	}

	//人為的に自動召喚ボタンを非表示に
	public void AutoSummonCircleOff()
	{
		summonCircleFront.DOFade(0f, 0.2f);
		CanvasGroup cg = autoSummonCountPanel.GetComponent<CanvasGroup>();
		cg.DOFade(0f, 0.2f);
		autoSummonCountPanel.transform.DOLocalMoveY(-10f, 0.2f).OnComplete(DisableAutoSummonCountPanel);
	}

	public void SummonType2ON()
	{
		// Gives the circle the same auto look as AutoSummonCircleShine, but with a 0.2 s fade and
		// without the count panel.
		summonCircleFront.color = summonCircleAuto;
		summonCircleFront.DOFade(0f, 0f);
		summonCircleFront.fillAmount = 1f;
		summonCircleFront.DOFade(1f, 0.2f);
	}

	public void SummonType2OFF()
	{
		summonCircleFront.DOFade(0f, 0.2f);
	}

	void DisableAutoSummonCountPanel()
	{
		autoSummonCountPanel.SetActive(false);
	}

	public void DisplayAutoSummonTimerText(float value)
	{
		// The cast truncates toward zero, so 4.9 seconds shows 4.
		int val = (int)value;
		autoSummonTimerText.text = val.ToString();
	}

	//TWITTAER表示、クリック時の動作

	public void TwitterButton()
	{
		// The reward is given once. A stored 0, which is also what a missing key returns, grants 5
		// gems, hides the icon and stores 1. Later taps only open the page.
		int valuecheck = PlayerPrefs.GetInt("TWITTERGEM");

		if (valuecheck == 0)
		{
			gemicon[0].SetActive(false);
			PlayerPrefs.SetInt("TWITTERGEM", 1);
			gameManager.GetGem(5);
			MasterAudio.PlaySound("Pickup_Coins03");

		}

		Application.OpenURL("https://twitter.com/example_studio");
	}

	public void FacebookButton()
	{
		// Same one-time 5-gem rule as TwitterButton, kept under its own preference key and icon.
		int valuecheck = PlayerPrefs.GetInt("FACEBOOKGEM");

		if (valuecheck == 0)
		{
			gemicon[1].SetActive(false);
			PlayerPrefs.SetInt("FACEBOOKGEM", 1);
			gameManager.GetGem(5);
			MasterAudio.PlaySound("Pickup_Coins03");

		}

		Application.OpenURL("https://www.facebook.com/example.studio/");
	}

	public void RateButton()
	{
		Application.OpenURL("market://details?id=com.example.idlegame");
	}

	//SHOPボタンの各表示など
	public void DisplayShopPanel()
	{
		// Uses the same formula as the continue price, so shop gold equals the continue cost at
		// the same stage and bonus. For example, stage 1 with a 0% bonus gives valueA = 10 and
		// valueB = 1000.
		CheckRewardStateShopPanel();

		GameManager.onGoing = false;

		int stagevalue = gameManager.stageValue;
		double valueA = 10f * Math.Pow(1.19, stagevalue - 1) + ((stagevalue - 1) * 10);
		double valueB = valueA * 100f * (100 + gameManager.bonusGoldValue) / 100f;

		exchangeGoldValue = Math.Floor(valueB);

		string formatted = gameManager.FormatNumberDouble(exchangeGoldValue);

		CheckRequiredGemShopPanel();

		shopPanel.SetActive(true);

		int digit = formatted.Length;
		exchangeGoldText.text = "+" + formatted;

		// The label moves left by 5 units for each character of the formatted text. Four
		// characters give x = 53 − 20 = 33.
		float value = 53 - 5 * digit;

		exchangeGoldText.transform.DOLocalMoveX(value, 0f);

		shopPanel.transform.localPosition = new Vector3(0f, -20f, 0f);
		shopPanel.transform.DOLocalMoveY(0f, 0.4f);
		shopPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);

		ClickSound();
	}

	public void ShopPanelClose()
	{
		shopPanel.transform.DOLocalMoveY(-20f, 0.4f);
		shopPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DiableShopPanel);
		ClickSound();
	}

	void DiableShopPanel()
	{
		shopPanel.SetActive(false);
		GameManager.onGoing = true;
	}

	void CheckRequiredGemShopPanel()
	{
		int gemvalue = gameManager.gem;

		// Both shop gem buttons need only 1 gem, so the two masks always end up the same.
		if (gemvalue >= 1) //スキルリフレッシュ
		{
			shopGemMask2[0].SetActive(false);
		}
		else
		{
			shopGemMask2[0].SetActive(true);
		}

		if (gemvalue >= 1) //魔石交換
		{
			shopGemMask2[1].SetActive(false);
		}
		else
		{
			shopGemMask2[1].SetActive(true);
		}
	}

	void CheckRewardStateShopPanel()
	{

		if (gameManager.adfuriRewardScript.isPreparedMovieReward() && CheckInternet())
		{
			// Only the second entry of shopRewardMask depends on video and network readiness here.
			shopRewardMask[1].SetActive(false);
		}
		else
		{
			shopRewardMask[1].SetActive(true);
		}
	}

	public void ShopRefreshButton()
	{
		// Spends 1 gem, refreshes the skill timer, updates the masks and closes the panel.
		gameManager.GetGem(-1);
		gameManager.RefreshSkillTimer();
		CheckRequiredGemShopPanel();
		ShopPanelClose();
	}

	public void ShopExchangeButton()
	{
		// Adds the exchangeGoldValue fixed when the panel opened and leaves the panel open. The
		// recheck masks both gem buttons once gems fall below 1.
		gameManager.GetGem(-1);
		gameManager.GetGold(exchangeGoldValue);
		CheckRequiredGemShopPanel();
		ClickSound();
	}

	public void ShopVideoGoldButton()
	{
		// Offline, the button does nothing. Online, the gold is added right after PlayRewardAD is
		// called, and the panel closes.
		if (CheckInternet())
		{
			ClickSound();
			gameManager.PlayRewardAD();
			gameManager.GetGold(exchangeGoldValue);
			ShopPanelClose();
			MasterAudio.PlaySound("Pickup_Coins01");
		}
	}

	public void ShopVideoGemButton()
	{
		if (CheckInternet())
		{
			ClickSound();
			gameManager.PlayRewardAD();
			gameManager.GetGem(5);
			CheckRequiredGemShopPanel();
			ShopPanelClose();
			MasterAudio.PlaySound("Pickup_Coins03");
		}
	}

	public void ReincarnationButton()
	{
		// Preview of the new bonus: two percent for each current stage, added to the saved
		// BONUSGOLD. For example, stage 12 with 10 saved gives +34%, GetDigit returns 2 and the
		// label x is 112 − 10 = 102.
		int stagevalue = gameManager.stageValue;
		int goldBonus = stagevalue * 2 + PlayerPrefs.GetInt("BONUSGOLD");

		reincarnationPanel.SetActive(true);
		goldBonusText.text = "+" + goldBonus.ToString() + "%";

		int digit = GetDigit(goldBonus);

		float value = 112 - 5 * digit;

		goldBonusText.transform.DOLocalMoveX(value, 0f);
		reincarnationPanel.transform.localPosition = new Vector3(0f, -20f, 0f);
		reincarnationPanel.transform.DOLocalMoveY(0f, 0.4f);
		reincarnationPanel.GetComponent<CanvasGroup>().DOFade(1f, 0.4f);
		ClickSound();
	}

	public void ReincarnationCloseButton()
	{

		reincarnationPanel.transform.DOLocalMoveY(-20f, 0.4f);
		reincarnationPanel.GetComponent<CanvasGroup>().DOFade(0f, 0.4f).OnComplete(DisableReincarnationPanel);
		ClickSound();

	}

	void DisableReincarnationPanel()
	{
		reincarnationPanel.SetActive(false);
	}

	public void ReincarnationOKButton()
	{

		//金量額をセットする
		gameManager.GetGem(-10);

		//ステージのゴールドを全部リセット
		GameInformation.SaveGold(0f);

		//各種Level設定を初期化
		charaDB.ResetToReincarnation();

		//次回以降のボーナス量の追加
		int stagevalue = gameManager.stageValue;
		// Same formula as the preview, computed from the in-memory stage before STAGE is reset
		// below. For example, stage 12 with 10 saved stores 34.
		int goldBonus = stagevalue * 2 + PlayerPrefs.GetInt("BONUSGOLD");
		PlayerPrefs.SetInt("BONUSGOLD", goldBonus);

		//ステージとWAVEを初期化
		PlayerPrefs.SetInt("STAGE", 1);
		// Stage and wave both restart at 1 in the saved data, which the battle scene load at the
		// end picks up.
		PlayerPrefs.SetInt("WAVE", 1);

		//召喚者スキルを初期化
		for (int i = 1; i <= 6; i++)
		{
			// Keys are numbered 1 to 6, matching the 1-based databases read in Start.
			string unlockKey = "SKILLUNLOCKED" + i.ToString();
			PlayerPrefs.SetInt(unlockKey, 0);

			string skillKey = "SKILL" + i.ToString();
			GameInformation.SaveSummonerLV(skillKey, 0);
		}

		//ヒーロー状態を初期化
		for (int i = 1; i <= 6; i++)
		{
			string unlockKey = "HEROUNLOCKED" + i.ToString();
			PlayerPrefs.SetInt(unlockKey, 0);

			string heroKey = "HERO" + i.ToString();
			PlayerPrefs.SetInt(heroKey, 0);
		}

		//本を初期化
		PlayerPrefs.SetInt("GRIMOIRE", 0);

		//召喚モンスター状態を初期化
		for (int i = 1; i <= 13; i++)
		{
			// Thirteen monster entries, with keys 1 to 13: unlock flags cleared and ATK saved as
			// 0.
			string unlockKey = "GRIMUNLOCKED" + i.ToString();
			PlayerPrefs.SetInt(unlockKey, 0);
			GameInformation.SaveMonsterStatus(i, "ATK", 0);
		}

		//リインカーネーションの数をカウントアップ
		var count = PlayerPrefs.GetInt("REINCARNATIONS");
		// Counted up here so the stats panel's reincarnation count includes this one.
		count++;
		PlayerPrefs.SetInt("REINCARNATIONS", count);

		//ブレイクガラスの音
		MasterAudio.PlaySound("Smash_MagicGlassBreak2_Edit");

		//ゲームスタート画面にもういちど戻る
		gameManager.FadeoutBGM();
		// Invoke by name with a 0.5 s delay, so the break sound starts before the screen fades out
		// and the battle scene reloads.
		Invoke("FadeoutToRestart", 0.5f);

	}
	//インターネットの状態を確認
	public bool CheckInternet()
	{
		bool checkStat = false;

		// Carrier data and local-area reachability both count as online. NotReachable, or any
		// other value, leaves false.
		switch (Application.internetReachability)
		{
			case NetworkReachability.NotReachable:
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				checkStat = true;
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				checkStat = true;
				break;
		}

		return checkStat;
	}

	public void ShowBossButton()
	{
		bossButton.SetActive(true);
	}

	public void BossEnterButton()
	{
		// The button is hidden first, so it cannot be tapped again while EnterBoss runs.
		bossButton.SetActive(false);
		gameManager.EnterBoss();
		ClickSound();
	}

}
