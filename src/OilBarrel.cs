/*
 * A destructible barrel prop that explodes when its hit points run out or, when its trigger type
 * is TAP, when the player taps it. Awake sets its stats and picks which explosion object to show.
 * Update turns a press and release on the barrel's own collider into a boom hit, and GetHit lowers
 * the hit points and calls Active at zero. Active runs the blast: it damages enemies and props
 * within _attRange, pushes rigidbodies on layer 14 and throws the debris pieces. UnenableProp dims
 * the barrel's sprites and saves their colors, and EnableProp puts them back, so the two must be
 * called in that order.
 */
using OBTETIA.Util;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public enum OilBarrelType
{
    Conventional,
    Incendiary,
    Gas
}
public class OilBarrel : PropBase
{
    public GameObject[] Fires;
    public GameObject OilbarrelSelf;
    public GameObject ConventionalExplosion;
    public GameObject Pieces;
    float HitTimer;
    /// <summary>
    /// Picks the explosion visual in Awake and the damage type passed to enemies in Active.
    /// </summary>
    public OilBarrelType type;
    public GameObject IncendiaryExplosion;

    /// <summary>
    /// Chosen in Awake from the two explosion objects; Active shows it and destroys it five seconds
    /// later.
    /// </summary>
    GameObject Explosion;
    public float MaxPower;
    [Range(0,1)]
    public float StartAttenuationDistPercent;
    [Range(0, 1)]
    public float MinPowerPercent;

    List<Color> colorsBeforeUnable;
    List<SpriteRenderer> clips;
    private void Awake()
    {
       // Base damage scaled by the level HP rate, e.g. 680 at a rate of 1.5 gives 1020 for each
       // enemy hit.
       _damage = 680f;
        _damage *= UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).LevelHPRate;
        _propDamage = 5;
        _power = 10;
        _type = PropType.OILBARREL;
        // Four hit points: a bullet hit costs 1 and a boom or burn hit costs 5, so one blast
        // destroys the barrel while bullets need four hits.
        _hp = 4;
        _currHp = 4;
        hasActive = false;
        // Gas has no case here and takes the default, so it shows the conventional explosion.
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
        Init();
    }
  
    void Update()
    {
        // Tap handling stops for good once the barrel has exploded.
        if (!hasActive)
        {
            if (triggerType == PropTriggerType.TAP)
            {
                if (!GameUIManager.Instance.isPause)
                {
                    Vector2 tapPos;
                    Vector2 screenPoint = Vector2.zero;
                    // There are two phases: a new press that lands on this barrel's collider arms
                    // isTouched, and the release then decides whether it counts as a tap.
                    if (!isTouched)
                    {
                        // isTouchStart still holds the previous frame's touch state, so this only
                        // fires on the frame a press begins, not while a finger that went down
                        // elsewhere is dragged onto the barrel.
                        if (InputHelper.touchCount > 0 && !isTouchStart)
                        {
                            // MousePos01 is a 0..1 position, and scaling by the screen size gives
                            // pixels, e.g. (0.5, 0.25) on a 1080x1920 screen is (540, 480); z 10
                            // is the depth given to ScreenToWorldPoint.
                            screenPoint = new Vector2(InputHelper.MousePos01.x* Screen.width, InputHelper.MousePos01.y * Screen.height);
                            tapPos =
                        Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 10));
                            Collider2D[] col = Physics2D.OverlapPointAll(tapPos);
                            foreach (Collider2D c in col)
                            {
                                if (c == GetComponent<Collider2D>())
                                {

                                    isTouched = true;
                                    touchPoint = tapPos;
                                    OBTETIA_Debug.Log("touch start!");
                                }
                            }
                        }
                    }
                    else
                    {
                        // While the finger stays down, touchPoint follows it, so the release is
                        // tested where the finger was last seen.
                        if (InputHelper.touchCount > 0)
                        {
                            screenPoint = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                            tapPos =
                        Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 10));
                            touchPoint = tapPos;
                        }
                        else
                        {
                            // On release the last touch point must still be over this barrel;
                            // dragging off it cancels the tap.
                            Collider2D[] col = Physics2D.OverlapPointAll(touchPoint);
                            foreach (Collider2D c in col)
                            {
                                if (c == GetComponent<Collider2D>())
                                {
                                    // Each accepted tap adds 1 to the ClickManager count, so once
                                    // a tap is accepted, later taps are refused while the count
                                    // stays at 1 or more.
                                    if (UnityAllScenesSingleton<ClickManager>.Instance.GetClickCount() < 1)
                                    {
                                        UnityAllScenesSingleton<ClickManager>.Instance.ClickCountAdd();
                                        screenPoint = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                                        tapPos =
                                    Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 10));
                                        // A boom hit costs 5 of the 4 starting hit points, so a
                                        // tap on a barrel at full health triggers Active.
                                        GetHit(0, DamageType.boom);
                                    }
                                }
                            }
                            // Reset on every release, hit or miss, so the next press starts a new
                            // tap.
                            isTouched = false;
                        }
                    }
                }

                // Recorded after the checks above and outside the pause test, so the next frame
                // can tell a fresh press from a held one.
                if (InputHelper.touchCount > 0)
                {
                    isTouchStart = true;
                }
                else
                {
                    isTouchStart = false;
                }
            }
           
        }
       
    }
    void SetPieces()
    {
        // Pieces is activated first because GetComponentsInChildren skips inactive objects;
        // OilbarrelSelf is already inactive by now, so any rigidbodies under it are left out.
        Pieces.SetActive(true);
        Rigidbody2D[] rgs = GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rg in rgs)
        {
            // Each piece gets an impulse of 3.5 times MaxPower away from the barrel's centre, e.g.
            // MaxPower 4 gives 14, and is destroyed after 30 seconds.
            rg.AddForce((rg.transform.position - transform.position).normalized * MaxPower * 3.5f, ForceMode2D.Impulse);
            Destroy(rg.gameObject,30);
        }
    }
    public override void GetHit(int index, DamageType type = DamageType.buttle)
    {
        if (type == DamageType.boom|| type == DamageType.Burn)
        {
           _currHp -= 5;
        }
        else
        {
            _currHp -= 1;
        }

        // hasActive stops a second Active once the barrel has exploded, even if more hits arrive.
        if (_currHp <= 0 && !hasActive)
        {
            Active();
        }
    }
    public override void Active()
    {
        GameUIManager.Instance.TapPropCountAdd();
        OilbarrelSelf.SetActive(false);
        Explosion.SetActive(true);
        Destroy(Explosion, 5);
        // Set before the neighbours are hit below, so any hit that comes back to this barrel
        // during the chain is ignored by GetHit.
        hasActive = true;
        PropManager.Instance.Del(this);
        MyAudioManager.Instance.Play(AudioName.BigBoom, transform, false);
        List<EnemyBase> Enemys = EnemyManager.Instance.FindEnemys(transform.position, _attRange);
        VibrationDemo.Instance.BomberShake(1.35f);
        foreach (EnemyBase item in Enemys)
        {
            // Only Incendiary passes the Burn damage type; the other types use the enemy's
            // default.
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
        // Each prop found takes a bullet hit, so a neighbouring OilBarrel loses only 1 of its 4
        // hit points and explodes from this blast only if it is already down to 1.
        List<PropBase> Props = PropManager.Instance.FindProps(transform.position, _attRange, gameObject);
        foreach (PropBase item in Props)
        {
            item.GetHit(0, DamageType.buttle);
        }

        // Bodies on layer 14 within _attRange get a MaxPower impulse away from BoomPoint, the same
        // at any distance because the direction is normalized.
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
    /// Restores the colors saved by UnenableProp by index; the lists exist only after UnenableProp
    /// has run, and clips and colors line up one to one.
    /// </summary>
    public override void EnableProp()
    {
        GetComponent<Collider2D>().enabled = true;
        for (int i = 0; i < colorsBeforeUnable.Count; i++)
        {
            clips[i].color = colorsBeforeUnable[i];
        }
    }


    /// <summary>
    /// Walks the hierarchy depth first and records each descendant's SpriteRenderer and its current
    /// color at the same index; the object passed in is not checked itself, only its children.
    /// </summary>
    void SetInfo(GameObject parentGameObject)
    {
        foreach (Transform item in parentGameObject.transform)
        {
            if (item.GetComponent<SpriteRenderer>() != null)
            {
                clips.Add(item.GetComponent<SpriteRenderer>());
                colorsBeforeUnable.Add(item.GetComponent<SpriteRenderer>().color);
            }
            SetInfo(item.gameObject);
        }
    }

    public override void UnenableProp()
    {
        GetComponent<Collider2D>().enabled = false;
        // Fresh lists on each call, so the saved colors are whatever the sprites show at this
        // moment.
        colorsBeforeUnable = new List<Color>();
        clips = new List<SpriteRenderer>();
        SetInfo(gameObject);
        for (int i = 0; i < colorsBeforeUnable.Count; i++)
        {
            Color newColor = colorsBeforeUnable[i];
            // Halves red, green and blue and keeps alpha, e.g. (1, 0.8, 0.6, 1) becomes (0.5, 0.4,
            // 0.3, 1).
            newColor = new Color(newColor.r / 2, newColor.g / 2, newColor.b / 2, newColor.a);
            clips[i].color = newColor;
        }
    }
}
