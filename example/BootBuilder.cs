using UnityEngine;

/// <summary>
/// The boot object the Unity boot scene holds: "GameManageObj" with the managers that live across
/// scenes.
/// </summary>
public static class BootBuilder
{
    public static GameObject Build()
    {
        GameObject go = new GameObject("GameManageObj");
        go.AddComponent<GameManager>();
        GlobalManager global = go.AddComponent<GlobalManager>();
        global.showLog = true;
        global.ChooseInputType = InputType.Mouse;
        go.AddComponent<GameDataManager>();
        go.AddComponent<GameResourcesManager>();
        go.AddComponent<NoviceGuidanceManager>();
        go.AddComponent<UserLevelManager>();
        go.AddComponent<ClickManager>();
        go.AddComponent<MyAudioManager>();
        return go;
    }
}
