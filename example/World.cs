using System;
using UnityEngine;

/// <summary>
/// The host's part: registers the scenes (by SceneIndex build index) and the prefabs that the
/// Unity editor would have saved, and starts the game from the boot object.
/// </summary>
public static class World
{
    public static void Setup()
    {
        EngineHost.Reset();
        EngineHost.RegisterScene((int)SceneIndex.MenuScene, MenuSceneBuilder.Build);
        EngineHost.RegisterScene((int)SceneIndex.LoadingScene, LoadingSceneBuilder.Build);
        EngineHost.RegisterScene((int)SceneIndex.GameScene, GameSceneBuilder.Build);
        LevelPrefabBuilder.Register();
        ZombieBuilder.Register();
        HudBuilder.Register();
        PropBuilder.Register();
    }

    /// <summary>Presses the pointer at a world point for one frame and releases it, as a finger would.</summary>
    public static void Tap(Vector3 worldPos)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(worldPos);
        EngineHost.SetTouch(true, screen);
        EngineHost.Step();
        EngineHost.SetTouch(false, screen);
        EngineHost.Step();
    }

    /// <summary>Fresh world, the boot object, then the menu scene.</summary>
    public static GameObject Start()
    {
        Setup();
        GameObject boot = BootBuilder.Build();
        EngineHost.LoadScene((int)SceneIndex.MenuScene);
        return boot;
    }
}
