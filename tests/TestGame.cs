using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The scripts keep static state (MyData, MyTexts, MyConfig, the engine), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A scene as the player builds it, driven by the player's commands with fixed-step frames.
/// </summary>
public class TestGame : IDisposable
{
    public const float STEP = 0.02f;
    /// <summary>
    /// Nothing listens there: the game is offline.
    /// </summary>
    public const string OFFLINE_URL = "http://127.0.0.1:9/";

    public StringWriter Output = new StringWriter();
    private string prefsFile = Path.Combine(Path.GetTempPath(), "ac-prefs-" + Guid.NewGuid() + ".json");

    public TestGame(string scene = "ArithmeticConstructor", string serviceUrl = OFFLINE_URL, bool keepPrefs = false, string prefsFile = null)
    {
        if (prefsFile != null)
            this.prefsFile = prefsFile;
        PlayerPrefs.FilePath = this.prefsFile;
        ResetStatics();
        MyConfig.getMyConfig().SERVICE_URL = serviceUrl;
        Runtime.Reset();
        Commands.QuitRequested = false;
        Scenes.Setup();
        Runtime.LoadScene(scene);
    }

    public string PrefsFile { get { return prefsFile; } }

    /// <summary>
    /// Forgets the scripts' singletons, as a new start of the program does.
    /// </summary>
    public static void ResetStatics()
    {
        setStatic(typeof(MyData), "singleton", null);
        setStatic(typeof(MyTexts), "instance", null);
        setStatic(typeof(MyTexts), "CURRENT_LANGUAGE", null);
        setStatic(typeof(MyConfig), "singleton", null);
    }

    private static void setStatic(Type t, string field, object value)
    {
        t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    /// <summary>
    /// Runs each command as the player does; wait runs frames for that game time (each frame also
    /// lets a little real time pass, for the network).
    /// </summary>
    public void Run(params string[] commands)
    {
        foreach (string cmd in commands)
        {
            float wait = Commands.Execute(cmd, Output);
            Runtime.Frame(STEP);
            for (float t = STEP; t < wait; t += STEP)
            {
                Thread.Sleep(1);
                Runtime.Frame(STEP);
            }
        }
    }

    /// <summary>
    /// Runs frames until cond holds (at most maxSeconds of game time).
    /// </summary>
    public void RunUntil(Func<bool> cond, float maxSeconds = 10)
    {
        for (float t = 0; t < maxSeconds && !cond(); t += STEP)
        {
            Thread.Sleep(2);
            Runtime.Frame(STEP);
        }
        Assert.True(cond(), "condition not reached in " + maxSeconds + " s");
    }

    public string Show()
    {
        StringWriter sw = new StringWriter();
        Commands.Execute("show", sw);
        return sw.ToString();
    }

    public GameObject Find(string name)
    {
        return Commands.find(name);
    }

    public T Get<T>(string name)
    {
        return Commands.find(name).GetComponent<T>();
    }

    public ArithmeticConstructorGameController Ctr
    {
        get { return Get<ArithmeticConstructorGameController>("GameController"); }
    }

    /// <summary>
    /// Offline start until the classic game runs.
    /// </summary>
    public TestGame StartGame()
    {
        RunUntil(() => Ctr.currentGame != null && Ctr.getStatus() == GAME_STATUS.GAME);
        return this;
    }

    public ArithmeticConstructorRules Rules
    {
        get { return ((GameGeneral)Ctr.currentGame).rul; }
    }

    /// <summary>
    /// Screen pixel "X Y" of a sprite.
    /// </summary>
    public static string ScreenOf(Component c)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
        return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
    }

    /// <summary>
    /// The strip's cell holding value.
    /// </summary>
    public SpriteWithText StripCell(int value)
    {
        SpriteBlockManager strip = Ctr.chooseMan;
        for (int i = 0; i < strip.getWidth(); i++)
        {
            if (strip.get(i, 0).getValue() == value)
                return strip.get(i, 0);
        }
        return null;
    }

    /// <summary>
    /// A person drags value from the strip (it must be on screen) onto the field cell.
    /// </summary>
    public void DragValue(int value, SpriteWithText cell)
    {
        string from = ScreenOf(StripCell(value));
        string to = ScreenOf(cell);
        Run("down " + from, "move " + from.Split(' ')[0] + " 300", "move " + to, "up " + to);
    }

    public void Dispose()
    {
        Runtime.Reset();
        File.Delete(prefsFile);
    }
}
