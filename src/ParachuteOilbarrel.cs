/*
 * An oil barrel that descends under a parachute and then behaves like a standing barrel. Awake
 * sets its stats and its explosion visual. Update lowers the whole object by Speed per second
 * until CheckLand's short rays find ground, calls Land once, and runs the base TapCheck on every
 * frame until the barrel explodes. GetHit drains four hit points and calls Active at zero, which
 * damages enemies within _attRange, pushes layer 14 bodies and throws the debris.
 */
using OBTETIA.Util;
using System.Collections.Generic;
using UnityEngine;

public class ParachuteOilbarrel : PropBase
{
    public GameObject[] Fires;
    public GameObject OilbarrelSelf;
    public GameObject ConventionalExplosion;
    public GameObject Pieces;
    float HitTimer;
    public OilBarrelType type;
    public GameObject IncendiaryExplosion;

    GameObject Explosion;
    public float MaxPower;
    [Range(0, 1)]
    public float StartAttenuationDistPercent;
    [Range(0, 1)]
    public float MinPowerPercent;
    public Transform LeftPoint;
    public Transform RightPoint;
    bool hasLand;
    /// <summary>
    /// Caches the parachute's animator before the base setup so that Land can trigger it; Awake
    /// calls this method itself.
    /// </summary>
    public override void Init()
    {
        animator = Parachute.GetComponent<Animator>();
        base.Init();
    }
    public GameObject Parachute;
    Animator animator;
    public float Speed = 1.8f;
    string endName = "skipToEnd";
    private void Awake()
    {
        _type = PropType.OILBARREL;
        Init();
        MyAudioManager.Instance.Play(AudioName.ParachuteOpen, transform.position, false);
        _damage = 800f;
        // 800 scaled by the level HP rate; this is the same damage to each enemy for every barrel
        // type.
        _damage *= UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).LevelHPRate;
        _propDamage = 5;
        _power = 10;
        _hp = 4;
        _currHp = 4;
        hasActive = false;
        // Gas falls to the default and shows the conventional explosion.
        switch (type)
        {
            case OilBarrelType.Conventional:
                Explosion = ConventionalExplosion;
                break;
            case OilBarrelType.Incendiary:
                Explosion = IncendiaryExplosion;
                break;
            default:
                Explosion = ConventionalExplosion;
                break;
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, _attRange);
    }
    void Start()
    {
    }

    void Update()
    {
        if (!hasActive)
        {
            // The root transform is moved and no gravity is restored, so the barrel stops where
            // the ray first hits.
            if (!hasLand)
            {
                transform.position = transform.position - new Vector3(0, Speed * Time.deltaTime, 0);
                if (CheckLand())
                {
                    hasLand = true;
                    Land();
                }
            }
            // Runs during the fall too, so the barrel can be set off before it lands.
            TapCheck();
        }

    }
    void SetPieces()
    {
        // Activated before the lookup because GetComponentsInChildren skips inactive objects.
        Pieces.SetActive(true);
        Rigidbody2D[] rgs = GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rg in rgs)
        {
            rg.AddForce((rg.transform.position - transform.position).normalized * MaxPower * 3.5f, ForceMode2D.Impulse);
            Destroy(rg.gameObject, 30);
        }
    }
    public override void GetHit(int index, DamageType type = DamageType.buttle)
    {
        // Boom and burn hits cost 5 and bullets cost 1, so from 4 hit points one blast destroys
        // the barrel while bullets take four hits.
        if (type == DamageType.boom || type == DamageType.Burn)
        {
            _currHp -= 5;
        }
        else
        {
            _currHp -= 1;
        }

        if (_currHp <= 0 && !hasActive)
        {
            Active();
        }
    }
    private bool CheckLand()
    {
        Vector2 rayDir;
        Vector2[] rayOrigin = new Vector2[3];
        // A short ray: at Speed 1.8 and 60 frames a second the barrel falls 0.03 units a frame, so
        // it stops within about 0.2 units of the ground.
        float maxDist = 0.2f;
        rayOrigin[0] = new Vector2((LeftPoint.position.x + RightPoint.position.x) / 2, LeftPoint.position.y); ;
        rayOrigin[1] = new Vector2(LeftPoint.position.x, LeftPoint.position.y);
        rayOrigin[2] = new Vector2(RightPoint.position.x, LeftPoint.position.y);
        rayDir = Vector2.down;
        RaycastHit2D[] rayHit = new RaycastHit2D[5];
        ContactFilter2D filter = new ContactFilter2D();
        filter.layerMask = 1 << 12 | 1 << 9 | 1 << 8;
        filter.useLayerMask = true;
        filter.useTriggers = false;
        for (int i = 0; i < 3; i++)
        {
            int length = Physics2D.Raycast(rayOrigin[i], rayDir, filter, rayHit, maxDist);
            Debug.DrawLine(rayOrigin[i], (rayOrigin[i] + rayDir), Color.yellow);
            if (length >= 1)
            {
                return true;
            }
        }
        return false;
    }
    public override void Active()
    {
        OilbarrelSelf.SetActive(false);
        Explosion.SetActive(true);
        Destroy(Explosion, 5);
        // Set before enemies are hit, so any hit that comes back here is ignored by GetHit.
        hasActive = true;
        PropManager.Instance.Del(this);
        MyAudioManager.Instance.Play(AudioName.BigBoom, transform, false);
        List<EnemyBase> Enemys = EnemyManager.Instance.FindEnemys(transform.position, _attRange);
        VibrationDemo.Instance.BomberShake(0.8f);
        foreach (EnemyBase item in Enemys)
        {
            // Only Incendiary passes the Burn damage type.
            switch (type)
            {
                case OilBarrelType.Conventional:
                    item.GetHit(EnemyPart.BODY, _damage, BoomPoint.position, Vector3.zero, MaxPower);
                    break;
                case OilBarrelType.Incendiary:
                    item.GetHit(EnemyPart.BODY, _damage, BoomPoint.position, Vector3.zero, MaxPower, DamageType.Burn);
                    break;
                case OilBarrelType.Gas:
                    item.GetHit(EnemyPart.BODY, _damage, BoomPoint.position, Vector3.zero, MaxPower);
                    break;
                default:
                    item.GetHit(EnemyPart.BODY, _damage, BoomPoint.position, Vector3.zero, MaxPower);
                    break;
            }
        }
        List<PropBase> Props = PropManager.Instance.FindProps(transform.position, _attRange, gameObject);

        Collider2D[] col = Physics2D.OverlapCircleAll(BoomPoint.position, _attRange, 1 << 14);
        foreach (Collider2D item in col)
        {
            if (item.GetComponent<Rigidbody2D>() != null)
            {
                item.GetComponent<Rigidbody2D>().AddForce((item.transform.position - BoomPoint.position).normalized * MaxPower, ForceMode2D.Impulse);
            }
        }
        SetPieces();
    }


    /// <summary>
    /// Only the parachute is animated away and destroyed after five seconds; the barrel stays where
    /// it landed.
    /// </summary>
    public void Land()
    {
        MyAudioManager.Instance.Play(AudioName.ParachuteClose, transform.position, false);
        animator.SetTrigger(endName);
        Destroy(Parachute.gameObject, 5);
    }
}
