/*
 * Sets up a mine whose lights come on after a random delay. When an object on layer 11 enters its
 * trigger, it explodes once: it damages enemies, hits props and pushes layer-14 rigidbodies within
 * _attRange, then removes its parent after five seconds.
 */
using UnityEngine;

public class
LandMine : PropBase
{
    public GameObject LandMineSelf;
    public GameObject Explosion;
    public float MaxPower;
    [Range(0, 1f)]
    public float StartAttenuationDistPercent;
    [Range(0, 1f)]
    public float MinPowerPercent;
    public GameObject Light;
    public GameObject BigLight;

    public bool isIce;

    /// <summary>
    /// Damage is 500 scaled by the level's HP rate, or 50 for an ice mine; with a rate of 2 that
    /// gives 1000 or 100.
    /// </summary>
    private void Awake()
    {
        _damage = 500;
        _damage *= UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().LevelHPRate;

        if (isIce)
        {
            _damage = 50;
            _damage *= UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().LevelHPRate;
        }

        _propDamage = 5f;
        _power = 10f;
        _type = PropType.LANDMINE;
        hasActive = false;

        Light.SetActive(false);
        BigLight.SetActive(false);
        StartCoroutine(ShowLight());
    }

    System.Collections.IEnumerator ShowLight()
    {
        // A delay between 0 and 1 second keeps mines placed together from lighting up in step.
        yield return new WaitForSeconds(Random.Range(0f, 1f));

        Light.SetActive(true);
        BigLight.SetActive(true);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, _attRange);
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // hasActive keeps the mine from exploding again when more colliders enter.
        if (hasActive)
        {
            return;
        }

        if (collision.gameObject.layer != 11)
        {
            return;
        }

        Active();

    }

    public override void Active()
    {
        Explosion.SetActive(true);
        Destroy(transform.parent.gameObject, 5);
        LandMineSelf.GetComponent<Renderer>().enabled = false;
        Light.GetComponent<Renderer>().enabled = false;
        BigLight.GetComponent<Renderer>().enabled = false;
        hasActive = true;
        PropManager.Instance.Del(this);
        MyAudioManager.Instance.Play(AudioName.BigBoom, transform);
        var enemys = EnemyManager.Instance.FindEnemys(transform.position, _attRange);

        VibrationDemo.Instance.BomberShake(1.2f);

        foreach (EnemyBase enemy in enemys)
        {
            // Every enemy in range takes the same full damage and MaxPower, with no falloff by
            // distance.
            enemy.GetHit(EnemyPart.BODY, _damage, BoomPoint.position, Vector3.zero, MaxPower, DamageType.boom);
        }

        var props = PropManager.Instance.FindProps(transform.position, _attRange,gameObject);

        foreach (PropBase prop in props)
        {
            prop.GetHit(0, DamageType.buttle);
        }

        // The push uses the unit direction from BoomPoint, so every body in the circle gets the
        // same impulse, MaxPower, whatever its distance.
        var cols = Physics2D.OverlapCircleAll(BoomPoint.position, _attRange, 1 << 14);
        foreach (Collider2D col in cols)
        {
            if (col.GetComponent<Rigidbody2D>() != null)
            {
                col.GetComponent<Rigidbody2D>().AddForce((col.transform.position - BoomPoint.position).normalized * MaxPower, ForceMode2D.Impulse);
            }
        }
    }
}
