using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh launch of the game through the start program, with a data folder of its own.
public abstract class PlayerTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "bowling-test-" + Guid.NewGuid().ToString("N"));

    protected PlayerTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Data);
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }

    // Saved values as a former run left them (PlayerInfo's keys), before the launch.
    protected static void Saved(params (string key, int value)[] values)
    {
        foreach (var (key, value) in values)
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    // A launch past the terms (not the first run unless asked), into the main menu.
    protected void BootMain(params (string key, int value)[] saved)
    {
        Saved(new[] { ("IsAgreeInfo", 1), ("IsFirstTime", 0), ("AttendanceDay", 365 * 9999) }.Concat(saved).ToArray());
        UnityPlayer.Boot(new string[0]);
    }

    protected static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            UnityPlayer.Run(command, output);
        return output.ToString();
    }

    // What the game logs (Debug.Log, Debug.LogError) while it does this.
    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static GameObject Find(string name)
    {
        return EngineLoop.Objects.FirstOrDefault(go => go.name == name);
    }

    protected static bool Shown(string name)
    {
        GameObject go = Find(name);
        return go != null && go.activeInHierarchy && go.transform.localScale != Vector3.zero;
    }

    // The object of that name under the named one (names repeat between buttons).
    protected static GameObject Under(string parent, string name)
    {
        return Find(parent).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    protected static string TextOf(string parent, string name)
    {
        return Under(parent, name).GetComponent<Text>().text;
    }

    protected static string SpriteOf(string parent, string name)
    {
        return Under(parent, name).GetComponent<Image>().sprite?.name;
    }

    // From the main menu into a stage, until its first ball can be thrown.
    protected static void StartStage(int stage)
    {
        Run("click MainMenuUI setStage", "click stageButton" + stage + " startGame", "wait 5.2");
    }

    // A ball that meets these pins, and its notice.
    protected static void Throw(string pins)
    {
        Run("roll " + pins, "wait 1.6");
    }

    protected const string AllPins = "1 2 3 4 5 6 7 8 9 10";
}
