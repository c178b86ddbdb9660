using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The "Title" scene: TitleManager, its panels, texts and images, and a button for each of its
    /// handlers.
    /// </summary>
    static void BuildTitle()
    {
        var tm = Obj<TitleManager>("TitleManager");
        var canvas = Obj("Canvas").transform;

        Btn("GameStart", canvas, tm.GameStart);
        Set(tm, "optionButtonImage", Btn("SettingsButton", canvas, tm.SettingsButton));
        var languageButton = Btn("LanguageSettingsButton", canvas, tm.LanguageSettingsButton);
        Set(tm, "languageButtonImage", languageButton);

        // Texts bound to a term show it in the current language.
        var startText = Obj<Text>("startText", canvas);
        startText.gameObject.AddComponent<Localize>().Term = "TapToStart";
        Set(tm, "startText", startText);
        var languageText = Obj<Text>("languageText", languageButton.transform);
        languageText.raycastTarget = false;
        languageText.gameObject.AddComponent<Localize>().Term = "Language";
        Set(tm, "languageText", languageText);

        // The fade covers the screen, and takes every tap, only from GameStart on.
        var fadeImage = Obj<Image>("fadeImage", canvas);
        fadeImage.enabled = false;
        Host.Cover(fadeImage.gameObject);
        Set(tm, "fadeImage", fadeImage);

        var settings = Panel("settingsPanel", canvas);
        Btn("SettingsCloseButton", settings, tm.SettingsCloseButton);
        Set(tm, "bgButton", Btn("BGButton", settings, tm.BGButton));
        Set(tm, "seButton", Btn("SEButton", settings, tm.SEButton));
        Btn("CreditButton", settings, tm.CreditButton);
        Btn("RateButton", settings, tm.RateButton);
        // The gem icons on the social buttons hide once their gems are taken.
        var twitter = Btn("TwitterButton", settings, tm.TwitterButton);
        var facebook = Btn("FacebookButton", settings, tm.FacebookButton);
        Set(tm, "gemicon", new[] { Obj("gemicon0", twitter.transform), Obj("gemicon1", facebook.transform) });
        Set(tm, "settingsPanel", settings.gameObject);

        var credit = Panel("creditPanel", canvas);
        Btn("CreditCloseButton", credit, tm.CreditCloseButton);
        Set(tm, "creditPanel", credit.gameObject);

        var language = Panel("languagePanel", canvas);
        Btn("LanguageSettingsCloseButton", language, tm.LanguageSettingsCloseButton);
        for (int i = 1; i <= 19; i++)
        {
            int value = i;
            Btn("LanguageButton" + value, language, () => tm.LanguageButton(value));
        }
        Set(tm, "languagePanel", language.gameObject);

        Set(tm, "bgmManager", Obj<AudioSource>("BGM").gameObject);

        // The guard is lifted by the opening animation, which does not run here.
        var guard = Obj("buttonGuard", canvas);
        guard.SetActive(false);
        Set(tm, "buttonGuard", guard);

        // galrarenText, circleImage, circleEffect, logoImage and the soundSettingsImage sprites.
        Fill(tm, canvas);
    }
}
