/*
 * Bullet that can pass through several enemy heads before it stops. CheckTrigger raycasts toward
 * the position the bullet is moving to. The layer of the collider it finds picks enemy, world or
 * prop handling. For enemies, EnemyCheckHit turns the collider's name into a body-part index, and
 * SendDamage applies and scores the hit. The shared counter currPenetrate grows by 1 for each head
 * hit and by 10000 for anything else, so with penetrateCount 5 the bullet survives four heads and
 * stops on the fifth head or on the first non-head hit.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTETIA.Util;
public class MauserBullet : BulletBase
{
    /// <summary>
    /// Resets the penetration state for each shot: the list of enemies already pierced, the
    /// counter, the limit and head-only penetration.
    /// </summary>
    public override void Init(float speed, float damage, BulletType type, float headshotRate, float range = -1)
    {
        base.Init(speed, damage, type, headshotRate, range);
        penetrateEnemys = new List<EnemyBase>();
        currPenetrate = 0;

        // Head hits add 1 and every other hit adds 10000, so a limit of 5 lets heads 1 to 4 leave
        // currPenetrate at 1 to 4, below 5, and the fifth head ends the bullet.
        penetrateCount = 5;
        penetrateType = PenetrateType.HEADONLY;
    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Raycasts from the current position to pos and handles the first thing hit. It returns false
    /// on every path; when the bullet ends, pos is rewritten to the contact point so the caller
    /// sees where it stopped.
    /// </summary>
    protected override bool CheckTrigger(ref Vector3 pos)
    {
        RaycastHit2D hit = GetPointOfContact(pos);

        Collider2D coll = hit.collider;
        // A zombie part whose owner was already pierced through the head is skipped, so the same
        // enemy is not damaged again through its other colliders as the bullet moves on.
        if (coll != null && coll.gameObject.GetComponent<ZombieController>() != null)
        {
            EnemyBase eb = coll.gameObject.GetComponent<ZombieController>().owner.GetComponent<EnemyBase>();
            if (penetrateEnemys.Contains(eb))
            {
                return false;
            }
        }
        HitType hitType = HitType.UNDEFINE;
        // A raycast that hits nothing leaves a zero point, which is taken here as no contact.
        if (hit.point == Vector2.zero)
        {
            return false;
        }
        // Once the bullet has ended it ignores later checks, since Destroy only takes effect at
        // the end of the frame.
        if (hasEffect)
        {
            return false;
        }
        int partIndex = -1;
        // Layer numbers choose the handling: 10 goes to part detection and damage, 8 and 12 are
        // world, 14 is a prop, and 22 or 29 are enemy bullets; props and enemy bullets also get
        // the world hit handling.
        if (coll.gameObject.layer == 10)
        {
            hitType = HitType.ENEMY;
            partIndex = EnemyCheckHit(coll, hit);
        }
        else if (coll.gameObject.layer == 8 || coll.gameObject.layer == 12)
        {
            hitType = HitType.WORlD;
            WorldCheckHit(coll, hit);
        }
        else if (coll.gameObject.layer == 14)
        {
            hitType = HitType.PROP;
            PropCheckHit(coll);
            WorldCheckHit(coll, hit);
        }
        else if (coll.gameObject.layer == 22 || coll.gameObject.layer == 29)
        {
            hitType = HitType.PROP;
            EnemyBulletCheckHit(coll);
            WorldCheckHit(coll, hit);
        }

        // Enemy hits were already scored and counted inside SendDamage, so nothing is left to do
        // for them here. Prop hits score UNDEFINED with 0 and any other layer scores NONE with -1;
        // both add 10000, so the bullet stops.
        if (hitType == HitType.ENEMY)
        {

        }
        else if(hitType == HitType.PROP)
        {
            ScoreManager.Instance.GetShoot(EnemyPart.UNDEFINED, 0);
            currPenetrate += 10000;
        }
        else
        {
            ScoreManager.Instance.GetShoot(EnemyPart.NONE, -1);
            currPenetrate += 10000;
        }
        // Example: after two head hits currPenetrate is 2 and the bullet flies on; a following
        // body hit makes it 10002, which reaches 5, so the bullet is destroyed at the contact
        // point.
        if (currPenetrate >= penetrateCount)
        {
            hasEffect = true;
            Destroy(this.gameObject);
            pos = hit.point;
        }
        else
        {

        }

        return false;
    }
    /// <summary>
    /// Casts only along the segment from the current position to pos and only against the layers in
    /// the bit mask, so a contact beyond this step is not reported.
    /// </summary>
    protected override RaycastHit2D GetPointOfContact(Vector3 pos)
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, pos - transform.position, Vector3.Distance(transform.position, pos), 541086976);
        return hit;
    }
    /// <summary>
    /// 感覺碰撞的是什麼，然後做相應的處理
    /// </summary>
    protected override int EnemyCheckHit(Collider2D collier, RaycastHit2D hit)
    {
        // Tests run in order and the first match wins. A name holding "Right" and "Head" but no
        // arm word counts as head, while one holding "Right" and "Arm" counts as right arm even if
        // it also contains "Head". Each word matches only in capitalized or all-lowercase form.
        // Indices: 1 left/back arm, 2 left/back leg, 3 body, 4 right/front leg, 5 head, 6
        // right/front arm, 7 rope, 8 balloon, and -1 when nothing matches.
        int partIndex = -1;
        GameObject currName = collier.gameObject;
        var hitPartName = currName.name;
        if ((hitPartName.Contains("Right") || hitPartName.Contains("right"))
            && (hitPartName.Contains("Arm") || hitPartName.Contains("Shoulder") || hitPartName.Contains("arm") || hitPartName.Contains("shoulder")))
        {
            partIndex = 6;
        }
        else if (hitPartName.Contains("Head") || hitPartName.Contains("head"))
        {
            partIndex = 5;
        }
        else if ((hitPartName.Contains("Right") || hitPartName.Contains("right"))
            && (hitPartName.Contains("Leg") || hitPartName.Contains("Foot") || hitPartName.Contains("leg") || hitPartName.Contains("foot")))
        {
            partIndex = 4;
        }
        else if (hitPartName.Contains("Body") || hitPartName.Contains("Pelvis") || hitPartName.Contains("body") || hitPartName.Contains("pelvis"))
        {
            partIndex = 3;
        }
        else if ((hitPartName.Contains("Left") || hitPartName.Contains("left"))
            && (hitPartName.Contains("Leg") || hitPartName.Contains("Foot") || hitPartName.Contains("leg") || hitPartName.Contains("foot")))
        {
            partIndex = 2;
        }
        else if ((hitPartName.Contains("Left") || hitPartName.Contains("left"))
            && (hitPartName.Contains("Arm") || hitPartName.Contains("Shoulder") || hitPartName.Contains("arm") || hitPartName.Contains("shoulder")))
        {
            partIndex = 1;
        }
        else if (hitPartName.Contains("Balloon") || hitPartName.Contains("balloon"))
        {
            partIndex = 8;
        }
        else if (hitPartName.Contains("Rope") || hitPartName.Contains("rope"))
        {
            partIndex = 7;
        }
        else if ((hitPartName.Contains("Front") || hitPartName.Contains("front"))
            && (hitPartName.Contains("Arm") || hitPartName.Contains("Hand") || hitPartName.Contains("arm") || hitPartName.Contains("hand")||hitPartName.Contains("EI")||hitPartName.Contains("ei")))
        {
            partIndex = 6;
        }
        else if ((hitPartName.Contains("Front") || hitPartName.Contains("front"))
            && (hitPartName.Contains("Leg") || hitPartName.Contains("Foot") || hitPartName.Contains("leg") || hitPartName.Contains("foot")||hitPartName.Contains("Shin")||hitPartName.Contains("shin")))
        {
            partIndex = 4;
        }
        else if (hitPartName.Contains("Crotch") || hitPartName.Contains("Chest") || hitPartName.Contains("crotch") || hitPartName.Contains("chest")|| hitPartName.Contains("Belly")|| hitPartName.Contains("belly")|| hitPartName.Contains("Chin")|| hitPartName.Contains("chin") || hitPartName.Contains("Torso") || hitPartName.Contains("torso"))
        {
            partIndex = 3;
        }
        else if ((hitPartName.Contains("Back") || hitPartName.Contains("back"))
            && (hitPartName.Contains("Leg") || hitPartName.Contains("Foot") || hitPartName.Contains("leg") || hitPartName.Contains("foot") || hitPartName.Contains("Shin") || hitPartName.Contains("shin") || hitPartName.Contains("Toe") || hitPartName.Contains("toe")))
        {
            partIndex = 2;
        }
        else if ((hitPartName.Contains("Back") || hitPartName.Contains("back"))
            && (hitPartName.Contains("Arm") || hitPartName.Contains("Hand") || hitPartName.Contains("arm") || hitPartName.Contains("hand") || hitPartName.Contains("EI") || hitPartName.Contains("ei")))
        {
            partIndex = 1;
        }
        else
        {
            OBTETIA_Debug.Log(hitPartName+" undefine");
        }
        // Zombie part colliders pass damage to their owner object, which holds the EnemyBase;
        // other colliders are expected to carry EnemyBase themselves. Damage is sent even for
        // index -1, which SendDamage scores as undefined.
        if(collier.gameObject.GetComponent<ZombieController>() != null)
        {
            GameObject owner = collier.gameObject.GetComponent<ZombieController>().owner.gameObject;
            SendDamage(owner, partIndex, hit);
        }
        else
        {
            SendDamage(collier.gameObject, partIndex, hit);
        }

        return partIndex;
    }
    /// <summary>
    /// Applies the hit to the part given by partCount and reports the power left to ScoreManager.
    /// Only a head hit (5) uses headshotRate, records the enemy as pierced and adds 1 to
    /// currPenetrate. Every other case multiplies damage by the user-level body factor and adds
    /// 10000, ending the bullet.
    /// </summary>
    protected override void SendDamage(GameObject currName, int partCount, RaycastHit2D hit)
    {
        EnemyBase enemyHit = currName.GetComponent<EnemyBase>();

        int powerLeave = -1;
        Vector3 hitPos = hit.point;
        Vector3 hitNormal = hit.normal;

        if (enemyHit == null)
        {
            OBTETIA_Debug.LogError(currName + " get enemybase fault!");
        }
        DamageType damageType;
        // Spas bullets deal physicsBullet damage; MG42 and every other type use DamageType.buttle.
        switch (type)
        {
            case BulletType.MG42:
                damageType = DamageType.buttle;
                break;
            case BulletType.Spas:
                damageType = DamageType.physicsBullet;
                break;
            default:
                damageType = DamageType.buttle;
                break;
        }
        if (partCount == 8)
        {
            powerLeave = enemyHit.GetHit(EnemyPart.BALLOON, damage*UserLevelManager.Instance.BodyDamageHighlyLevel(), hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.BALLOON, powerLeave);
            currPenetrate += 10000;
        }
        else if (partCount == 7)
        {
            powerLeave = enemyHit.GetHit(EnemyPart.ROPE, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.ROPE, powerLeave);
            currPenetrate += 10000;
        }
        else if (partCount == 6)
        {
            powerLeave = enemyHit.GetHit(EnemyPart.RIGHT_ARM, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.RIGHT_ARM, powerLeave);
            currPenetrate += 10000;
        }
        else if (partCount == 5)
        {
            // Example: damage 10 with headshotRate 3 gives 30 on the head, while a body hit gives
            // 10 times the body factor.
            powerLeave = enemyHit.GetHit(EnemyPart.HEAD, damage * headshotRate, hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.HEAD, powerLeave);
            // Recording the enemy lets CheckTrigger skip its other colliders as the bullet
            // continues.
            penetrateEnemys.Add(enemyHit);
            currPenetrate++;
        }
        else if (partCount == 4)
        {
            powerLeave = enemyHit.GetHit(EnemyPart.RIGHT_FOOT, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.RIGHT_FOOT, powerLeave);
            currPenetrate += 10000;
        }
        else if (partCount == 3)
        {
            powerLeave = enemyHit.GetHit(EnemyPart.BODY, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.BODY, powerLeave);
            currPenetrate += 10000;
        }
        else if (partCount == 2)
        {
            powerLeave = enemyHit.GetHit(EnemyPart.LEFT_FOOT, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.LEFT_FOOT, powerLeave);
            currPenetrate += 10000;
        }
        else if (partCount == 1)
        {
            OBTETIA_Debug.Log(damage*headshotRate);
            powerLeave = enemyHit.GetHit(EnemyPart.LEFT_ARM, damage * UserLevelManager.Instance.BodyDamageHighlyLevel(), hitPos, hitNormal, MaxPower, damageType);

            ScoreManager.Instance.GetShoot(EnemyPart.LEFT_ARM, powerLeave);
            currPenetrate += 10000;
        }
        else
        {
            // An unknown part index is scored as UNDEFINED with -1, and the bullet ends.
            OBTETIA_Debug.Log(enemyHit.name+" undefine");
            ScoreManager.Instance.GetShoot(EnemyPart.UNDEFINED, -1);
            currPenetrate += 10000;
        }
    }
}
