// Shared fixture: each test builds the start's scene (example/Scene.cs) on the engine stand-in and
// plays it as the player does, through the start's commands (taps by name, drags over pad tiles).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected static UIManager UI => MonoSingleton<UIManager>.instance;
    protected static InGameManager Game => MonoSingleton<InGameManager>.instance;
    protected static UserInfo User => MonoSingleton<UserDataManager>.instance.userInfo;
    protected static CurrentPage Shown => MonoSingleton<AndroidEscape>.instance.CPage;

    static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "gametest-" + Environment.ProcessId + ".txt");

    /// <summary>
    /// A fresh scene: engine reset, a new empty save file (unless freshSave is false, which keeps the
    /// current one, as a restart of the program does), the network as given, then the scene is built
    /// and runs until the main menu is up.
    /// </summary>
    protected static void StartScene(bool freshSave = true, bool online = true)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset();
        if (freshSave)
        {
            File.Delete(SaveFile);
        }
        // Setting the file makes PlayerPrefs read it again, as a new start of the program does.
        Host.PlayerPrefsFile = SaveFile;
        Host.Online = online;
        Scene.Build();
        Host.Wait(3f);
    }

    /// <summary>
    /// Taps the object of that name as the start does (press, release, let the screen settle); fails
    /// if the start refuses because the object is not active or not on the screen.
    /// </summary>
    protected static void Tap(string name)
    {
        TextWriter console = Console.Out;
        StringWriter refused = new StringWriter();
        Console.SetOut(refused);
        try
        {
            Commands.Tap(name);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.True(refused.ToString().Length == 0, refused.ToString());
    }

    /// <summary>One finger over these pad tiles, lifted on the last; then a second for the missiles.</summary>
    protected static void Drag(params int[] tiles)
    {
        Commands.Drag(tiles);
    }

    protected static void Wait(float seconds)
    {
        Host.Wait(seconds);
    }

    protected static void Key(KeyCode key)
    {
        Host.PressKey(key);
        Host.Wait(0.5f);
    }

    /// <summary>Start button, then wait until the first lock-on wave is up and the pad has slid into place.</summary>
    protected static void StartGame()
    {
        Tap("StartBtn");
        WaitForWave();
        Host.Wait(1f);
    }

    /// <summary>Steps (at most 10 s) until a lock-on wave is up; fails if none comes.</summary>
    protected static void WaitForWave()
    {
        for (int i = 0; i < 300 && LockOnCells().Length == 0; i++)
        {
            Host.Step();
        }
        Assert.NotEmpty(LockOnCells());
    }

    /// <summary>Pad tiles (row * 8 + column) of the cubes of the current lock-on wave, sorted; empty if none.</summary>
    protected static int[] LockOnCells()
    {
        GameObject wave = Game.theLockOnEnemy;
        if (!Game._isGaming || wave == null)
        {
            return new int[0];
        }
        return wave.GetComponent<GuidePlane>()._EnemyBlockList.Select(cube => cube.GetComponent<EnemyCube>().destination).Distinct().OrderBy(cell => cell).ToArray();
    }

    /// <summary>Drags exactly the lock-on wave's cells and releases.</summary>
    protected static void ShootLockOn()
    {
        Drag(LockOnCells());
    }
}
