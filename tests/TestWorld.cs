using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh world with its own save folder.
/// </summary>
public static class TestWorld
{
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
