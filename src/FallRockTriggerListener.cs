using UnityEngine;

/// <summary>
/// Hands the trigger contacts of a falling rock's ball to the rock.
/// </summary>
public class FallRockTriggerListener : MonoBehaviour
{
    private FallRock owner;

    public void SetOwner(FallRock owner)
    {
        this.owner = owner;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        owner.TriggerEnter(collision);
    }
}
