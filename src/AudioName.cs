using UnityEngine;

/// <summary>
/// The keys of Resources/Framework/audiolist. A group is an array of keys; GetAudioByIndex picks
/// one.
/// </summary>
public static class AudioName
{
    public const string BigBoom = "BigBoom";
    public const string ParachuteOpen = "ParachuteOpen";
    public const string ParachuteClose = "ParachuteClose";
    public const string carSkidBrakeName = "CarSkidBrake";
    public const string carDoorOpenCloseName = "CarDoorOpenClose";
    public const string BulletCasingName = "BulletCasing";
    public const string WoodDebris = "WoodDebris";
    public const string TitanAtt = "TitanAtt";
    public const string RockFall = "RockFall";
    public const string ElevatorMoveLoop = "ElevatorMoveLoop";
    public const string ElevatorTurn = "ElevatorTurn";

    /// <summary>BGM of the loading scene.</summary>
    public const string Loading = "Loading_BGM";
    /// <summary>A level's BGM key is GameSceneBaseName + SceneID + GameSceneEndName.</summary>
    public const string GameSceneBaseName = "GameScene";
    public const string GameSceneEndName = "_BGM";
    /// <summary>An ambience key is BGAStartName + LevelData.Ambient; "A_" alone means none.</summary>
    public const string BGAStartName = "A_";

    public static readonly string[] WoodBread = { "WoodBread1", "WoodBread2" };
    public static readonly string[] ZombieCry = { "ZombieCry1", "ZombieCry2", "ZombieCry3" };

    /// <summary>The key at index in the group, or a random one for -1.</summary>
    public static string GetAudioByIndex(string[] group, int index = -1)
    {
        if (index == -1)
        {
            index = Random.Range(0, group.Length);
        }
        return group[index];
    }
}
