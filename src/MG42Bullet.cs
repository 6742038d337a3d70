/*
 * Bullet with no behaviour of its own: Init and Update both defer to BulletBase.
 */
using UnityEngine;

public class MG42Bullet : BulletBase
{
    public override void Init(float speed, float damage, BulletType type, float headshotRate, float range = -1)
    {
        base.Init(speed, damage, type, headshotRate, range);
    }
    void Update()
    {
        base.Update();
    }
}
