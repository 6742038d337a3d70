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

        // A follower keeps its offset from the camera as the camera moves.
        Transform background = level.FollowPart[0].transform;
        Vector3 offset = background.position - Camera.main.transform.position;
        rig.position = new Vector3(4, 1, 0);
        EngineHost.Step();
        Assert.Equal(offset, background.position - Camera.main.transform.position);

        GameSceneManager.Instance.Init();
        Assert.Single(manager.GetComponentsInChildren<LevelVIew>());
        Assert.Equal(new Vector3(4, 1, 0), rig.position);
    }
}
