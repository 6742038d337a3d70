using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a crane platform's catch area. While the platform can catch, an enemy entering the
/// area is caught: it is put on the platform at a random place and rides with it. At a station
/// the platform drops its load and the enemies are let go.
/// </summary>
public class MovingCranePlatformListener : MonoBehaviour
{
    private MovingCranePlatform owner;
    private List<EnemyBase> catched = new List<EnemyBase>();

    public void SetOwner(MovingCranePlatform owner)
    {
        this.owner = owner;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!owner.CanCatched)
        {
            return;
        }
        // An enemy enters with each of its body parts; it is caught once.
        ZombieController part = collision.GetComponent<ZombieController>();
        if (part == null || catched.Contains(part.owner))
        {
            return;
        }
        if (owner.Catch(part.owner))
        {
            catched.Add(part.owner);
            part.owner.transform.position = owner.GetRandomCatchPos();
            part.owner.transform.parent = owner.Platform;
        }
    }

    private void Update()
    {
        if (owner.Arrived && catched.Count > 0)
        {
            foreach (EnemyBase enemy in catched)
            {
                if (enemy != null)
                {
                    enemy.transform.parent = null;
                }
            }
            catched.Clear();
        }
    }
}
