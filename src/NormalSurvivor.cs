/*
 * Survivor character driven by a four-state machine of Move, Idle, BeHit and Death, starting in
 * Move. Move walks the route from RouteManager toward _endPoint and switches to Idle near it. Idle
 * tracks the nearest enemy in range and plays a warning animation. GetHit sends Idle or Move into
 * BeHit or Death, and the end of the BeHit animation, seen through a Spine completion event,
 * returns to the state before it. MoveTo sets a new destination and wakes Idle or BeHit into Move.
 * States update only while readyToWork is set, but HP recovery runs every frame.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;
using AW.Protobuf;
using OBTETIA.Util;

public class NormalSurvivor: SurvivorBase
{
    SkeletonAnimation _animation;
    FSNSystem fsm;
    MoveState moveState;
    BeHitState beHitState;
    DeathState deathState;
    IdleState idleState;

    public string BeHitName = "BeHit";
    public string DeathName = "Death";
    public string IdleName = "Idle";

    public string PistolIdleName = "Pistol_Idle";
    public string PistolAttName = "Pistol_Att";

    public string DownName = "Down";
    public string MoveName = "Run";
    public string PistolReloadName = "Pistol_Reload";
    public string WarningName = "Warning";
    public string AttackEventName = "Event_Shoot";

    void Awake()
    {
        _type = SurvivorType.NORMAL_SURVIVOR;
    }
    // Use this for initialization
    void Start()
    {
        // The Spine component must be fetched before InitFSM, which subscribes to its events and
        // enters Move, whose entry sets an animation.
        _animation = GetComponent<SkeletonAnimation>();

        InitFSM();
    }

    // Update is called once per frame
    void Update()
    {
        HPRecovery();
        if (readyToWork)
        {
            fsm.CurrentState.DoUpdate();
        }

    }
    public override void Init(SurvivorData data)
    {
        base.Init(data);
        // These fixed stats overwrite whatever base.Init set. _posRange 1.0 makes Move switch to
        // Idle only at the very end of the last segment.
        _maxHP = 20;
        _hp = _maxHP;
        MinHP = _maxHP;
        _beHitTimer = 10.0f;
        _attRange = 15.0f;
        _damage = 3.0f;
        _posRange = 1.0f;
    }
    void FixedUpdate()
    {
    }
    void OnDestroy()
    {
        // Removing a new delegate for the same method detaches the handler added in InitFSM, since
        // delegates compare by target and method.
        _animation.AnimationState.Complete -= new Spine.AnimationState.TrackEntryDelegate(OnAnimationCompleted);
        _animation.AnimationState.Start -= new Spine.AnimationState.TrackEntryDelegate(OnAnimationStarted);
        fsm.CurrentState.DoDestroy();
    }

    public override void GetHit(float damage, DamageType damageType = DamageType.Scratch)
    {
        base.GetHit(damage, damageType);

        // The current state decides the reaction. Idle and Move go to Death when _isDeath is set
        // and to BeHit otherwise. BeHit only moves on to Death, so a hit during BeHit does not
        // restart the animation, and Death ignores hits.
        if (fsm.CurrentState.ID == StateID.S_Idle)
        {
            idleState.CheckTransitionToBeHit();
        }
        else if (fsm.CurrentState.ID == StateID.S_Move)
        {
            moveState.CheckTransitionToBeHit();
        }
        else if (fsm.CurrentState.ID == StateID.S_BeHit)
        {
            beHitState.CheckTransitionToBeHit();
        }
    }
    void OnAnimationCompleted(Spine.TrackEntry state)
    {
        //bei hit 動畫結束檢查是否結束攻擊
        if (state.animation.Name == BeHitName && fsm.CurrentState.ID == StateID.S_BeHit)
        {
            beHitState.CheckTransition();
        }
    }
    void OnAnimationStarted(Spine.TrackEntry state)
    {

    }
    protected void InitFSM()
    {
        fsm = new FSNSystem();

        moveState = new MoveState(this, 1.5f);
        beHitState = new BeHitState(this);
        deathState = new DeathState(this);


        idleState = new IdleState(this);
        // Move and Idle can go to BeHit, Death or each other, and BeHit can go to Idle, Move or
        // Death. Death has no transitions, so it is final.
        beHitState.AddTransition(Transition.S_NeedIdle, StateID.S_Idle);
        beHitState.AddTransition(Transition.S_NeedMove, StateID.S_Move);
        beHitState.AddTransition(Transition.S_NeedDeath, StateID.S_Death);

        moveState.AddTransition(Transition.S_BeHit, StateID.S_BeHit);
        moveState.AddTransition(Transition.S_NeedDeath, StateID.S_Death);
        moveState.AddTransition(Transition.S_NeedIdle, StateID.S_Idle);
        idleState.AddTransition(Transition.S_BeHit, StateID.S_BeHit);
        idleState.AddTransition(Transition.S_NeedDeath, StateID.S_Death);
        idleState.AddTransition(Transition.S_NeedMove, StateID.S_Move);
        fsm.AddState(moveState);
        fsm.AddState(beHitState);
        fsm.AddState(deathState);
        fsm.AddState(idleState);

        // Move's first entry reads _startPoint, so that point must already be set when this runs.
        fsm.Start(StateID.S_Move);

        //add animation event 

        _animation.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(OnAnimationCompleted);
        _animation.AnimationState.Start += new Spine.AnimationState.TrackEntryDelegate(OnAnimationStarted);
    }
    public override void MoveTo(int pointIndex)
    {
        // The old destination becomes the new start, and route point pointIndex becomes the
        // destination. From BeHit or Idle the survivor switches to Move; one already in Move
        // finishes its current segment and picks up the new _endPoint at its next FindWay.
        _startPoint = RouteManager.Instance.GetWayPointByIndex(routeIndex, _endPoint.number);
        _endPoint = RouteManager.Instance.GetWayPointByIndex(routeIndex, pointIndex);
        if (fsm.CurrentState.ID == StateID.S_BeHit)
        {
            beHitState.CheckTransitionToWalk();
        }
        else if (fsm.CurrentState.ID == StateID.S_Idle)
        {
            idleState.CheckTransitionToWalk();
        }
    }

    /// <summary>
    /// Walks node to node along the route. prevPos and nextPos bound the current segment, and
    /// reaching nextPos calls FindWay for the next one.
    /// </summary>
    internal class MoveState : FSMState
    {
        NormalSurvivor target;
        float speed;
        Transform prevPos, nextPos;

        float currDist;
        float acceleration;
        bool isDown;

        eightDirt currDirt = eightDirt.forward;

        public MoveState(NormalSurvivor target, float speed)
        {
            stateID = StateID.S_Move;
            this.target = target;
            this.speed = speed;
        }
        public override void DoBeforeEntering()
        {
            // On first entry only, both ends start at _startPoint so FindWay begins the path
            // there; later entries keep the segment and only refresh facing and animation.
            if (firstSet)
            {
                firstSet = false;
                isDown = false;
                acceleration = 0;
                target._animation.AnimationState.SetAnimation(0, target.MoveName, true);

                prevPos = target._startPoint.transform;
                nextPos = target._startPoint.transform;

                target.transform.position = prevPos.position; FindWay();
            }
            else
            {
                CheckDirt();
            }
        }
        public override void DoUpdate()
        {
            // The segment ends once the distance travelled from prevPos reaches the segment
            // length.
            if (Vector3.Distance(target.transform.position, prevPos.position) >= Vector3.Distance(nextPos.position, prevPos.position))
            {
                if (!FindWay())
                {
                    return;
                }
            }
            Move();
            CheckTransition();
        }
        private void Move()
        {
            if (isDown)
            {
                // Downward segments accelerate like a fall: speed starts at DataManager.V0 and
                // grows by DataManager.G per second.
                acceleration += DataManager.G * Time.deltaTime;
                target.transform.position += (nextPos.position - prevPos.position).normalized * acceleration * Time.deltaTime;
            }
            else
            {
                // Level segments move along the segment at 30 × currDist units per second.
                target.transform.position += (nextPos.position - prevPos.position).normalized * 30 * currDist * Time.deltaTime;
            }

        }
        private void CheckTransition()
        {
            // On the last segment only, Idle begins once the survivor has covered _posRange of it:
            // halfway at 0.5, the whole segment at 1.0.
            if (nextPos == target._endPoint.transform)
            {
                Vector3 transitionPoint = prevPos.position + (target._endPoint.transform.position - prevPos.position) * target._posRange;
                if (Vector3.Distance(target.transform.position, prevPos.position) >= Vector3.Distance(transitionPoint, prevPos.position))
                {
                    fsm.PerformTransition(Transition.S_NeedIdle);
                }
            }
        }
        public void CheckTransitionToBeHit()
        {
            if (target._isDeath)
            {
                fsm.PerformTransition(Transition.S_NeedDeath);
            }
            else
            {
                fsm.PerformTransition(Transition.S_BeHit);
            }
        }
        /// <summary>
        /// Asks RouteManager for a path from the reached node to _endPoint, takes its second node
        /// as the next target and snaps the survivor onto the reached node. currDist scales speed
        /// by the ratio of straight distance to the route's stored distance: speed 1.5, straight 4
        /// and stored 2 give 3, which Move turns into 90 units per second. A path of one node or
        /// fewer is logged and leaves nextPos unchanged.
        /// </summary>
        private bool FindWay()
        {
            prevPos = nextPos;

            List<GameObject> way = null;

            way = RouteManager.Instance.FindWay(target.routeIndex, prevPos.gameObject, target._endPoint.gameObject);


            if (way.Count <= 1)
            {
                OBTETIA_Debug.LogError("findway fault!");
            }
            else
            {
                target.transform.position = nextPos.position;
                nextPos = way[1].transform;
                target._startPoint = prevPos.GetComponent<RoutePoint>();
                float pointDist = way[0].GetComponent<RoutePoint>().GetDistByPoint(nextPos.GetComponent<RoutePoint>());

                currDist = speed * (Vector3.Distance(prevPos.position, nextPos.position) / pointDist);
            }
            CheckDirt();
            return true;
        }

        private void CheckDirt()
        {
            // Maps the segment angle from Tools.Angle_360 to one of four directions: (-90, 75] is
            // back, (75, 90] bottomBack, (90, 105] bottomForward and anything else forward. Back
            // cases flip the skeleton, and the two bottom cases play Down and switch Move to
            // falling speed. The other enum cases are never produced here.
            float angle = Tools.Angle_360(prevPos.position, nextPos.position);
            if (angle > -90 && angle <= 75)
            {
                target.currDirt = eightDirt.back;
            }
            else if (angle > 75 && angle <= 90)
            {
                target.currDirt = eightDirt.bottomBack;
            }
            else if (angle > 90 && angle <= 105)
            {
                target.currDirt = eightDirt.bottomForward;
            }
            else
            {
                target.currDirt = eightDirt.forward;
            }
            // Reset so a level segment does not inherit fall speed; the falling cases set it back
            // to V0.
            acceleration = 0;
            switch (target.currDirt)
            {
                case eightDirt.forward:
                    {
                        if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                        {
                            target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                        }
                        target._animation.skeleton.flipX = false;
                        target._animation.timeScale = 1;
                        isDown = false;
                    }
                    break;
                case eightDirt.upperForward:
                    {
                    }
                    break;
                case eightDirt.up:
                    {

                    }
                    break;
                case eightDirt.upperBack:
                    {

                    }
                    break;
                case eightDirt.back:
                    {
                        if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                        {
                            target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                        }
                        target._animation.skeleton.flipX = true;
                        target._animation.timeScale = 1;
                        isDown = false;
                    }
                    break;
                case eightDirt.bottomBack:
                    {
                        if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        {
                            target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                        }
                        target._animation.skeleton.flipX = true;
                        target._animation.timeScale = 1;
                        acceleration = DataManager.V0;
                        isDown = true;
                    }
                    break;
                case eightDirt.down:
                    {
                        if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        {
                            target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                        }
                        target._animation.timeScale = 1;
                        acceleration = DataManager.V0;
                        isDown = true;
                    }
                    break;
                case eightDirt.bottomForward:
                    {
                        if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        {
                            target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                        }
                        target._animation.skeleton.flipX = false;
                        target._animation.timeScale = 1;
                        acceleration = DataManager.V0;
                        isDown = true;
                    }
                    break;
                default:
                    OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }
        }
    }
    internal class DeathState : FSMState
    {
        NormalSurvivor target;

        public DeathState(NormalSurvivor target)
        {
            stateID = StateID.S_Death;
            this.target = target;
        }
        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1;
            // Plays Death once on track 1, apart from the track-0 animations, and reports the
            // death to SurvivorMananger.
            target._animation.AnimationState.SetAnimation(1, target.DeathName, false);

            SurvivorMananger.Instance.SurvivorDeath(target);
        }
        public override void DoUpdate()
        {
        }

    }
    /// <summary>
    /// Stands at the destination watching for enemies; targetEnemy persists across frames and is
    /// cleared whenever the enemy dies or leaves reach.
    /// </summary>
    internal class IdleState : FSMState
    {
        NormalSurvivor target;
        EnemyBase targetEnemy;

        public IdleState(NormalSurvivor target)
        {
            stateID = StateID.S_Idle;
            this.target = target;
        }
        public override void DoBeforeEntering()
        {
            if (firstSet)
            {
                firstSet = false;
            }
            target._animation.AnimationState.TimeScale = 1;
            // Back to full speed after the hit reaction's 0.8.
            target._animation.timeScale = 1;
            target._animation.AnimationState.SetAnimation(0, target.IdleName, true);
        }
        public override void DoUpdate()
        {

            // Without a live target, it loops Idle and searches each frame for the nearest enemy
            // within _attRange of the shoot point.
            if (targetEnemy == null || targetEnemy.IsDeath)
            {
                target._animation.AnimationState.TimeScale =  1;
                if (target._animation.AnimationState.GetCurrent(0).animation.name != target.IdleName)
                {
                    target._animation.AnimationState.SetAnimation(0, target.IdleName, true);
                }

                FindTargetEnemy();
            }
            else
            {
                // Faces the enemy by flipping the skeleton when the enemy is to the left.
                if (targetEnemy.transform.position.x - target.transform.position.x < 0)
                {
                    target._animation.skeleton.flipX = true;
                }
                else
                {
                    target._animation.skeleton.flipX = false;
                }
                // The target is kept only while the shoot point's height lies between the enemy's
                // foot and head points and its weight centre is within _attRange. Otherwise it is
                // dropped, and a new search runs on the next frame.
                if (target._shootPoint.position.y > targetEnemy.FootPoint.position.y
                      && target._shootPoint.position.y < targetEnemy.HeadPoint.position.y)
                {
                    target._animation.AnimationState.TimeScale = 1;
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.WarningName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.WarningName, true);
                    }
                }
                else
                {
                    targetEnemy = null;
                    return;
                }

                if (Vector3.Distance(target._shootPoint.position, targetEnemy.WeightCenter.position) > target._attRange)
                {
                    targetEnemy = null;
                    return;
                }
            }
        }
        private void FindTargetEnemy()
        {
            targetEnemy = EnemyManager.Instance.FindNearlyEnemy(target._shootPoint.position, target._attRange);
        }
        public void CheckTransitionToBeHit()
        {
            if (target._isDeath)
            {
                fsm.PerformTransition(Transition.S_NeedDeath);
            }
            else
            {
                fsm.PerformTransition(Transition.S_BeHit);
            }
        }
        public void CheckTransitionToWalk()
        {
            fsm.PerformTransition(Transition.S_NeedMove);
        }
    }
    internal class BeHitState : FSMState
    {
        NormalSurvivor target;
        public BeHitState(NormalSurvivor target)
        {
            stateID = StateID.S_BeHit;
            this.target = target;
        }
        public override void DoBeforeEntering()
        {
            // The hit animation plays once, and its completion event calls CheckTransition.
            target._animation.timeScale = 0.8f;
            target._animation.AnimationState.SetAnimation(0, target.BeHitName, false);
        }
        public void CheckTransition()
        {
            // Returns to whichever state came before BeHit; any other earlier state is only
            // logged, leaving the survivor in BeHit.
            switch (target.fsm.PreState)
            {
                case StateID.S_Idle:
                    fsm.PerformTransition(Transition.S_NeedIdle);
                    break;
                case StateID.S_Move:
                    fsm.PerformTransition(Transition.S_NeedMove);
                    break;
                default:
                    OBTETIA_Debug.LogError(target.fsm.PreState.ToString() + "changeError");
                    break;
            }
        }
        public void CheckTransitionToBeHit()
        {
            if (target._isDeath)
            {
                fsm.PerformTransition(Transition.S_NeedDeath);
            }
        }

        /// <summary>
        /// Called from MoveTo to cut the hit reaction short and resume walking.
        /// </summary>
        public void CheckTransitionToWalk()
        {
            fsm.PerformTransition(Transition.S_NeedMove);
        }
        public override void DoUpdate()
        {

        }
    }
}
