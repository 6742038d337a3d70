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

    private static string saveFolder;

    /// <summary>A fresh world on a new, empty save folder (the last test's folder is removed).</summary>
    public static void Fresh()
    {
        World.Setup();
        if (saveFolder != null)
        {
            Directory.Delete(saveFolder, true);
        }
        saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", saveFolder);
    }

    /// <summary>
    /// Fresh world (on this device id, if given), the boot object and the menu scene, stepped until
    /// the data is loaded.
    /// </summary>
    public static GameObject Boot(string deviceId = null)
    {
        Fresh();
        if (deviceId != null)
        {
            EngineHost.DeviceId = deviceId;
        }
        return Run();
    }

    /// <summary>The boot object and the menu scene in the current world and save folder.</summary>
    public static GameObject Run()
    {
        GameObject boot = BootBuilder.Build();
        EngineHost.LoadScene((int)SceneIndex.MenuScene);
        EngineHost.Step(2);
        return boot;
    }

    /// <summary>The game scene with the level and survivor prefabs that LevelLoading stores; not stepped.</summary>
    public static void LoadGameScene()
    {
        GameResourcesManager resources = UnityAllScenesSingleton<GameResourcesManager>.Instance;
        resources.SetLevelGo(Resources.Load("Level/1A"));
        resources.SetSurvivorGo(Resources.Load("SurvivorSelf/VinnieMcClane"));
        EngineHost.LoadScene((int)SceneIndex.GameScene);
    }

    /// <summary>
    /// Booted, then the level in the game scene (wave 1: three type-1 zombies 2 ± 0.5 s apart, wave 2:
    /// two of code 104; the survivor walks route 1 from point 3 (x -2) to point 2 (x 2)); the waves
    /// run only when asked. beforeScene runs between the boot and the scene.
    /// </summary>
    public static void EnterGame(bool waves = false, int level = 1, Action beforeScene = null)
    {
        Boot();
        beforeScene?.Invoke();
        GameDataManager.Instance.SetCurrChooseLevel(level);
        LoadGameScene();
        EnemyManager.Instance.enabled = waves;
        EngineHost.Step(2);
    }

    /// <summary>
    /// Keeps the level's first land mine (x 8.5, a step from the zombies' spawn point at x 10) from
    /// going off under a zombie walking by.
    /// </summary>
    public static void DisarmFirstMine()
    {
        PropManager.Instance.GetPropPoint(0).GetProp.GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>What the action writes to the console.</summary>
    public static string CaptureLog(Action action)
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

    /// <summary>A box collider of that size at a world position, on that layer (under parent, if given).</summary>
    public static GameObject Box(string name, Vector3 pos, Vector2 size, int layer, bool trigger = false, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.transform.parent = parent;
        go.layer = layer;
        Parts.Box(go, size.x, size.y, trigger);
        return go;
    }
}
