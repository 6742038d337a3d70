/*
 * Moves a rifle bullet one step per frame, casting a ray along that step to find what it strikes,
 * and lets it pass through enemies until a penetration budget runs out. Update calls CheckTrigger
 * up to three times per step. CheckTrigger sorts each hit by layer; for enemies, EnemyCheckHit
 * reads the body part from the struck collider's name, and SendDamage applies and scores the hit
 * and adds that part's cost to currPenetrate. Init must run first, since it creates the list of
 * struck enemies and resets the budget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OBTETIA.Util;

public class K98Bullet : BulletBase
{
    /// <summary>
    /// Resets penetration for a fresh shot: no enemies struck, nothing spent, and a budget of 14
    /// cost units (a head costs 1, other enemy parts 2, props 3, walls enough to stop the bullet at
    /// once).
    /// </summary>
    public override void Init(float speed, float damage, BulletType type, float headshotRate, float range = -1)
    {
        base.Init(speed, damage, type, headshotRate, range);
        penetrateEnemys = new List<EnemyBase>();
        currPenetrate = 0;
        penetrateCount = 14;
        penetrateType = PenetrateType.HEADONLY;
    }

    /// <summary>
    /// Overrides the budget Init sets, so call it after Init; with a count of 0 or less, the first
    /// hit that reaches the budget check stops the bullet.
    /// </summary>
    public void SetPenetrateCount(int count)
    {
        this.penetrateCount = count; 
    }

    void Update()
    {
        CheckRange();
        // The step is speed × deltaTime along the local right axis, e.g. speed 50 at 0.02 s gives
        // a 1-unit step; CheckTrigger may pull this target back to an impact point.
        Vector3 target = transform.position + transform.right * speed * Time.deltaTime;

        // Three casts per frame. Every enemy hit adds the enemy to penetrateEnemys, so a later
        // cast that meets it again skips it instead of counting it again; the cast does not look
        // past it, so one step registers at most one enemy hit.
        CheckTrigger(ref target);
        CheckTrigger(ref target);
        CheckTrigger(ref target);
        // Move still runs on the frame the bullet was destroyed, because Destroy only takes effect
        // after the current frame; target then holds the impact point.
        Move(target);
    }

    /// <summary>
    /// Returns true only after a hit the bullet passes through, and false on a miss, a repeat enemy
    /// or a stop; Update does not use the result.
    /// </summary>
    protected override bool CheckTrigger(ref Vector3 pos)
    {
        RaycastHit2D hitInfo = GetPointOfContact(pos);
        Collider2D col = hitInfo.collider;

        // Enemy parts carry a ZombieController whose owner holds the EnemyBase, so a part of an
        // enemy this bullet already struck is passed over.
        if (col != null && col.gameObject.GetComponent<ZombieController>() != null)
        {
            EnemyBase enemy = col.gameObject.GetComponent<ZombieController>().owner.GetComponent<EnemyBase>();
            if (penetrateEnemys.Contains(enemy))
            {
                return false;
            }
        }

        HitType hiteType = HitType.UNDEFINE;

        // A ray that hits nothing gives a default result with point (0, 0), so this also keeps the
        // null col from being used below.
        if (hitInfo.point == Vector2.zero)
        {
            return false;
        }

        if (hasEffect)
        {
            return false;
        }

        int partCount = -1;
        // Enemy bullets and the ERROR layer are charged and scored like props; props and enemy
        // bullets also run WorldCheckHit at the impact.
        if (col.gameObject.layer == (int)Layers.ENEMY)
        {
            hiteType = HitType.ENEMY;
            partCount = EnemyCheckHit(col, hitInfo);
        }
        else if (col.gameObject.layer == (int)Layers.WORDLD || col.gameObject.layer == (int)Layers.LINES)
        {
            hiteType = HitType.WORlD;
            WorldCheckHit(col, hitInfo);
        }
        else if (col.gameObject.layer == (int)Layers.PROP)
        {
            hiteType = HitType.PROP;
            PropCheckHit(col);
            WorldCheckHit(col, hitInfo);
        }
        else if (col.gameObject.layer == (int)Layers.ENEMYBULLET || col.gameObject.layer == (int)Layers.ERROR)
        {
            hiteType = HitType.PROP;
            EnemyBulletCheckHit(col);
            WorldCheckHit(col, hitInfo);
        }

        if (hiteType == HitType.ENEMY)
        {
        }
        else if (hiteType == HitType.PROP)
        {
            ScoreManager.Instance.GetShoot(EnemyPart.UNDEFINED, 0);
            // From a fresh budget of 14, props take it 3, 6, 9, 12, 15, so the fifth prop stops
            // the bullet.
            currPenetrate += 3;
        }
        else
        {
            ScoreManager.Instance.GetShoot(EnemyPart.NONE, -1);
            // World and line hits add 10000, so with any budget up to that the first wall stops
            // the bullet.
            currPenetrate += 10000;
            
        }

        // pos is moved back to the impact point so that Update's Move ends there rather than past
        // the wall, and hasEffect makes the remaining casts this frame return early.
        if (currPenetrate >= penetrateCount)
        {
            hasEffect = true;
            Destroy(this.gameObject);
            pos = hitInfo.point;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Casts from the current position toward pos for exactly the step length, only against the six
    /// layers in the mask, and returns the first collider met.
    /// </summary>
    protected override RaycastHit2D GetPointOfContact(Vector3 pos)
    {
        RaycastHit2D hitInfo = Physics2D.Raycast(transform.position, pos - transform.position, Vector3.Distance(transform.position, pos), (1 << (int)Layers.ENEMY) | (1 << (int)Layers.WORDLD) | (1 << (int)Layers.PROP) | (1 << (int)Layers.ENEMYBULLET) | (1 << (int)Layers.LINES) | (1 << (int)Layers.ERROR));
        return hitInfo;
    }

    /// <summary>
    /// Takes the first name rule that matches. Right-side names give the LEFT constants and
    /// left-side names the RIGHT ones, and SendDamage swaps them back: a collider named "RightArm"
    /// gives LEFT_ARM here and GetHit receives RIGHT_ARM. In the same way, front parts end as RIGHT
    /// and back parts as LEFT.
    /// </summary>
    protected override int EnemyCheckHit(Collider2D collier, RaycastHit2D hit)
    {
        int currPartcount = -1;
        GameObject currTarget = collier.gameObject;
        string currName = currTarget.name;
        if ((currName.Contains("Right") || currName.Contains("right")) && (currName.Contains("Arm") || currName.Contains("Shoulder") || currName.Contains("arm") || currName.Contains("shoulder")))
        {
            currPartcount = (int)EnemyPart.LEFT_ARM;
        }
        else if (currName.Contains("Head") || currName.Contains("head"))
        {
            currPartcount = (int)EnemyPart.HEAD;
            
        }
        else if ((currName.Contains("Right") || currName.Contains("right")) && (currName.Contains("Leg") || currName.Contains("Foot") || currName.Contains("leg") || currName.Contains("foot")))
        {
            currPartcount = (int)EnemyPart.LEFT_FOOT;
        }
        else if (currName.Contains("Body") || currName.Contains("Pelvis") || currName.Contains("body") || currName.Contains("pelvis"))
        {
            currPartcount = (int)EnemyPart.BODY;
        }
        else if ((currName.Contains("Left") || currName.Contains("left")) && (currName.Contains("Leg") || currName.Contains("Foot") || currName.Contains("leg") || currName.Contains("foot")))
        {
            currPartcount = (int)EnemyPart.RIGHT_FOOT;
        }
        else if ((currName.Contains("Left") || currName.Contains("left")) && (currName.Contains("Arm") || currName.Contains("Shoulder") || currName.Contains("arm") || currName.Contains("shoulder")))
        {
            currPartcount = (int)EnemyPart.RIGHT_ARM;
        }
        else if (currName.Contains("Balloon") || currName.Contains("balloon"))
        {
            currPartcount = (int)EnemyPart.BALLOON;
        }
        else if (currName.Contains("Rope") || currName.Contains("rope"))
        {
            currPartcount = (int)EnemyPart.ROPE;
        }
        else if ((currName.Contains("Front") || currName.Contains("front")) && (currName.Contains("Arm") || currName.Contains("Hand") || currName.Contains("arm") || currName.Contains("hand") || currName.Contains("EI") || currName.Contains("ei")))
        {
            currPartcount = (int)EnemyPart.LEFT_ARM;
        }
        else if (currName.Contains("Head") || currName.Contains("head"))
        {
            currPartcount = (int)EnemyPart.HEAD;
        }
        else if ((currName.Contains("Front") || currName.Contains("front")) && (currName.Contains("Leg") || currName.Contains("Foot") || currName.Contains("leg") || currName.Contains("foot") || currName.Contains("Shin") || currName.Contains("shin")))
        {
            currPartcount = (int)EnemyPart.LEFT_FOOT;
        }
        else if (currName.Contains("Crotch") || currName.Contains("Chest") || currName.Contains("crotch") || currName.Contains("chest") || currName.Contains("Belly") || currName.Contains("belly") || currName.Contains("Chin") || currName.Contains("chin") || currName.Contains("Torso") || currName.Contains("torso"))
        {
            currPartcount = (int)EnemyPart.BODY;
        }
        else if ((currName.Contains("Back") || currName.Contains("back")) && (currName.Contains("Leg") || currName.Contains("Foot") || currName.Contains("leg") || currName.Contains("foot") || currName.Contains("Shin") || currName.Contains("shin") || currName.Contains("Toe") || currName.Contains("toe")))
        {
            currPartcount = (int)EnemyPart.RIGHT_FOOT;
        }
        else if ((currName.Contains("Back") || currName.Contains("back")) && (currName.Contains("Arm") || currName.Contains("Hand") || currName.Contains("arm") || currName.Contains("hand") || currName.Contains("EI") || currName.Contains("ei")))
        {
            currPartcount = (int)EnemyPart.RIGHT_ARM;
        }
        else
        {
            // Unmatched names return -1; damage is still sent, and SendDamage charges it as an
            // undefined part.
            OBTETIA_Debug.Log(currName + " undefine");
        }
        // A part with a ZombieController sends its damage to its owner's object; any other enemy
        // collider must carry EnemyBase itself.
        if (collier.gameObject.GetComponent<ZombieController>() != null)
        {
            GameObject target = collier.gameObject.GetComponent<ZombieController>().owner.gameObject;
            SendDamage(target, currPartcount, hit);
        }
        else
        {
            SendDamage(collier.gameObject, currPartcount, hit);
        }
        return currPartcount;
    }

    /// <summary>
    /// Picks the damage type, scales knockback power by the distance flown since startPos, calls
    /// GetHit for the part, reports its return value to ScoreManager, charges the budget and
    /// records the enemy.
    /// </summary>
    protected override void SendDamage(GameObject currName, int partCount, RaycastHit2D hit)
    {
        EnemyBase enemyBase = currName.GetComponent<EnemyBase>();
        int force = -1;
        Vector2 hitpoint = hit.point;
        Vector2 normal = hit.normal;
        if (enemyBase == null)
        {
            OBTETIA_Debug.LogError(currName + " get enemybase fault!");
        }

        DamageType damageType;
        switch (type)
        {
            case BulletType.MG42:
                damageType = DamageType.buttle; break;
            case BulletType.Spas:
                damageType = DamageType.physicsBullet; break;
            default:
                damageType = DamageType.buttle; break;
        }

        float hitPower;
        Vector2 dir = startPos.Vector2ToVector3() - transform.position;
        float dist = dir.magnitude;
        if (damageType == DamageType.physicsBullet)
        {
            // A physics bullet that has flown beyond MaxAttenuationDist falls back to ordinary
            // bullet damage.
            if (dist > MaxAttenuationDist)
                damageType = DamageType.buttle;
        }
        dist = Mathf.Clamp(dist, StartAttenuationDist, MaxAttenuationDist);
        // hitPowerP falls linearly from 1 at StartAttenuationDist to 0.7 at MaxAttenuationDist,
        // and the clamp keeps it in that range; with Start 10 and Max 30, a distance of 20 gives
        // 0.85. The two distances must differ, or this divides by zero.
        float hitPowerP = 0.3f / (StartAttenuationDist - MaxAttenuationDist) * dist + (1 - 0.3f * StartAttenuationDist / (StartAttenuationDist - MaxAttenuationDist));
        hitPower = hitPowerP * MaxPower;

        // Balloon and rope hits cost nothing from the budget.
        if (partCount == (int)EnemyPart.BALLOON)
        {
            force = enemyBase.GetHit(EnemyPart.BALLOON, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.BALLOON, force);
        }
        else if (partCount == (int)EnemyPart.ROPE)
        {
            force = enemyBase.GetHit(EnemyPart.ROPE, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.ROPE, force);
        }
        else if (partCount == (int)EnemyPart.LEFT_ARM)
        {
            force = enemyBase.GetHit(EnemyPart.RIGHT_ARM, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.RIGHT_ARM, force);
            currPenetrate += 2;
        }
        else if (partCount == (int)EnemyPart.HEAD)
        {
            // Head damage scales by headshotRate and costs 1, while other parts scale by
            // BodyDamageHighlyLevel and cost 2; with the default budget of 14, a bullet passes 13
            // heads and stops on the 14th, or stops on the 7th body.
            force = enemyBase.GetHit(EnemyPart.HEAD, damage * headshotRate, hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.HEAD, force);
            currPenetrate += 1;
        }
        else if (partCount == (int)EnemyPart.LEFT_FOOT)
        {
            force = enemyBase.GetHit(EnemyPart.RIGHT_FOOT, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.RIGHT_FOOT, force);
            currPenetrate += 2;
        }
        else if (partCount == (int)EnemyPart.BODY)
        {
            force = enemyBase.GetHit(EnemyPart.BODY, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.BODY, force);
            currPenetrate += 2;
        }
        else if (partCount == (int)EnemyPart.RIGHT_FOOT)
        {
            force = enemyBase.GetHit(EnemyPart.LEFT_FOOT, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.LEFT_FOOT, force);
            currPenetrate += 2;
        }
        else if (partCount == (int)EnemyPart.RIGHT_ARM)
        {
            force = enemyBase.GetHit(EnemyPart.LEFT_ARM, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitpoint, normal, hitPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.LEFT_ARM, force);
            currPenetrate += 2;
        }
        else
        {
            OBTETIA_Debug.Log(enemyBase.name + " undefine");
            ScoreManager.Instance.GetShoot(EnemyPart.UNDEFINED, -1);
            currPenetrate += 2;
        }
        // Any hit marks the enemy, so later casts pass through it instead of hitting it again.
        penetrateEnemys.Add(enemyBase);
    }
}
