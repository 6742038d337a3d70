/*
 * Moves a 2D enemy and probes the terrain around it with short raycasts against layers 8 and 9,
 * ignoring trigger colliders. Facing is held in _isLeft, which mirrors Movement, Repel and Jump
 * and picks the side the obstruction probes look at; Turn flips it. Ground probes share _prevGO:
 * Jump and SetPrevGo record the object underfoot, IgnoreCollision records the object it stops
 * colliding with, and OnGround then reports true only when the enemy is over a different object
 * than the recorded one. Colliders added through SetIgnoreCollision are skipped by
 * OnDetachedPlatform, OnGround and both obstruction probes.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTETIA.Util;
using AW.Protobuf;
/// <summary>
/// Result of the obstruction probes: Normal is the surface normal last seen, or the caller's normal
/// when nothing usable was hit. NormalCheck is true when the forward probe met a surface no steeper
/// than 60 degrees from up. ObsCheck is true when one of the higher probes met a blocking wall.
/// </summary>
public class CheckObsValue
{
    public Vector2 Normal;
    public bool ObsCheck;
    public bool NormalCheck;
}

/// <summary>
/// Both components are required because Awake reads them and every probe sizes and places its rays
/// from the box collider's size and offset.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]
public class EnemyController : MonoBehaviour
{
    private BoxCollider2D _collider;
    private Rigidbody2D _rigidbody;

    private bool _ground;
    private Vector2 _jumpForce;
    /// <summary>
    /// Object recorded as being underfoot; OnGround compares against it to tell a fresh landing
    /// from still standing on the same object.
    /// </summary>
    private GameObject _prevGO;

    /// <summary>
    /// True means facing left; Awake starts every enemy facing left.
    /// </summary>
    public bool _isLeft;
    /// <summary>
    /// Repel lockout: set when Repel pushes, cleared by Update once _repelTimer has gathered 0.1
    /// seconds.
    /// </summary>
    private bool _isRepeled;
    private float _repelTimer;
    
    /// <summary>
    /// Colliders that the edge, ground and obstruction probes pass over; SetIgnoreCollision adds
    /// each collider only once.
    /// </summary>
    public List<Collider2D> IgnoreCollider;


    public void SetIgnoreCollision(Collider2D c2d)
    {
        if (!IgnoreCollider.Contains(c2d))
        {
            IgnoreCollider.Add(c2d);
        }
    }

    private bool CheckIgnoreCollider(Collider2D c2d)
    {
        if (IgnoreCollider.Contains(c2d))
        {
            return true;
        }
        return false;
    }

    void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
        _rigidbody = GetComponent<Rigidbody2D>();
        
        
        _ground = false;
        _isLeft = true;

        // Base jump velocity before facing and scaling: 2 units sideways and 9 up.
        _jumpForce = new Vector2(2, 9);
        _repelTimer = 0;
        _isRepeled = false;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Unlocks Repel after the lockout; at 60 frames per second about six frames pass before
        // another push is accepted.
        if (_isRepeled)
        {
            _repelTimer += Time.deltaTime;
            if (_repelTimer >= 0.1f)
            {
                _repelTimer = 0;
                _isRepeled = false;
            }
        }
    }

    /// <summary>
    /// Moves the transform directly rather than through the rigidbody. The whole velocity, y
    /// included, is negated when facing left, while offset is added as given, so velocity (0.1,
    /// 0.05) facing left moves by (-0.1, -0.05) and facing right by (0.1, 0.05).
    /// </summary>
    public void Movement(Vector2 velocity, Vector3 offset)
    {
        transform.position = new Vector2(transform.position.x, transform.position.y) +
                                 velocity * (_isLeft ? -1 : 1) + Tools.Vector3ToVector2(offset);
    }

    /// <summary>
    /// Pushes along transform.right, reversed when facing left, with a single impulse; further
    /// calls are dropped until Update clears the lockout 0.1 seconds later.
    /// </summary>
    public void Repel(float force)
    {
        if (!_isRepeled)
        {
            _isRepeled = true;
            _rigidbody.AddForce(transform.right * force * (_isLeft ? -1 : 1), ForceMode2D.Impulse);
        }
    }

    public void Fall()
    {
    }

    /// <summary>
    /// Impulse along transform.right whatever the facing.
    /// </summary>
    public void HeadShotPower( float power)
    {
        _rigidbody.AddForce(transform.right * power * 1, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Impulse directed away from pos: the normalized vector from pos to this enemy, times power,
    /// so a blast at (0,0) with power 5 pushes an enemy at (3,4) by (0.6,0.8) × 5 = (3,4).
    /// </summary>
    public void BombPower(Vector2 pos, float power, bool isRight)
    {
        _rigidbody.AddForce(((new Vector2(transform.position.x,transform.position.y) - pos).normalized) *  power * 1, ForceMode2D.Impulse);
    }
    /// <summary>
    /// Records the object underfoot first, so OnGround does not count the platform being left as a
    /// landing. The x sign is the reverse of Movement's: power 1 gives velocity (2, 9) facing left
    /// and (-2, 9) facing right, and power 1.5 facing left gives (3, 13.5).
    /// </summary>
    public void Jump(float power = 1)
    {
        SetPrevGo();

        _rigidbody.velocity = new Vector2(_jumpForce.x * (_isLeft ? 1 : -1), _jumpForce.y) * power;
    }

    /// <summary>
    /// Same as Jump(float) but scales each axis separately: v = (0.5, 2) facing left gives (1, 18).
    /// </summary>
    public void Jump(Vector2 v)
    {
        SetPrevGo();
        _rigidbody.velocity = new Vector2(_jumpForce.x * (_isLeft ? 1 : -1) * v.x,
                                          _jumpForce.y * v.y);
    }


    /// <summary>
    /// Casts three downward rays of length 1 from the collider's bottom edge raised 0.2 units, at
    /// its centre and both side edges, and stops at the first hit. That collider stops colliding
    /// with this enemy through Physics2D.IgnoreCollision and is stored in _prevGO, so a later
    /// OnGround over it returns false; with no hit _prevGO is cleared. The IgnoreCollider list is
    /// not consulted here.
    /// </summary>
    public bool IgnoreCollision()
    {

        Vector2 dir;
        Vector2[] orgPos = new Vector2[3];
        float distance = 1f;

        // Bottom edge is position.y + offset.y - size.y/2; with size.y = 2 and offset.y = 0 the
        // rays start 1 - 0.2 = 0.8 below the position.
        orgPos[0] = new Vector2(transform.position.x, transform.position.y + _collider.offset.y - _collider.size.y / 2) +
                    Vector2.up * 0.2f;
        orgPos[1] = new Vector2(transform.position.x - _collider.size.x / 2, transform.position.y +
                                 _collider.offset.y - _collider.size.y / 2) +
                     Vector2.up * 0.2f;
        orgPos[2] = new Vector2(transform.position.x + _collider.size.x / 2, transform.position.y +
                                _collider.offset.y - _collider.size.y / 2) +
                    Vector2.up * 0.2f;
        dir = Vector2.down;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        // Bits 8 and 9 select layers 8 and 9; every probe uses this mask except OnGround(true).
        contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        for (int i = 0; i < 3; i++)
        {
            // Only hit2D[0] is read afterwards; the five-slot buffer caps how many results Raycast
            // writes.
            int count = Physics2D.Raycast(orgPos[i], dir, contactFilter2D, hit2D, distance);
            Debug.DrawLine(orgPos[i], orgPos[i] + dir, Color.yellow);
            if (count >= 1)
            {
                Physics2D.IgnoreCollision(_collider, hit2D[0].collider);
                _prevGO = hit2D[0].collider.gameObject;
                return true;
            }
        }

        _prevGO = null;
        return false;
    }

    public void SetPostion(Vector3 pos)
    {
        transform.position = pos;
    }

    public void ResetPrevGo()
    {
        _prevGO = null;
    }

    /// <summary>
    /// Looks for anything on layers 8 or 9 within 1.5 units left or right of col2D, at its height
    /// and 0.5 above and below; three rays go right, three go left, and the first hit returns true.
    /// This enemy's own position and collider play no part in the result.
    /// </summary>
    public bool CheckHeadCollider(Transform col2D)
    {
        Vector2[] dir = new Vector2[6];
        Vector2[] orgPos = new Vector2[6];
        float distance = 1.5f;
        float sign = Mathf.Abs(transform.localScale.x);
        orgPos[0] = new Vector2(col2D.transform.position.x, col2D.transform.position.y);
        orgPos[1] = new Vector2(col2D.transform.position.x, col2D.transform.position.y + .5f);
        orgPos[2] = new Vector2(col2D.transform.position.x, col2D.transform.position.y - .5f);
        orgPos[3] = new Vector2(col2D.transform.position.x, col2D.transform.position.y);
        orgPos[4] = new Vector2(col2D.transform.position.x, col2D.transform.position.y + .5f);
        orgPos[5] = new Vector2(col2D.transform.position.x, col2D.transform.position.y - .5f);
        dir[0] = Vector2.right;
        dir[1] = Vector2.right;
        dir[2] = Vector2.right;
        dir[3] = Vector2.left;
        dir[4] = Vector2.left;
        dir[5] = Vector2.left;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        for (int i = 0; i < 6; i++)
        {
            int count = Physics2D.Raycast(orgPos[i], dir[i], contactFilter2D, hit2D, distance);
            Debug.DrawLine(orgPos[i], orgPos[i] + dir[i], Color.yellow);
            if (count >= 1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only when none of three downward rays of length 1 finds a non-ignored collider,
    /// so a hit under any one ray means the enemy still stands on something. The side rays reach
    /// past the box: they sit 0.85 × size.x × |scale.x| from the centre, shifted by offset.x, so
    /// size.x = 1 and scale.x = 2 put them 1.7 units out.
    /// </summary>
    public bool OnDetachedPlatform()
    {
        Vector2 dir;
        Vector2[] orgPos = new Vector2[3];
        float distance = 1.0f;
        float sign = Mathf.Abs(transform.localScale.x);
        orgPos[0] = new Vector2(transform.position.x, transform.position.y + _collider.offset.y - _collider.size.y / 2) +
                    Vector2.up * 0.2f;
        orgPos[1] = new Vector2(transform.position.x - _collider.size.x * sign * 1.7f / 2 + _collider.offset.x, transform.position.y +
                                 _collider.offset.y - _collider.size.y / 2) +
                    Vector2.up * 0.2f;
        orgPos[2] = new Vector2(transform.position.x + _collider.size.x * sign * 1.7f / 2 + _collider.offset.x , transform.position.y +
                                _collider.offset.y - _collider.size.y / 2) +
                    Vector2.up * 0.2f;
        dir = Vector2.down;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        for (int i = 0; i < 3; i++)
        {
            int count = Physics2D.Raycast(orgPos[i], dir, contactFilter2D, hit2D, distance);
            Debug.DrawLine(orgPos[i], orgPos[i] + dir, Color.yellow);
            // Ignored colliders are passed over and the next ray is tried.
            if (CheckIgnoreCollider(hit2D[0].collider))
            {
                continue;
            }
            if (count >= 1)
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Two rays run forward at size.y above offset height, starting a quarter width behind the
    /// centre: the first is 1.2 long, the second starts 1.8 further ahead and is 3 long, ending 4.8
    /// units ahead of the first origin. A PlatformEffector2D surface returns its normal at once
    /// with NormalCheck false; a surface within 60 degrees of up returns with NormalCheck true; a
    /// steeper one keeps its normal and the next ray is tried. With no hit, startNormal comes back
    /// unchanged.
    /// </summary>
    public CheckObsValue CheckObstructMove(Vector2 startNormal)
    {
        CheckObsValue value = new CheckObsValue();
        value.Normal = startNormal;
        value.NormalCheck = false;
        Vector2[] dir = new Vector2[2];
        Vector2[] orgPos = new Vector2[2];
        float[] distance = new float[2];
        distance[0] = 1.2f;
        distance[1] = 3f;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        if (_isLeft)
        {
            orgPos[0] = new Vector2(transform.position.x + _collider.size.x / 4, transform.position.y + _collider.offset.y + _collider.size.y);
            orgPos[1] = new Vector2(transform.position.x + _collider.size.x / 4 - 1.8f, transform.position.y + _collider.offset.y + _collider.size.y);
            dir[0] = -Vector2.right;
            dir[1] = -Vector2.right;

        }
        else
        {
            orgPos[0] = new Vector2(transform.position.x - _collider.size.x / 4, transform.position.y + _collider.offset.y + _collider.size.y);
            orgPos[1] = new Vector2(transform.position.x - _collider.size.x / 4 + 1.8f, transform.position.y + _collider.offset.y + _collider.size.y);
            dir[0] = Vector2.right;
            dir[1] = Vector2.right;
        }

        for (int i = 0; i < 2; i++)
        {
            int count = Physics2D.Raycast(orgPos[i], dir[i], contactFilter2D, hit2D, distance[i]);
            Debug.DrawLine(orgPos[i], orgPos[i] + dir[i] * distance[i], Color.blue);
            if (CheckIgnoreCollider(hit2D[0].collider))
            {
                continue;
            }
            if (count >= 1)
            {
                if (hit2D[0].collider.GetComponent<PlatformEffector2D>() != null)
                {
                    value.Normal = hit2D[0].normal;
                    value.NormalCheck = false;
                    return value;
                }


                // A 30 degree slope has a normal 30 degrees from up and counts as walkable; a
                // vertical wall at 90 degrees does not.
                if (Vector2.Angle(Vector2.up, hit2D[0].normal) < 60f)
                {
                    value.Normal = hit2D[0].normal;
                    value.NormalCheck = true;
                    return value;
                }
                else
                {
                    value.Normal = hit2D[0].normal;
                    value.NormalCheck = false;
                }
            }
        }

        return value;
    }


    /// <summary>
    /// Runs CheckObstructMove first; a walkable slope ahead means no obstruction, so its Normal
    /// returns with ObsCheck false. Otherwise three forward rays of length 1.2, at 3, 5 and 7
    /// collider heights above offset height, look for a wall, and the first non-ignored hit sets
    /// ObsCheck true unless it carries a PlatformEffector2D. Normal and NormalCheck in the result
    /// always come from CheckObstructMove.
    /// </summary>
    public CheckObsValue CheckObstruct(Vector2 moveNormal)
    {
        
        CheckObsValue value = new CheckObsValue();

        if ((value = CheckObstructMove(moveNormal)).NormalCheck)
        {
            value.ObsCheck = false;
            return value;
        }

        Vector2 dir;
        Vector2[] orgPos = new Vector2[3];
        float distance = 1.2f;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        if (_isLeft)
        {
            // With size.y = 1 and offset.y = 0 the three rays sit 3, 5 and 7 units above the
            // position.
            orgPos[0] = new Vector2(transform.position.x + _collider.size.x / 4, transform.position.y +
                                     _collider.offset.y + _collider.size.y * 3);
            orgPos[1] = new Vector2(transform.position.x + _collider.size.x / 4, transform.position.y +
                                     _collider.offset.y + _collider.size.y * 5);
            orgPos[2] = new Vector2(transform.position.x + _collider.size.x / 4, transform.position.y +
                                     _collider.offset.y + _collider.size.y * 7);
            dir = -Vector2.right;
        }
        else
        {
            orgPos[0] = new Vector2(transform.position.x - _collider.size.x / 4, transform.position.y +
                                     _collider.offset.y + _collider.size.y * 3);
            orgPos[1] = new Vector2(transform.position.x - _collider.size.x / 4, transform.position.y +
                                     _collider.offset.y + _collider.size.y * 5);
            orgPos[2] = new Vector2(transform.position.x - _collider.size.x / 4, transform.position.y +
                                     _collider.offset.y + _collider.size.y * 7);
            dir = Vector2.right;
        }


        for (int i = 0; i < 3; i++)
        {
            int count = Physics2D.Raycast(orgPos[i], dir, contactFilter2D, hit2D, distance);
            Debug.DrawLine(orgPos[i], orgPos[i] + dir * distance, Color.red);
            if (CheckIgnoreCollider(hit2D[0].collider))
            {
                continue;
            }
            if (count >= 1)
            {
                // A PlatformEffector2D surface ends the probe with ObsCheck false, without trying
                // the higher rays.
                if (hit2D[0].collider.GetComponent<PlatformEffector2D>() != null)
                {
                    value.ObsCheck = false;
                    return value;
                }
                value.ObsCheck = true;
                return value;
            }
        }

        value.ObsCheck = false;
        return value;
    }

    /// <summary>
    /// Surface normal under the collider's bottom centre, found within 1 unit of a point 0.2 above
    /// it; Vector2.up comes back when nothing is there, so callers get a flat-ground normal in
    /// mid-air. Ignored colliders are not skipped here.
    /// </summary>
    public Vector2 CheckCTerrain()
    {
        Vector2 dir;
        Vector2 orgPos;
        float distance = 1.0f;
        orgPos = new Vector2(transform.position.x, transform.position.y + _collider.offset.y - _collider.size.y / 2) +
                 Vector2.up * 0.2f;
        dir = Vector2.down;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        int count = Physics2D.Raycast(orgPos, dir, contactFilter2D, hit2D, distance);
        Debug.DrawLine(orgPos, orgPos + dir, Color.yellow);
        if (count >= 1)
        {
            return hit2D[0].normal;

        }

        return Vector2.up;

    }

    /// <summary>
    /// Reports a new landing. It returns true only when the first non-ignored hit of three downward
    /// rays is a different object from _prevGO, and stores that object; standing on the stored
    /// object returns false, and no hit clears _prevGO. The side rays sit size.x × scale.x either
    /// side of the centre (size.x * 2 / 2 is size.x), and a negative scale only swaps them.
    /// worldColliderOnly starts the rays 0.8 instead of 0.2 above the bottom edge and tests layer 8
    /// alone.
    /// </summary>
    public bool OnGround(bool worldColliderOnly = false)
    {
        Vector2 dir;
        Vector2[] orgPos = new Vector2[3];
        float distance = 1.0f;
        if (worldColliderOnly)
        {
            orgPos[0] = new Vector2(transform.position.x, transform.position.y + _collider.offset.y - _collider.size.y / 2) +
                         Vector2.up * 0.8f;
            orgPos[1] = new Vector2(transform.position.x - _collider.size.x * 2 / 2 * transform.localScale.x, transform.position.y +
                                     _collider.offset.y - _collider.size.y / 2) +
                         Vector2.up * 0.8f;
            orgPos[2] = new Vector2(transform.position.x + _collider.size.x * 2 / 2 * transform.localScale.x, transform.position.y +
                                     _collider.offset.y - _collider.size.y / 2) +
                         Vector2.up * 0.8f;
        }
        else
        {
            orgPos[0] = new Vector2(transform.position.x, transform.position.y + _collider.offset.y - _collider.size.y / 2) +
                         Vector2.up * 0.2f;
            orgPos[1] = new Vector2(transform.position.x - _collider.size.x * 2 / 2 * transform.localScale.x, transform.position.y +
                                     _collider.offset.y - _collider.size.y / 2) +
                         Vector2.up * 0.2f;
            orgPos[2] = new Vector2(transform.position.x + _collider.size.x * 2 / 2 * transform.localScale.x, transform.position.y +
                                     _collider.offset.y - _collider.size.y / 2) +
                         Vector2.up * 0.2f;
        }

        dir = Vector2.down;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        if (worldColliderOnly)
        {
            contactFilter2D.layerMask = 1 << 8;
        }
        else
        {
            contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        }

        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        for (int i = 0; i < 3; i++)
        {
            int count = Physics2D.Raycast(orgPos[i], dir, contactFilter2D, hit2D, distance);
            Debug.DrawLine(orgPos[i], orgPos[i] + dir, Color.yellow);
            if (CheckIgnoreCollider(hit2D[0].collider))
            {
                continue;
            }
            if (count >= 1)
            {
                // After Jump records platform A, a probe still hitting A returns false; once a ray
                // first hits platform B it returns true, and later calls over B return false.
                if (_prevGO != hit2D[0].collider.gameObject)
                {
                    _prevGO = hit2D[0].collider.gameObject;
                    
                    return true;
                    
                }
                else
                {
                    return false;
                }
            }
        }
        _prevGO = null;
        return false;
    }

    /// <summary>
    /// Stores in _prevGO the first collider hit by three downward rays of length 1, or null when
    /// none hits. The side rays sit at the unscaled half width, and ignored colliders count here
    /// too.
    /// </summary>
    public void SetPrevGo()
    {
        Vector2 dir;
        Vector2[] orgPos = new Vector2[3];
        float distance = 1.0f;
        orgPos[0] = new Vector2(transform.position.x, transform.position.y + _collider.offset.y - _collider.size.y / 2) +
                     Vector2.up * 0.2f;
        orgPos[1] = new Vector2(transform.position.x - _collider.size.x / 2 , transform.position.y +
                                 _collider.offset.y - _collider.size.y / 2) +
                     Vector2.up * 0.2f;
        orgPos[2] = new Vector2(transform.position.x + _collider.size.x / 2 , transform.position.y +
                                 _collider.offset.y - _collider.size.y / 2) +
                     Vector2.up * 0.2f;
        dir = Vector2.down;
        RaycastHit2D[] hit2D = new RaycastHit2D[5];
        // LayerMask。
        ContactFilter2D contactFilter2D;
        contactFilter2D = new ContactFilter2D();
        contactFilter2D.layerMask = 1 << 9 | 1 << 8;
        contactFilter2D.useLayerMask = true;
        contactFilter2D.useTriggers = false;
        for (int i = 0; i < 3; i++)
        {
            int count = Physics2D.Raycast(orgPos[i], dir, contactFilter2D, hit2D, distance);
            Debug.DrawLine(orgPos[i], orgPos[i] + dir, Color.yellow);
            if (count >= 1)
            {
                _prevGO = hit2D[0].collider.gameObject;
                return;
            }
        }
        _prevGO = null;
    }

    /// <summary>
    /// Flips facing, which reverses Movement, Repel and Jump and moves the obstruction probes to
    /// the other side.
    /// </summary>
    public void Turn()
    {
        _isLeft = !_isLeft;
    }
}
