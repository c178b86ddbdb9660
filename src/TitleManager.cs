/*
 * Controls the title screen. Start restores the BGM and SE settings from PlayerPrefs, where 0
 * means on and 1 means muted. It also hides the gem icons for social rewards that were already
 * claimed, and starts the blinking start text. The public handlers are meant for UI buttons. They
 * slide and fade the settings, language and credit panels, set the I2 Localization language code,
 * toggle sound, grant a one-time gem bonus per social link, and fade to black before loading the
 * "Main" scene. Panels are only deactivated in the OnComplete of their fade-out tween.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{


    [SerializeField]
    private Image circleImage;
    [SerializeField]
    private Image circleEffect;
    [SerializeField]
    private Image logoImage;
    [SerializeField]
    private Text galrarenText;
    [SerializeField]
    private Image optionButtonImage;
    [SerializeField]
    private Image languageButtonImage;

    [SerializeField]
    private Text languageText;
    [SerializeField]
    private Text startText;
    [SerializeField]
    private Image fadeImage;

    [SerializeField]
    private GameObject settingsPanel;
    [SerializeField]
    private GameObject creditPanel;
    [SerializeField]
    private GameObject languagePanel;



    /// <summary>
    /// Indexed as 0 = BGM on, 1 = BGM off, 2 = SE on, 3 = SE off by PlayBG, MuteBG, PlaySE and
    /// MuteSE.
    /// </summary>
    [SerializeField]
    private Sprite[] soundSettingsImage = new Sprite[4];
    [SerializeField]
    private Image bgButton; // BGMボタン
    [SerializeField]
    private Image seButton; // SEボタン
    [SerializeField]
    private GameObject bgmManager;

    private AudioSource bgmSource;


    /// <summary>
    /// Index 0 is the Twitter reward icon and index 1 is the Facebook one.
    /// </summary>
    [SerializeField]
    private GameObject[] gemicon = new GameObject[2];


    [SerializeField]
    private GameObject buttonGuard;


    void Start()
    {
        bgmSource = bgmManager.GetComponent<AudioSource>();

        // サウンド設定
        int bgm = PlayerPrefs.GetInt("BGSTATE");
        // GetInt returns 0 for a missing key, so on first launch both BGM and SE start enabled.
        if (bgm == 0)
        {
            PlayBG();
        }
        else
        {
            MuteBG();
        }
        int se = PlayerPrefs.GetInt("SESTATE");
        if (se == 0)
        {
            PlaySE();
        }
        else
        {
            MuteSE();
        }

        // ツイッター、フェイスブックジェムアイコン
        if(PlayerPrefs.GetInt("TWITTERGEM") == 1)
        {
            gemicon[0].SetActive(false);
        }
        if(PlayerPrefs.GetInt("FACEBOOKGEM") == 1)
        {
            gemicon[1].SetActive(false);
        }

        ShineStart();
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    // オープニングサウンド
    private void SoundGlow()
    {
        MasterAudio.PlaySound("MagicSpell_Cast1");
    }


    private void SoundFinish()
    {
        MasterAudio.FadeOutAllOfSound("MagicSpell_Cast1", 0.2f);
        MasterAudio.PlaySound("Mystical_EnergyGlow3");
    }


    private void LogoSound()
    {
        MasterAudio.PlaySound("Menu_BackupWhoosh01");
    }

    private void ButtonGuardOFF()
    {
        buttonGuard.SetActive(false);
    }


    private void ShowChara()
    {
        // Every object tagged "Monster" must carry a SpriteRenderer. Each one fades to full
        // opacity over 2 s.
        GameObject[] charas = GameObject.FindGameObjectsWithTag("Monster");
        foreach(GameObject chara in charas)
        {
            chara.GetComponent<SpriteRenderer>().DOFade(1f, 2f);
        }
    }

    // ブリンク
    private void ShineStart()
    {
        // Loops -1 means the fade between transparent and opaque repeats with no end.
        startText.DOFade(0, 1).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutQuad);
    }

    #region meunbuttons

    // スタートボタン
    public void GameStart()
    {
        MasterAudio.PlaySound("Smash_MagicGlassBreak2_Edit");
        bgmSource.DOFade(0, 0.8f);
        // The BGM fade lasts 0.8 s. The screen fade starts at 0.5 s and runs 1 s, so the scene
        // loads at about 1.5 s, after the music is silent.
        Invoke("GameStart2", 0.5f);
    }

    // わずかに遅延して遷移すると音が綺麗に聞こえるらしい
    private void GameStart2()
    {
        fadeImage.enabled = true;
        // OnComplete makes the scene load wait until the overlay is fully opaque.
        fadeImage.DOFade(1, 1f).SetEase(Ease.InQuad).OnComplete(SceneMove);
    }

    // メイン画面に遷移
    private void SceneMove()
    {
        SceneManager.LoadScene("Main");
    }


    // せっていボタン
    public void SettingsButton()
    {
        settingsPanel.SetActive(true);
        // The panel starts 20 units low and slides up as it fades in. It must have a CanvasGroup.
        settingsPanel.transform.localPosition = new Vector3(0, -20, 0);
        settingsPanel.transform.DOLocalMoveY(0, 0.4f);
        settingsPanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
        MasterAudio.PlaySound("Menu_Click24");
    }

    // 設定からもどる
    public void SettingsCloseButton()
    {
        settingsPanel.transform.DOLocalMoveY(-20, 0.4f);
        // Deactivating only after the fade completes keeps the panel visible while it slides down.
        settingsPanel.GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(DisableSettingsPanel);
        MasterAudio.PlaySound("Menu_Click24");

    }

    private void DisableSettingsPanel()
    {
        settingsPanel.SetActive(false);
    }

    // クレジットボタン
    public void CreditButton()
    {
        creditPanel.SetActive(true);
        creditPanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
        MasterAudio.PlaySound("Menu_Click24");
    }

    // クレジット閉じるボタン
    public void CreditCloseButton()
    {
        creditPanel.GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(DisableCreditPanel);
        MasterAudio.PlaySound("Menu_Click24");

    }

    private void DisableCreditPanel()
    {
        creditPanel.SetActive(false);
    }


    // 多言語化ボタン
    // 辞書に登録した順番に応じて数値を設定
    public void LanguageButton(int value)
    {
        // Values outside 1 to 19 match no case, so language stays string.Empty and is assigned as
        // it is.
        string language = string.Empty;

        switch (value)
        {
            case 1:
                language = "de";
                break;
            case 2:
                language = "en";
                break;
            case 3:
                language = "es";
                break;
            case 4:
                language = "fr";
                break;
            case 5:
                language = "id";
                break;
            case 6:
                language = "it";
                break;
            case 7:
                language = "ja";
                break;
            case 8:
                language = "ko";
                break;
            case 9:
                language = "ms";
                break;
            case 10:
                language = "nl";
                break;
            case 11:
                language = "pl";
                break;
            case 12:
                language = "pt";
                break;
            case 13:
                language = "ru";
                break;
            case 14:
                language = "th";
                break;
            case 15:
                language = "tl";
                break;
            case 16:
                language = "tr";
                break;
            case 17:
                language = "vi";
                break;
            case 18:
                language = "zh-CN";
                break;
            case 19:
                language = "zh-TW";
                break;
        }

        // Assigning the code switches the active language of I2 Localization.
        LocalizationManager.CurrentLanguageCode = language;
        MasterAudio.PlaySound("Menu_Click24");
    }


    // 言語設定ボタン
    public void LanguageSettingsButton()
    {
        languagePanel.SetActive(true);
        languagePanel.transform.localPosition = new Vector3(0, -20, 0);
        languagePanel.transform.DOLocalMoveY(0, 0.4f);
        languagePanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
        MasterAudio.PlaySound("Menu_Click24");
    }

    // 言語設定からもどる
    public void LanguageSettingsCloseButton()
    {
        languagePanel.transform.DOLocalMoveY(-20, 0.4f);
        languagePanel.GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(DisableLanguageSettingsPanel);
        MasterAudio.PlaySound("Menu_Click24");
    }

    private void DisableLanguageSettingsPanel()
    {
        languagePanel.SetActive(false);
    }




    // BGMボタン
    public void BGButton()
    {
        // The stored state stands for what is current, so 0 (playing) leads to mute. PlayBG and
        // MuteBG save the new state, and Start restores it on the next launch.
        var state = PlayerPrefs.GetInt("BGSTATE");
        if (state == 0)
        {
            MuteBG();
        }
        else
        {
            PlayBG();
        }
        MasterAudio.PlaySound("Menu_Click24");
    }

    private void PlayBG()
    {
        bgmSource.Play();
        bgButton.sprite = soundSettingsImage[0];
        PlayerPrefs.SetInt("BGSTATE", 0);
    }

    private void MuteBG()
    {
        bgmSource.Stop();
        bgButton.sprite = soundSettingsImage[1];
        PlayerPrefs.SetInt("BGSTATE", 1);
    }

    // SEボタン
    public void SEButton()
    {
        MasterAudio.MuteBus("SE");
        // Toggles the same way as BGButton, using the SESTATE key and the MasterAudio "SE" bus.
        var state = PlayerPrefs.GetInt("SESTATE");
        if (state == 0)
        {
            MuteSE();
        }
        else
        {
            PlaySE();
        }

        MasterAudio.PlaySound("Menu_Click24");
    }

    private void PlaySE()
    {
        MasterAudio.UnmuteBus("SE");
        seButton.sprite = soundSettingsImage[2];
        PlayerPrefs.SetInt("SESTATE", 0);
    }

    private void MuteSE()
    {
        MasterAudio.MuteBus("SE");
        seButton.sprite = soundSettingsImage[3];
        PlayerPrefs.SetInt("SESTATE", 1);
    }

    // ツイッターボタン
    public void TwitterButton()
    {
        // The reward is granted only once. A flag of 0 hides the icon, stores 1 and adds 5 to the
        // saved Gem count. The link opens on every press, claimed or not.
        var state = PlayerPrefs.GetInt("TWITTERGEM");
        if (state == 0)
        {
            gemicon[0].SetActive(false);
            PlayerPrefs.SetInt("TWITTERGEM", 1);
            var gem = PlayerPrefs.GetInt("Gem");
            gem += 5;
            PlayerPrefs.SetInt("Gem", gem);
            MasterAudio.PlaySound("Pickup_Coins03");
        }
        Application.OpenURL("https://twitter.com/samplestudiodev");
    }

    // フェイスブックボタン
    public void FacebookButton()
    {
        // Same one-time reward as TwitterButton, using the FACEBOOKGEM flag and gemicon[1].
        var state = PlayerPrefs.GetInt("FACEBOOKGEM");
        if(state == 0)
        {
            gemicon[1].SetActive(false);
            PlayerPrefs.SetInt("FACEBOOKGEM", 1);
            var gem = PlayerPrefs.GetInt("Gem");
            gem += 5;
            PlayerPrefs.SetInt("Gem", gem);
            MasterAudio.PlaySound("Pickup_Coins03");
        }
        Application.OpenURL("https://www.facebook.com/Sample-Studio-0000000000000000/");
    }

    // レートボタン
    public void RateButton()
    {
        Application.OpenURL("market://details?id=YOUR_ID");

    }

    #endregion
}
