/*
 * A land mine that floats down under a parachute, arms when it lands and explodes when a layer 11
 * collider enters its trigger. Init freezes the mine body by turning its collider off and its
 * gravity to zero, and registers it with PropManager. Update moves it down by hand until
 * CheckLand's rays hit ground, and Land then hands it back to physics. Active shows the explosion,
 * damages enemies within _attRange and pushes layer 14 bodies.
 */
using OBTETIA.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ParachuteLandMine : PropBase
{
    public GameObject LandMineSelf;
    public GameObject Explosion;
    public float MaxPower;
    [Range(0, 1)]
    public float StartAttenuationDistPercent;
    [Range(0, 1)]
    public float MinPowerPercent;
    public GameObject Light;
    public GameObject BigLight;
    public Transform LeftPoint;
    public Transform RightPoint;
    Animator animator;
    public GameObject Parachute;
    Rigidbody2D rd2D;
    float startGS;
    Collider2D col2D;
    bool hasLand;
    string endName = "skipToEnd";
    public float Speed = 1.8f;
    public override void Init()
    {
        // The collider stays off during the descent, so no trigger can fire before landing; the
        // gravity scale is saved so Land can restore it.
        col2D = LandMineSelf.GetComponent<Collider2D>();
        col2D.enabled = false;
        rd2D = LandMineSelf.GetComponent<Rigidbody2D>();
        startGS = rd2D.gravityScale;
        rd2D.gravityScale = 0;
        animator = Parachute.GetComponent<Animator>();

        _hitedEnemys = new List<EnemyBase>();
        // Moves the parent of this object's parent under PropManager, which takes the whole
        // parachute rig with it.
        transform.parent.parent = PropManager.Instance.transform;
        PropManager.Instance.Add(this);
    }
    private void Awake()
    {
        _type = PropType.LANDMINE;
        Init();
        MyAudioManager.Instance.Play(AudioName.ParachuteOpen, transform.position, false);
        _damage = 800f;
        // 800 scaled by the level HP rate, e.g. a rate of 0.5 gives 400 for each enemy hit.
        _damage *= UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).LevelHPRate;
        _propDamage = 5;
        _power = 10;
        hasActive = false;
        Light.SetActive(false);
        BigLight.SetActive(false);
        StartCoroutine(ShowLight());
    }
    IEnumerator ShowLight()
    {
        // Waits a random 0 to 1 seconds before the lights turn on.
        yield return new WaitForSeconds(Random.Range(0, 1f));
        Light.SetActive(true);
        BigLight.SetActive(true);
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
        if (!hasLand)
        {
            // Only LandMineSelf is moved, and gravity is zero until Land, so this manual step is
            // the only descent.
            LandMineSelf.transform.position = LandMineSelf.transform.position - new Vector3(0, Speed * Time.deltaTime, 0);
            if (CheckLand())
            {
                hasLand = true;
                Land();
            }
        }
    }

    private bool CheckLand()
    {
        Vector2 rayDir;
        Vector2[] rayOrigin = new Vector2[3];
        float maxDist = 1.5f;
        // Three rays start at LeftPoint's height, from the midpoint of the two points and from
        // each point; any hit within 1.5 units on layers 8, 9 or 12, with triggers ignored, counts
        // as landed.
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
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignored before landing and after the first blast; only layer 11 objects set it off.
        if (!hasLand)
        {
            return;
        }
        if (hasActive)
            return;
        if (collision.gameObject.layer != 11)
            return;
        Active();
    }
    public override void Active()
    {
        Explosion.SetActive(true);
        // Destroys the parent, with the whole rig, after five seconds; the renderers are hidden at
        // once so the mine vanishes while the explosion plays.
        Destroy(transform.parent.gameObject, 5);
        LandMineSelf.GetComponent<Renderer>().enabled = false;
        Light.GetComponent<Renderer>().enabled = false;
        BigLight.GetComponent<Renderer>().enabled = false;
        hasActive = true;
        PropManager.Instance.Del(this);
        MyAudioManager.Instance.Play(AudioName.BigBoom, transform, false);
        List<EnemyBase> Enemys = EnemyManager.Instance.FindEnemys(transform.position, _attRange);
        VibrationDemo.Instance.BomberShake(1);
        foreach (EnemyBase item in Enemys)
        {
            item.GetHit(EnemyPart.BODY, _damage, BoomPoint.position, Vector3.zero, MaxPower);
        }

        // Layer 14 bodies in range get a MaxPower impulse away from BoomPoint that does not shrink
        // with distance.
        Collider2D[] col = Physics2D.OverlapCircleAll(BoomPoint.position, _attRange, 1 << 14);
        foreach (Collider2D item in col)
        {
            if (item.GetComponent<Rigidbody2D>() != null)
            {
                item.GetComponent<Rigidbody2D>().AddForce((item.transform.position - BoomPoint.position).normalized * MaxPower, ForceMode2D.Impulse);
            }
        }
    }

    public void Land()
    {
        MyAudioManager.Instance.Play(AudioName.ParachuteClose, transform.position, false);
        animator.SetTrigger(endName);
        // Turning the collider on and restoring the saved gravity returns the mine to physics for
        // the remaining gap of up to 1.5 units and arms the trigger.
        col2D.enabled = true;
        rd2D.gravityScale = startGS;
        Destroy(Parachute.gameObject, 5);
    }
}
