/// <summary>The kind of the last hit, which picks the death animation.</summary>
public enum EnemyHitType
{
    NORMAL,
    HEADSHOOT,
    BOOMLEFT,
    BOOMRIGHT,
    BURNING,
}
