/// <summary>The part of an enemy a hit reaches; the numbers are MauserBullet's part codes.</summary>
public enum EnemyPart
{
    UNDEFINED = -1,
    NONE = 0,
    LEFT_ARM = 1,
    LEFT_FOOT = 2,
    BODY = 3,
    RIGHT_FOOT = 4,
    HEAD = 5,
    RIGHT_ARM = 6,
    ROPE = 7,
    BALLOON = 8,
}
