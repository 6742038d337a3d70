using UnityEngine;

/// <summary>
/// The menu's loading screen. Whoever starts a level sets Level and switches to this screen;
/// UIManager then calls Init, which chooses the level and loads the loading scene.
/// </summary>
public class ResourceLoading : MenuBase
{
    /// <summary>The level to start: 1-based, negative for a special level (as SetCurrChooseLevel).</summary>
    public int Level = 1;

    public override void Init()
    {
        GameDataManager.Instance.SetCurrChooseLevel(Level);
        GameManager.Instance.ChangeScene(SceneIndex.LoadingScene);
        base.Init();
    }
}
