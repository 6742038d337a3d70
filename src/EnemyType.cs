/// <summary>Enemy kinds; the value is ItemData.type and the name the prefab name under Resources/Enemy.</summary>
public enum EnemyType
{
    RunnerZombie = 1,
    BigZombie = 2,
    CrewZombie = 3,
    ParachuteZombie = 10,
    BalloonZombie = 11,
}
