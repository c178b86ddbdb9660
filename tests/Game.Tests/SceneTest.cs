using System;
using System.IO;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scenes with fresh PlayerPrefs and drives them as the player does: by button names and
/// simulated time. What the stand-ins print (sounds, URLs, ads, logs, exceptions) is kept in Output.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected SceneTest()
    {
        // The previous test's scene ends first, so its last frame touches nothing of this test.
        SceneManager.Register("Empty", () => { });
        SceneManager.LoadScene("Empty");
        Host.Frame();
        Console.SetOut(output);
        LocalizationManager.CurrentLanguageCode = "en";
        PlayerPrefs.path = null;
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UnityEngine.Random.InitState(7);
        GameManager.monsterParading = false;
        DarkTonic.MasterAudio.MasterAudio.UnmuteBus("SE");
        Scenes.Register();
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Output { get { return output.ToString(); } }

    protected void ClearOutput() { output.GetStringBuilder().Clear(); }

    /// <summary>Loads a scene as SceneManager.LoadScene does, then runs its first frames, past the fade in that takes taps.</summary>
    protected void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
        Host.Wait(1.1f);
    }

    protected GameManager Game { get { return GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>(); } }

    protected CharaDB DB { get { return Game.charaDB; } }

    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    protected static string TextOf(string name) { return Find<UnityEngine.UI.Text>(name).text; }

    protected void Tap(string name) { Assert.True(Host.Tap(name), "no active button " + name); }

    protected static void Wait(float seconds) { Host.Wait(seconds); }

    /// <summary>Fails on any exception a callback threw and the engine printed.</summary>
    protected void AssertNoException() { Assert.DoesNotContain("Exception: ", Output); }
}
