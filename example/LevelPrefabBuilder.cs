using UnityEngine;
using Spine.Unity;
using static Parts;

/// <summary>
/// The prefabs the Unity project keeps under Resources/Level and Resources/SurvivorSelf: level
/// "1A" (levels 1 to 3) and the survivor, with blank placeholder art.
/// </summary>
public static class LevelPrefabBuilder
{
    public static void Register()
    {
        using (EngineHost.PrefabScope())
        {
            EngineHost.RegisterPrefab("Level/1A", BuildLevel());
            EngineHost.RegisterPrefab("SurvivorSelf/VinnieMcClane", BuildSurvivor());
        }
    }

    /// <summary>
    /// Ground (tagged Floor) from x -20 to 20 with its top at y 0, and the bounding lines (layer 12)
    /// at its ends and 30 above it, where a bullet that hits nothing ends; route 1 of points 0..3 at
    /// x 10, 6, 2, -2, neighbours linked both ways 4 apart; the camera start point (ID 1) at the
    /// origin; a background that follows the camera; the spawn area; the prop pointers.
    /// </summary>
    private static GameObject BuildLevel()
    {
        GameObject root = new GameObject("Level1A");
        LevelVIew view = root.AddComponent<LevelVIew>();
        view.RoutePointManager = root.AddComponent<RoutePointManager>();
        root.AddComponent<RouteManager>();
        root.AddComponent<SurvivorMananger>();

        GameObject ground = Child(root, "Ground", 0, -0.5f);
        ground.layer = (int)Layers.WORDLD;
        ground.tag = WorldTag.Tag_Floor;
        Box(ground, 40, 1);
        Line(root, "LineLeft", -20.5f, 14.5f, 1, 31);
        Line(root, "LineRight", 20.5f, 14.5f, 1, 31);
        Line(root, "LineTop", 0, 30.5f, 42, 1);

        GameObject route = Child(root, "Route1");
        RouteGroup group = route.AddComponent<RouteGroup>();
        group.waypoints = new System.Collections.Generic.List<Transform>();
        float[] xs = { 10, 6, 2, -2 };
        RoutePoint prev = null;
        for (int i = 0; i < xs.Length; i++)
        {
            RoutePoint point = Child(route, "Point" + i, xs[i], 0).AddComponent<RoutePoint>();
            point.number = i;
            group.waypoints.Add(point.transform);
            if (prev != null)
            {
                prev.ways.Add(point);
                prev.waysDist.Add(4);
                point.ways.Add(prev);
                point.waysDist.Add(4);
            }
            prev = point;
        }

        Child(root, "CameraStartPoint").AddComponent<CameraStartPoint>().RoutePointID = 1;

        view.FollowPart.Add(Sprite(root, "Background").AddComponent<Follow>());

        view.SpawnArea = Child(root, "SpawnArea").AddComponent<SpwanPoint>();

        PropBuilder.AddPropPointers(root.transform);
        return root;
    }

    private static void Line(GameObject root, string name, float x, float y, float width, float height)
    {
        GameObject line = Child(root, name, x, y);
        line.layer = (int)Layers.LINES;
        Box(line, width, height);
    }

    /// <summary>
    /// The survivor: feet at its origin, about 2 units tall, the muzzle at 1.2 (inside a zombie's
    /// foot-to-head span), with the animations NormalSurvivor plays.
    /// </summary>
    private static GameObject BuildSurvivor()
    {
        GameObject root = new GameObject("VinnieMcClane");
        SkeletonDataAsset skeletonData = new SkeletonDataAsset();
        skeletonData.AddAnimation("Run", 1f);
        skeletonData.AddAnimation("Down", 1f);
        skeletonData.AddAnimation("Idle", 1f);
        skeletonData.AddAnimation("Warning", 1f);
        skeletonData.AddAnimation("BeHit", 0.5f);
        skeletonData.AddAnimation("Death", 1f);
        root.AddComponent<SkeletonAnimation>().skeletonDataAsset = skeletonData;
        NormalSurvivor survivor = root.AddComponent<NormalSurvivor>();
        survivor._shootPoint = Child(root, "ShootPoint", 0, 1.2f).transform;
        return root;
    }
}
