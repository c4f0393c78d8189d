using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-ins hold static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does: scene 0 on an empty save of the test's own, first frame run.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        UnityEngine.Random.InitState(7);
        PopupPanel.onPanelUp = false;
        Physics2D.gravity = new Vector2(0, -9.81f);
        Advertisement.result = ShowResult.Finished;
        UnityPurchasing.paysInTest = false;
        Application.quitRequested = false;
        PlayerLoop.errors.Clear();
        Scene0.Register();
        SceneManager.LoadScene(0);
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
        Assert.Empty(PlayerLoop.errors);
    }

    protected static PlayerController Player => Find<PlayerController>();

    protected static Enemy Foe => Find<Enemy>();

    /// <summary>Beats the current foe and waits until the next one has come in.</summary>
    protected static void KillFoe()
    {
        Foe.Hit(new BasicStats(0, 100000, 0));
        PlayerLoop.Run(3);
    }

    /// <summary>Writes these values into the save, then starts scene 0 again, as Restart does.</summary>
    protected static void Reload(params (PlayerStatKey key, int value)[] save)
    {
        foreach (var (key, value) in save) PlayerStatManager.SetValue(key, value);
        SceneManager.LoadScene(0);
    }

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static float Bar(string name) => GameObject.Find(name).GetComponent<Slider>().value;

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static void Click(string name) => Assert.True(Commands.Click(name), "no usable button " + name);

    /// <summary>What the game prints while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
