/*
 * Falling-rock prop. The ball hangs with zero gravity until Active releases it, and while it rolls
 * it damages each enemy it touches at most once. Awake sets the prop's stats and attaches listener
 * components, given this rock as owner, to the ball trigger and, when NeedShock is set, to the
 * shock collider. Update polls taps until the prop is active and runs the shock update every
 * frame.
 */
using UnityEngine;
using OBTETIA.Util;

public class FallRock : PropBase
{
    public GameObject Smoke;
    public GameObject Ball;
    public GameObject CatchPoint;
    public GameObject BallTrigger1;

    private bool CanTrigger = true;
    public float MaxPower = 10f;
    void Awake()
    {
        CatchPoint.SetActive(true);
        Ball.GetComponent<Rigidbody2D>().gravityScale = 0;
        _damage = 1000;
        shockTotalCount = 30;
        _currHp = 1;

        FallRockTriggerListener fallRockTriggerListener = BallTrigger1.gameObject.AddComponent<FallRockTriggerListener>();
        fallRockTriggerListener.SetOwner(this);

        if (NeedShock)
        {
            FallRockColliderListener fallRockCollider = ShockCollider.gameObject.AddComponent<FallRockColliderListener>();
            fallRockCollider.SetOwner(this);
        }

        _type = PropType.TapFallBall;
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (!hasActive)
        {
            TapCheck();
        }

        ShockUpdate();

    }

    public void CollisionEnter(Collision2D collision)
    {
        if (NeedShock)
        {
            // shockFirst limits the big shock to the first collision.
            if (!shockFirst)
            {
                shockFirst = true;
                ShockBig();
            }
        }
    }

    public void TriggerEnter(Collider2D collision)
    {
        OBTETIA_Debug.Log(collision.name);
        // Only layer 10 colliders are damaged. Once the ball is found moving slower than 0.1, the
        // rock stops damaging and shocking for good.
        if (collision.gameObject.layer != 10)
        {
            return;
        }

        if (!CanTrigger)
            return;
        OBTETIA_Debug.Log(Ball.GetComponent<Rigidbody2D>().velocity.magnitude);
        if (Ball.GetComponent<Rigidbody2D>().velocity.magnitude < 0.1f)
        {
            CanTrigger = false;
            NeedShock = false;
            return;
        }

        var bt = collision.gameObject.GetComponent<ZombieController>().owner;

        if (_hitedEnemys.Contains(bt))
            return;

        _hitedEnemys.Add(bt);
        MyAudioManager.Instance.Play(AudioName.TitanAtt, transform);

        // Damage is 1000 scaled by the level HP rate, dealt as a blast from BoomPoint with
        // MaxPower.
        collision.gameObject.GetComponent<ZombieController>().owner.GetHit(EnemyPart.BODY, this._damage * GameDataManager.Instance.GetLevelData().LevelHPRate, BoomPoint.position, Vector3.zero, MaxPower, DamageType.boom);

    }

    public override void GetHit(int index,DamageType type = DamageType.buttle)
    {

        // Shock hits release the rock only when it is collision-triggered, and blast or burn hits
        // only when it is tap-triggered; every other damage type releases it.
        if(type == DamageType.shock && triggerType != PropTriggerType.Collision)
        {
            return;
        }


        if(type == DamageType.boom || type == DamageType.Burn)
        {
            if (triggerType != PropTriggerType.TAP)
            {
                return;
            }
        }
        Active();
    }
    
    public override  void Active()
    {
        hasActive = true;
        PropManager.Instance.Del(this);
        MyAudioManager.Instance.Play(AudioName.RockFall, transform);
        
        GetComponent<Collider2D>().enabled = false;
        CatchPoint.SetActive(false);
        Ball.GetComponent<Collider2D>().enabled = true;
        Ball.GetComponent<Rigidbody2D>().gravityScale = 2f;
        Ball.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, -1), ForceMode2D.Impulse);


    }

}
