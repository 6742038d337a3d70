using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// EnemyController's ground, terrain and obstacle probes against box colliders placed here, and its jump.
/// </summary>
public class EnemyControllerTests
{
    // The layer of the ground and walls the probes look for.
    private const int World = 8;

    // An enemy standing at pos: a 0.5 x 0.5 box whose bottom is at its feet, on the enemy layer (10).
    private static EnemyController Enemy(Vector2 pos)
    {
        GameObject go = new GameObject("Zombie");
        go.layer = 10;
        go.transform.position = pos;
        go.AddComponent<Rigidbody2D>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.5f, 0.5f);
        box.offset = new Vector2(0, 0.25f);
        EnemyController enemy = go.AddComponent<EnemyController>();
        enemy.IgnoreCollider = new List<Collider2D>();
        return enemy;
    }

    [Fact]
    public void OnGroundReportsNewGroundOnce()
    {
        TestWorld.Fresh();
        TestWorld.Box("Ground", new Vector2(0, -0.5f), new Vector2(10, 1), World);
        TestWorld.Box("Platform", new Vector2(20, -0.5f), new Vector2(4, 1), World);
        EnemyController enemy = Enemy(new Vector2(0, 0));

        Assert.True(enemy.OnGround());
        Assert.False(enemy.OnGround());

        enemy.SetPostion(new Vector3(20, 0, 0));
        Assert.True(enemy.OnGround());

        enemy.SetPostion(new Vector3(12, 3, 0));
        Assert.False(enemy.OnGround());
    }

    [Fact]
    public void CheckCTerrainGivesTheGroundNormal()
    {
        TestWorld.Fresh();
        TestWorld.Box("Ground", new Vector2(0, -0.5f), new Vector2(10, 1), World);
        TestWorld.Box("Slope", new Vector2(20, -0.5f), new Vector2(10, 1), World).transform.localEulerAngles = new Vector3(0, 0, 30f);
        EnemyController enemy = Enemy(new Vector2(0, 0));

        Assert.Equal(Vector2.up, enemy.CheckCTerrain());

        enemy.SetPostion(new Vector3(20, 0, 0));
        Vector2 normal = enemy.CheckCTerrain();
        Assert.Equal(-0.5f, normal.x, 3);
        Assert.Equal(0.866f, normal.y, 3);

        enemy.SetPostion(new Vector3(40, 5, 0));
        Assert.Equal(Vector2.up, enemy.CheckCTerrain());
    }

    [Fact]
    public void CheckObstructFindsAWallAheadButNotAWalkableSlope()
    {
        TestWorld.Fresh();
        TestWorld.Box("Ground", new Vector2(0, -0.5f), new Vector2(60, 1), World);
        // A wall 0.5 to the left of a left-facing enemy at x = 0, tall enough for every probe.
        TestWorld.Box("Wall", new Vector2(-0.75f, 5), new Vector2(0.5f, 10), World);
        EnemyController enemy = Enemy(new Vector2(0, 0));

        CheckObsValue wall = enemy.CheckObstruct(Vector2.up);
        Assert.True(wall.ObsCheck);
        Assert.False(wall.NormalCheck);

        // A ramp rising to the left (30 degrees) whose surface crosses the head-height probe ahead.
        TestWorld.Box("Ramp", new Vector2(17, 1.6f), new Vector2(6, 1), World).transform.localEulerAngles = new Vector3(0, 0, -30f);
        enemy.SetPostion(new Vector3(20, 0, 0));
        CheckObsValue ramp = enemy.CheckObstruct(Vector2.up);
        Assert.False(ramp.ObsCheck);
        Assert.True(ramp.NormalCheck);
        Assert.Equal(30f, Vector2.Angle(Vector2.up, ramp.Normal), 1);

        // Facing right, the wall on its left is behind it, and one on its right is ahead.
        enemy.Turn();
        enemy.SetPostion(new Vector3(0, 0, 0));
        Assert.False(enemy.CheckObstruct(Vector2.up).ObsCheck);
        TestWorld.Box("WallRight", new Vector2(0.75f, 5), new Vector2(0.5f, 10), World);
        Assert.True(enemy.CheckObstruct(Vector2.up).ObsCheck);
    }

    [Fact]
    public void JumpSetsTheVelocityAndRemembersTheGroundItLeaves()
    {
        TestWorld.Fresh();
        TestWorld.Box("Ground", new Vector2(0, -0.5f), new Vector2(10, 1), World);
        EnemyController enemy = Enemy(new Vector2(0, 0));
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();

        enemy.Jump(1.5f);
        Assert.Equal(new Vector2(3, 13.5f), body.velocity);

        enemy.Turn();
        enemy.Jump(new Vector2(0, 1));
        Assert.Equal(new Vector2(0, 9), body.velocity);

        // Landing back on the ground it jumped from is not new ground.
        Assert.False(enemy.OnGround());
    }
}
