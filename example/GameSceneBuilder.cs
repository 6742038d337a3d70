using UnityEngine;

/// <summary>
/// The game scene's fixed objects: the main camera under its rig (GameSceneManager moves the rig
/// to the level's camera start point) and GameSceneManager, which places the level under itself;
/// then the other parts' scene objects. RouteManager and SurvivorMananger come with the level
/// prefab (see LevelPrefabBuilder).
/// </summary>
public static class GameSceneBuilder
{
    public static void Build()
    {
        GameObject rig = new GameObject("CameraRig");
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.parent = rig.transform;
        camera.transform.localPosition = new Vector3(0, 0, -10);

        new GameObject("GameSceneManager").AddComponent<GameSceneManager>();

        ZombieBuilder.AddSceneObjects();
        HudBuilder.AddSceneObjects();
        PropBuilder.AddSceneObjects();
    }
}
