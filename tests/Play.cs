using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A run of the game for one test: the scene booted as the start boots it, on a fresh save unless a
// test reopens one, with the game's and the stand-ins' static state back to a first launch. The
// log and the screen output are kept for the test to read.
public sealed class Play : IDisposable
{
    const BindingFlags Hidden = BindingFlags.Static | BindingFlags.NonPublic;
    public readonly string Prefs;
    readonly StringWriter log = new StringWriter();
    readonly StringWriter output = new StringWriter();

    // arrange runs on the save before the game starts.
    public Play(Action arrange = null, string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
        Console.SetError(log);
        Console.SetOut(output);
        Engine.Reset();
        ((List<string>)typeof(GameUIManager).GetField("showing", Hidden).GetValue(null)).Clear();
        typeof(GameUIManager).GetField("animating", Hidden).SetValue(null, 0);
        typeof(NetworkAbility).GetProperty("isNetworkAvailable").SetValue(null, false);
        VersionControl.isLatest = false;
        VersionControl.text = null;
        GoogleIAB.Reset();
        GarnoviaGameAnalytics.events.Clear();
        FB.Logout();
        WWW.redirects.Clear();
        PlayerPrefs.Load(Prefs);
        GarnoviaLocalization.CurrentLanguage = Language.CurrentLanguage();
        if (arrange != null) arrange();
        Scene.Build();
        Device.Wait(1f);
    }

    public GameData Data { get { return Singleton<GameData>.Instance; } }
    public NewGameManager Game { get { return Singleton<NewGameManager>.Instance; } }
    public GameControl Control { get { return Singleton<GameControl>.Instance; } }
    public string Log { get { return log.ToString(); } }
    public string Output { get { return output.ToString(); } }

    public static bool Showing(string key) { return GameUIManager.IsShowing(key); }

    public static string Screen() { return Device.Screen(); }

    // Taps a button and lets its panels animate.
    public static void Press(string button)
    {
        string result = Device.Press(button);
        Assert.True(result.StartsWith("pressed"), result);
        Device.Wait(0.5f);
    }

    // Plays frames until the condition holds, allowing real time for the network to answer.
    public static void Until(Func<bool> condition, float realSeconds = 10f)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < realSeconds)
        {
            Engine.Frame(Device.FrameTime);
            Thread.Sleep(5);
        }
        Assert.True(condition(), "not reached in " + realSeconds + " s");
    }

    // Flies as the game's own autopilot does, for the given seconds or until the run ends or
    // reaches the finish line: climb while below the middle of the screen and not nose-up, else
    // let go.
    public void Fly(float seconds)
    {
        int frames = Mathf.RoundToInt(seconds / Device.FrameTime);
        for (int i = 0; i < frames && !Game.IsGameOver && !Game.player.finishInvisible; i++)
        {
            Transform plane = Game.player.transform;
            float pitch = plane.eulerAngles.z;
            Input.touching = plane.position.y < 0f && (pitch < 30f || pitch > 180f);
            Engine.Frame(Device.FrameTime);
        }
        Input.touching = false;
    }

    // Quits and starts the game again on the same save.
    public Play Reopen(Action arrange = null)
    {
        Application.Quit();
        Engine.Frame(Device.FrameTime);
        Close();
        return new Play(arrange, Prefs);
    }

    // Selects the world, as its card does, and builds its level behind the menu.
    public void Select(int world)
    {
        Data.AddWorld(world);
        Data.playerData.WorldID = world;
        Game.SetWorld();
        Game.SetGameMode();
        Game.ResetGame();
    }

    // Rolls the plane off the runway if a run has just begun, then lets it fall until it crashes,
    // and the continue offer open.
    public void Crash()
    {
        if (Game.InProgressDistance == 0) Device.Hold(1.5f);
        for (int i = 0; i < 1200 && !Game.IsGameOver; i++) Engine.Frame(Device.FrameTime);
        Device.Wait(1f);
    }

    public void Dispose()
    {
        Close();
        File.Delete(Prefs);
    }

    void Close()
    {
        Engine.Reset();
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }
}
