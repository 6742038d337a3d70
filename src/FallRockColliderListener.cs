using UnityEngine;

/// <summary>
/// Hands the collisions of a falling rock's shock collider to the rock.
/// </summary>
public class FallRockColliderListener : MonoBehaviour
{
    private FallRock owner;

    public void SetOwner(FallRock owner)
    {
        this.owner = owner;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        owner.CollisionEnter(collision);
    }
}
