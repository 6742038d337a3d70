using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void GameSceneStartPlacesTheLevelOnceAndPutsTheCameraOnItsStartPoint()
    {
        TestWorld.Boot();
        TestWorld.LoadGameScene();
        Transform rig = GameObject.Find("CameraRig").transform;
        rig.position = new Vector3(5, 3, 0);

        EngineHost.Step();

        Transform manager = GameSceneManager.Instance.transform;
        LevelVIew level = Assert.Single(manager.GetComponentsInChildren<LevelVIew>());
        Assert.Same(manager, level.transform.parent);
        Assert.Equal(Vector3.zero, level.transform.position);
        Assert.NotEmpty(level.FollowPart);
        Assert.All(level.FollowPart, f => Assert.Same(Camera.main.transform, f.target));
        // CameraStartPoint 1 stands at the origin.
        Assert.Equal(Vector3.zero, rig.position);

        // A follower keeps its starting offset from the camera (the background at the level's
        // origin, the camera 10 in front of it) as the camera moves.
        Transform background = level.FollowPart[0].transform;
        Vector3 offset = background.position - Camera.main.transform.position;
        Assert.Equal(new Vector3(0, 0, 10), offset);
        rig.position = new Vector3(4, 1, 0);
        EngineHost.Step();
        Assert.Equal(offset, background.position - Camera.main.transform.position);

        GameSceneManager.Instance.Init();
        Assert.Single(manager.GetComponentsInChildren<LevelVIew>());
        Assert.Equal(new Vector3(4, 1, 0), rig.position);

        // A prop pointer switched off takes its enemy attack point (ID 7) out of the route points.
        EnemyAttackPoint attack = level.GetComponentInChildren<EnemyAttackPoint>();
        Assert.Same(attack.transform, RoutePointManager.Instance.GetPoint(RoutePointType.EnemyAttackPoint, 7));
        attack.GetComponent<PropPointer>().Init(false);
        Assert.Null(RoutePointManager.Instance.GetPoint(RoutePointType.EnemyAttackPoint, 7));
    }
}
