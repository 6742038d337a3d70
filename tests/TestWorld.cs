using System;
using System.IO;
using System.Threading.Tasks;
using HotPointServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh world with its own save folder.
/// </summary>
public static class TestWorld
{
    /// <summary>
    /// The hot-point receiver for the whole run: HTTP_PROXY points the game's uploads at it before
    /// any request is made (the HTTP client reads the setting once).
    /// </summary>
    public static readonly HotPointReceiver HotPoint;

    static TestWorld()
    {
        HotPoint = new HotPointReceiver(0, line => { });
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + HotPoint.Port);
        Task.Run(() => HotPoint.Serve(int.MaxValue, TimeSpan.FromHours(1)));
    }

    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dir);
        World.Setup();
        return dir;
    }

    /// <summary>Fresh world, the boot object and the menu scene, stepped until the data is loaded.</summary>
    public static GameObject Boot()
    {
        Fresh();
        GameObject boot = BootBuilder.Build();
        EngineHost.LoadScene((int)SceneIndex.MenuScene);
        EngineHost.Step(2);
        return boot;
    }
}
