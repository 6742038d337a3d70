using UnityEngine;

/// <summary>
/// Sits on each body-part collider of an enemy (layer 10) and links the part to its enemy.
/// </summary>
public class ZombieController : MonoBehaviour
{
    public EnemyBase owner;
}
