using UnityEngine;

/// <summary>
/// Counts the level's shots for the accuracy and headshot figures of the level's end. Every
/// GetShoot is one shot; every one but a miss (result -1) is a hit; a HEAD part hit is a headshot.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;

    private int shotCount;
    private int hitCount;
    private int headShotCount;

    public int ShotCount { get { return shotCount; } }
    public int HitCount { get { return hitCount; } }
    public int HeadShotCount { get { return headShotCount; } }

    /// <summary>
    /// Hits per shot in percent, the scale of UserLevelManager's level averages (0 with no shot).
    /// </summary>
    public float HitRate { get { return shotCount == 0 ? 0 : hitCount * 100f / shotCount; } }

    /// <summary>
    /// Headshots per shot in percent (0 with no shot).
    /// </summary>
    public float HeadShotRate { get { return shotCount == 0 ? 0 : headShotCount * 100f / shotCount; } }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// part and result as the bullets report them: (NONE, -1) a miss or a world hit,
    /// (UNDEFINED, 0) a prop, otherwise the enemy part hit and EnemyBase.GetHit's result (-1 for
    /// an enemy already dead or a part not recognised).
    /// </summary>
    public void GetShoot(EnemyPart part, int result)
    {
        shotCount++;
        if (result == -1)
        {
            return;
        }
        hitCount++;
        if (part == EnemyPart.HEAD)
        {
            headShotCount++;
        }
    }
}
