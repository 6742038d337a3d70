/// <summary>Build indices of the scenes.</summary>
public enum SceneIndex
{
    MenuScene = 0,
    LoadingScene = 1,
    GameScene = 2,
}
