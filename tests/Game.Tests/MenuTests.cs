using UnityEngine;
using Xunit;

/// <summary>The battle scene's menus: shop, merchant, stats, settings.</summary>
public class MenuTests : SceneTest
{
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    static double SavedGold() { return double.Parse(PlayerPrefs.GetString("Gold")); }

    // The shop pauses play; exchange (1 gem to gold), video gold and gem (reward ad) and
    // refresh (1 gem: skills ready) pay out.
    [Fact]
    public void ShopSpendsAndGivesGemsAndGold()
    {
        PlayerPrefs.SetInt("Gem", 2);
        Load("Main");
        Tap("DisplayShopPanel");
        Assert.False(GameManager.onGoing);
        Assert.Equal("+1.00 K", TextOf("exchangeGoldText"));
        Tap("ShopExchangeButton");
        Assert.Equal("1", TextOf("gemText"));
        Assert.Equal("1.00 K", TextOf("goldText"));
        ClearOutput();
        Tap("ShopVideoGoldButton");
        Assert.Contains("ad: reward video shown", Output);
        Assert.Equal(2000, SavedGold());
        Wait(0.5f);
        Assert.False(Shown("shopPanel"));
        Assert.True(GameManager.onGoing);

        Tap("DisplayShopPanel");
        Tap("ShopVideoGemButton");
        Wait(0.5f);
        Tap("DisplayShopPanel");
        Tap("ShopRefreshButton");
        Assert.Equal("5", TextOf("gemText"));
        Assert.Equal(300f, PlayerPrefs.GetFloat("SKILLTIMER1"));
        AssertNoException();
    }

    // The gem masks cover both gem actions once gems run out and take their taps; offline the video mask shows and the
    // video buttons show no ad and give nothing.
    [Fact]
    public void ShopMasksWithoutGemsAndGivesNoVideoRewardOffline()
    {
        PlayerPrefs.SetInt("Gem", 1);
        Application.internetReachability = NetworkReachability.NotReachable;
        Load("Main");
        Tap("DisplayShopPanel");
        Assert.False(Shown("ShopRefreshButtonMask") || Shown("ShopExchangeButtonMask"));
        Assert.True(Shown("shopRewardMask1"));
        Tap("ShopExchangeButton");
        Assert.True(Shown("ShopRefreshButtonMask") && Shown("ShopExchangeButtonMask"));
        Assert.False(Host.Tap("ShopExchangeButton"));
        ClearOutput();
        Tap("ShopVideoGoldButton");
        Tap("ShopVideoGemButton");
        Assert.DoesNotContain("ad: ", Output);
        Assert.Equal(1000, SavedGold());
        Assert.Equal(0, PlayerPrefs.GetInt("Gem"));
        Wait(0.5f);
        Assert.True(Shown("shopPanel"));
        AssertNoException();
    }

    // With the peddler boost at 15 s the merchant walks in after 45 s hidden (here 5 s left
    // of a saved wait) plus 5.5 s of walking, stays 15 s, comes again, and the third step of the
    // present cycle is a gem; the next step is saved.
    [Fact]
    public void MerchantComesStaysAndGivesTheNextPresent()
    {
        PlayerPrefs.SetInt("BOOSTUNLOCKED6", 5);
        PlayerPrefs.SetFloat("MERCHANT", 40f);
        PlayerPrefs.SetInt("PRESENT", 2);
        Load("Main");
        Wait(9.2f);
        Assert.False(Shown("PresentButtonPushed"));
        Wait(0.4f);
        Assert.True(Shown("PresentButtonPushed"));
        Wait(15f);
        Assert.False(Shown("PresentButtonPushed"));
        Wait(57.3f);
        Tap("PresentButtonPushed");
        Assert.False(Shown("PresentButtonPushed"));
        Assert.Equal("1", TextOf("gemText"));
        Assert.Equal(3, PlayerPrefs.GetInt("PRESENT"));
        AssertNoException();
    }

    // Without the boost the wait is 60 s; the fifth step of the cycle is gold (10 x stage 1 base,
    // +-5%) and the cycle wraps to 0.
    [Fact]
    public void MerchantWaitsSixtySecondsAndItsCycleWrapsAfterGold()
    {
        PlayerPrefs.SetFloat("MERCHANT", 55f);
        PlayerPrefs.SetInt("PRESENT", 4);
        Load("Main");
        Wait(10.6f);
        Tap("PresentButtonPushed");
        Assert.InRange(SavedGold(), 95, 105);
        Assert.Equal(0, PlayerPrefs.GetInt("PRESENT"));
        AssertNoException();
    }

    // The stats panel shows the saved totals and the play time as h:m:s.
    [Fact]
    public void StatsShowTheSavedTotals()
    {
        PlayerPrefs.SetInt("HIGHESTSTAGE", 7);
        PlayerPrefs.SetString("TOTALGOLD", "2500");
        PlayerPrefs.SetInt("BONUSGOLD", 20);
        PlayerPrefs.SetInt("TOTALSUMMON", 3);
        PlayerPrefs.SetInt("TOTALENEMY", 4);
        PlayerPrefs.SetInt("TOTALBOSS", 1);
        PlayerPrefs.SetInt("REINCARNATIONS", 2);
        PlayerPrefs.SetFloat("PLAYTIME", 3725f);
        Load("Main");
        Tap("SettingsButton");
        Tap("StatsButton");
        string[] shown = { "7", "2.50 K", "+20%", "3", "4", "1", "2", "01:02:06" };
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(shown[i], TextOf("statsText" + i));
        }
        Tap("StatsCloseButton");
        Wait(0.5f);
        Assert.False(Shown("statsPanel"));
        AssertNoException();
    }

    // A new game shows stage 1, no gold and this session's play time; a play time past 99:59:59
    // stays there.
    [Fact]
    public void StatsOfANewGameCountThisSessionAndCapThePlayTime()
    {
        Load("Main");
        Wait(64f);
        Tap("SettingsButton");
        Tap("StatsButton");
        Assert.Equal("1", TextOf("statsText0"));
        Assert.Equal("0", TextOf("statsText1"));
        Assert.Equal("00:01:05", TextOf("statsText7"));
        PlayerPrefs.SetFloat("PLAYTIME", 400000f);
        Tap("StatsButton");
        Assert.Equal("99:59:59", TextOf("statsText7"));
        AssertNoException();
    }

    // Settings in the battle pause play; credits, music and social work there; closing
    // resumes play once the fade ends.
    [Fact]
    public void BattleSettingsPauseAndResumeAfterTheFade()
    {
        Load("Main");
        Tap("SettingsButton");
        Assert.False(GameManager.onGoing);
        Tap("CreditButton");
        Assert.True(Shown("creditPanel"));
        Tap("CreditCloseButton");
        Tap("BGButton");
        Assert.Contains("music: BGM stops", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("BGSTATE"));
        Tap("TwitterButton");
        Tap("FacebookButton");
        Assert.Equal("10", TextOf("gemText"));
        Assert.False(Shown("gemicon0") || Shown("gemicon1"));
        Assert.Contains("url: https://www.facebook.com/", Output);
        Tap("SettingsCloseButton");
        Wait(0.2f);
        Assert.False(GameManager.onGoing);
        Wait(0.3f);
        Assert.True(GameManager.onGoing);
        Assert.False(Shown("settingsPanel") || Shown("creditPanel"));
        AssertNoException();
    }
}
