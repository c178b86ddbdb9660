using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Taps reach a scene in Unity's frame order, and full-screen covers take them.</summary>
public class InputTests : SceneTest
{
    // The first taps come right after the scene is built: its Starts run before they reach it.
    [Fact]
    public void TapsReachASceneOnlyAfterItsStarts()
    {
        SceneManager.LoadScene("Title");
        Host.Frame();
        Tap("SettingsButton");
        Tap("BGButton");
        Assert.Equal(1, PlayerPrefs.GetInt("BGSTATE"));
        Assert.Contains("music: BGM stops", Output);
        AssertNoException();
    }

    // While the fade is enabled nothing beneath it takes a tap; while the game over panel is shown
    // only its own buttons do.
    [Fact]
    public void TheFadeAndTheGameOverPanelTakeTheTapsOfWhatLiesBeneath()
    {
        PlayerPrefs.SetInt("STAGE", 20);   // one hit kills the summoner at 5 s
        Load("Title");
        Tap("GameStart");
        Wait(0.5f);
        Assert.False(Host.Tap("SettingsButton"));
        Wait(10f);   // Main fades in, the summoner dies, the restart panel comes
        Assert.NotNull(GameObject.Find("gameoverPanel"));
        Assert.False(Host.Tap("SettingsButton"));
        Assert.False(Host.Down("SummonCircle"));
        Tap("GameOverRetryButton");
        AssertNoException();
    }
}
