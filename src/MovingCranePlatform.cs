/*
 * Drives a platform around a closed loop of points, pausing StopTime seconds at each and
 * accelerating from rest up to Speed between them. Reaching a point listed in StationPoints marks
 * it arrived and resets the catch count. CallTexi can send it back to StartPoint, where it becomes
 * catchable before resuming the loop at AllPoints[0]. A listener added to CatchArea gets this
 * platform as owner, and Catch counts catches up to MaxCatchedCount. Each arrival plays a turn
 * sound and flips the animator's Right flag.
 */
using UnityEngine;
using OBTETIA.Util;

public class MovingCranePlatform : PropBase
{
    public BoxCollider2D CatchArea, CollisionArea;
    public Transform[] AllPoints;
    public Transform[] StationPoints;
    public Transform StartPoint;

    private float currSpeed;
    private float stopTimer;

    public float StopTime = 1.5f, Acc = 0.03f;

    public float Speed;
    private Vector2 direction;
    private float dist;
    public bool IsActive = true;
    public int MaxCatchedCount = 5;
    private int currCatchedCount;

    /// <summary>
    /// Index into AllPoints of the point being approached; -1 means the platform is heading to
    /// StartPoint after CallTexi.
    /// </summary>
    private int nextPointIndex;
    private Vector3 prevPoint, nextPoint;

    private bool arrived;

    public int RouteID, RouteLayer;
    public bool NeedChangeToStation;

    public bool Arrived { get { return arrived; } }

    private bool canCatched;
    public bool CanCatched { get { return canCatched; } }
    public Animator Anima;
    public Transform Platform;

    private AudioSource moveLoop;

    private string RightName = "Right";
    public bool NeedLoopAudio = true;
    void Start()
    {
        InitBase();
        if (NeedLoopAudio)
        {
            // The move loop is created and stopped at once, so it plays only while IsActive;
            // CallTexi starts it later if needed.
            moveLoop = MyAudioManager.Instance.Play(AudioName.ElevatorMoveLoop, transform.position, false, true);
            moveLoop.Stop();
            if (IsActive)
            {
                moveLoop.Play();
            }
        }
        currSpeed = 0;
        stopTimer = 0;

        MovingCranePlatformListener mcpl = CatchArea.gameObject.AddComponent<MovingCranePlatformListener>();
        mcpl.SetOwner(this);

        if (NeedChangeToStation)
        {
            EnemyStartPoint esp = StartPoint.gameObject.AddComponent<EnemyStartPoint>();
            esp.ChangeToStation(this, RouteID, RouteLayer);
            esp.Init();
        }

        // The platform begins at StartPoint, heading to the first loop point, with the animator
        // flag cleared.
        Platform.position = StartPoint.position;
        prevPoint = StartPoint.position;
        nextPoint = AllPoints[0].position;
        nextPointIndex = 0;

        Anima.SetBool(RightName, false);
    }

    void Update()
    {
        if (IsActive)
        {
            // Direction and length are taken from the current segment every frame, so a segment
            // changed by CallTexi takes effect on the next frame.
            direction = (nextPoint - prevPoint).normalized;
            dist = Vector2.Distance(nextPoint, prevPoint);
            // The platform moves only once the pause at the last point has lasted StopTime; while
            // moving it is neither arrived nor catchable.
            if (stopTimer >= StopTime)
            {
                arrived = false;
                canCatched = false;
                if (currSpeed <= Speed)
                {
                    // Acc is scaled by 60 so it reads as per-frame at 60 fps: Acc 0.03 adds 1.8
                    // per second, reaching a Speed of 3 after about 1.7 seconds.
                    currSpeed += Acc * Time.deltaTime * 60;
                    if (currSpeed > Speed)
                    {
                        currSpeed = Speed;
                    }
                }
                Platform.position += 1 * currSpeed * Tools.Vector2ToVector3(direction) * Time.deltaTime;
                // Arrival is judged by the distance travelled from prevPoint, with 0.01 of slack,
                // not by the distance left to nextPoint.
                if (Vector2.Distance(Platform.position, prevPoint) >= dist - 0.01F)
                {
                    // Snapped onto the point reached, so over- and undershoots do not add up.
                    Platform.position = nextPoint;
                    if (nextPointIndex >= 0)
                    {
                        // Stations are matched by Transform reference, so a station must also be
                        // one of the AllPoints entries.
                        foreach (var item in StationPoints)
                        {
                            if (AllPoints[nextPointIndex] == item)
                            {
                                arrived = true;
                                UnCatch();
                                break;
                            }
                        }

                        prevPoint = AllPoints[nextPointIndex].position;
                        nextPointIndex++;
                        // Wraps to 0 so the route loops.
                        if (nextPointIndex >= AllPoints.Length)
                        {
                            nextPointIndex = 0;
                        }
                    }
                    else
                    {
                        // Arrived back at StartPoint after CallTexi: the platform becomes
                        // catchable and the loop restarts from AllPoints[0].
                        prevPoint = StartPoint.position;

                        canCatched = true;

                        nextPointIndex = 0;
                    }
                    MyAudioManager.Instance.Play(AudioName.ElevatorTurn, transform.position, false, false);
                    nextPoint = AllPoints[nextPointIndex].position;
                    // Each arrival starts a new StopTime pause from rest.
                    stopTimer = 0;
                    currSpeed = 0;
                    Anima.SetBool(RightName, !Anima.GetBool(RightName));
                }
            }
            else
            {
                stopTimer += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Recalls the platform to StartPoint, but only while it is on the loop and holds no catches.
    /// The segment is rebuilt from the platform's current position and the pause timer is left as
    /// it is. A moving platform therefore turns around at once from zero speed, while a paused one
    /// first waits out its pause.
    /// </summary>
    public void CallTexi()
    {
        IsActive = true;
        if(moveLoop != null && !moveLoop.isPlaying)
            moveLoop.Play();
        if (nextPointIndex >= 0 && currCatchedCount <= 0)
        {
            currSpeed = 0;
            prevPoint = Platform.position;
            nextPoint = StartPoint.position;
            nextPointIndex = -1;
            // The animator flag is flipped here only when the platform is past its pause and
            // moving.
            if (stopTimer >= StopTime)
            {
                Anima.SetBool(RightName, !Anima.GetBool(RightName));
            }
        }
    }
    /// <summary>
    /// 成功抓物件回传ture,失败回传false
    /// </summary>
    public bool Catch(EnemyBase eb)
    {
        // Refuses once MaxCatchedCount catches are held. With 5, the sixth call returns false
        // until UnCatch clears the count, which Update does at each station.
        if (currCatchedCount >= MaxCatchedCount)
        {
            return false;
        }
        currCatchedCount++;
        return true;
    }
    public void UnCatch()
    {
        currCatchedCount = 0;
    }
    public Vector2 GetRandomCatchPos()
    {


        // Picks a point on the top edge of CollisionArea, with offset and size used unscaled by
        // the transform. Example: size (4, 2) and offset (0, 0.5) give width 2 and height 1.5, so
        // x lies within ±1 of the collider's position and y is 1.5 above it.
        float width = CollisionArea.offset.x + CollisionArea.size.x / 2;
        float height = CollisionArea.offset.y + (CollisionArea.size.y / 2);
        return new Vector2(CollisionArea.transform.position.x + GetRandom(-width / 2, width / 2), CollisionArea.transform.position.y + height);
    }

}
