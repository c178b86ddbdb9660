using System;
using System.Diagnostics;
using System.IO;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Title scene's buttons and panels, and the language source.</summary>
public class TitleTests : SceneTest
{
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    static string SpriteOf(string name) { return Find<Image>(name).sprite.name; }

    // GameStart fades out, then loads "Main".
    [Fact]
    public void GameStartFadesOutAndLoadsMain()
    {
        Load("Title");
        Tap("GameStart");
        Wait(1.2f);
        Assert.True(Find<Image>("fadeImage").enabled);
        Assert.Null(GameObject.FindGameObjectWithTag("GameManager"));
        Wait(0.5f);
        Assert.NotNull(GameObject.FindGameObjectWithTag("GameManager"));
        Assert.Contains("sound: Smash_MagicGlassBreak2_Edit", Output);
        AssertNoException();
    }

    // The settings and credit panels open, and close when their fade completes.
    [Fact]
    public void SettingsAndCreditPanelsOpenAndClose()
    {
        Load("Title");
        Tap("SettingsButton");
        Tap("CreditButton");
        Assert.True(Shown("settingsPanel") && Shown("creditPanel"));
        Tap("CreditCloseButton");
        Tap("SettingsCloseButton");
        Wait(0.2f);
        Assert.True(Shown("settingsPanel") && Shown("creditPanel"));
        Wait(0.3f);
        Assert.False(Shown("settingsPanel") || Shown("creditPanel"));
        AssertNoException();
    }

    // The language panel opens and closes; a LanguageButton sets the language by code, a
    // bound text shows it and SetLanguage.ApplyLanguage switches the same source by name.
    [Fact]
    public void LanguagePanelSetsTheLanguageOfBoundTexts()
    {
        Load("Title");
        Tap("LanguageSettingsButton");
        Tap("LanguageButton1");
        Assert.Equal("Sprache", TextOf("languageText"));
        new GameObject("setLanguage").AddComponent<SetLanguage>()._Language = "Japanese";
        Find<SetLanguage>("setLanguage").ApplyLanguage();
        Assert.Equal("言語", TextOf("languageText"));
        Assert.Equal("言語", ScriptLocalization.Get("Language"));
        Tap("LanguageSettingsCloseButton");
        Wait(0.5f);
        Assert.False(Shown("languagePanel"));
        AssertNoException();
    }

    // A language chosen through the buttons changes a bound text and ScriptLocalization.Get;
    // an unknown language name, and a LanguageButton value outside 1..19 (no such button exists,
    // so only code reaches it), change nothing.
    [Fact]
    public void LanguageButtonChangesTextsAndUnknownLanguagesAreIgnored()
    {
        Load("Title");
        Tap("LanguageSettingsButton");
        Tap("LanguageButton18");
        Assert.Equal("点击开始", TextOf("startText"));
        Assert.Equal("点击开始", ScriptLocalization.Get("TapToStart"));

        new GameObject("setLanguage").AddComponent<SetLanguage>()._Language = "Klingon";
        Find<SetLanguage>("setLanguage").ApplyLanguage();
        Assert.False(Host.Tap("LanguageButton20"));
        Find<TitleManager>("TitleManager").LanguageButton(20);
        Assert.Equal("zh-CN", LocalizationManager.CurrentLanguageCode);
        Assert.Equal("点击开始", TextOf("startText"));
        Assert.Equal("点击开始", ScriptLocalization.Get("TapToStart"));
        AssertNoException();
    }

    // The chosen language is kept in the PlayerPrefs file; the player starts again in it.
    [Fact]
    public void TheChosenLanguageComesBackAfterARestart()
    {
        string prefs = Path.GetTempFileName();
        Play(prefs, "tap LanguageSettingsButton\ntap LanguageButton7\nquit\n");
        string shown = Play(prefs, "show\nquit\n");
        File.Delete(prefs);
        Assert.Contains("startText: タップしてスタート", shown);
    }

    // Runs the player (stubs/Player) on commands, with PlayerPrefs in the given file.
    static string Play(string prefs, string commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PLAYERPREFS"] = prefs;
        using (var player = Process.Start(start))
        {
            player.StandardInput.Write(commands);
            player.StandardInput.Close();
            string output = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            return output;
        }
    }

    // BGButton and SEButton mute music and effects, save BGSTATE/SESTATE and swap their
    // sprites; Main restores both at start (a new run starts with the SE bus unmuted).
    [Fact]
    public void SoundButtonsToggleAndMainRestoresThem()
    {
        Load("Title");
        Tap("SettingsButton");
        Tap("BGButton");
        Tap("SEButton");
        Assert.Contains("music: BGM stops", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("BGSTATE"));
        Assert.Equal(1, PlayerPrefs.GetInt("SESTATE"));
        Assert.Equal("soundSettingsImage1", SpriteOf("BGButton"));
        Assert.Equal("soundSettingsImage3", SpriteOf("SEButton"));
        ClearOutput();
        Tap("CreditButton");
        Assert.DoesNotContain("sound: ", Output);

        DarkTonic.MasterAudio.MasterAudio.UnmuteBus("SE");
        ClearOutput();
        Load("Main");
        Assert.DoesNotContain("music: BGM plays", Output);
        ClearOutput();
        Tap("SettingsButton");
        Assert.DoesNotContain("sound: ", Output);
        Assert.Equal("soundSettingsImage1", SpriteOf("BGButton"));
        Assert.Equal("soundSettingsImage3", SpriteOf("SEButton"));
        AssertNoException();
    }

    // Twitter and Facebook grant 5 gems each and open their pages; RateButton opens the store
    // page in both scenes.
    [Fact]
    public void SocialButtonsGrantGemsAndOpenPages()
    {
        Load("Title");
        Tap("SettingsButton");
        Tap("TwitterButton");
        Tap("FacebookButton");
        Tap("RateButton");
        Assert.Equal(10, PlayerPrefs.GetInt("Gem"));
        Assert.False(Shown("gemicon0") || Shown("gemicon1"));
        Assert.Contains("url: https://twitter.com/", Output);
        Assert.Contains("url: https://www.facebook.com/", Output);
        Assert.Contains("url: market://details?id=YOUR_ID", Output);

        Load("Main");
        Tap("SettingsButton");
        Tap("RateButton");
        Assert.Contains("url: market://details?id=com.example.idlegame", Output);
        AssertNoException();
    }

    // The one-time grant: a second tap in Title, and a tap in the battle afterwards, give nothing
    // more, and the battle's gem icons are hidden from the start.
    [Fact]
    public void SocialGemsAreGrantedOnceAcrossBothScenes()
    {
        Load("Title");
        Tap("SettingsButton");
        Tap("TwitterButton");
        Tap("TwitterButton");
        Assert.Equal(5, PlayerPrefs.GetInt("Gem"));

        Load("Main");
        Tap("SettingsButton");
        Assert.False(Shown("gemicon0"));
        Assert.True(Shown("gemicon1"));
        ClearOutput();
        Tap("TwitterButton");
        Assert.Equal("5", TextOf("gemText"));
        Assert.Equal(5, PlayerPrefs.GetInt("Gem"));
        Assert.Contains("url: https://twitter.com/", Output);
        Assert.DoesNotContain("Pickup_Coins03", Output);
        AssertNoException();
    }
}
