/*
 * A running zombie enemy whose behaviour is a finite-state machine with move, attack, death and
 * idle states. Each state is a nested class that holds a reference to the zombie and reads and
 * writes its shared fields: route points, currDist, acceleration, isDown, _hitTarget and the Spine
 * animation. Init picks a random skin and sets the hit values and attack range. Start builds the
 * machine and hooks the Spine callbacks, and Update ticks the current state only once readyToWork
 * is set. Moving follows route points toward the nearest survivor; attacking deals damage on an
 * animation event; dying picks a clip by the last body part hit.
 */
using UnityEngine;
using Spine.Unity;
/// <summary>
/// 小跑的僵尸
/// </summary>
public class RunnerZombie : EnemyBase
{
    /// <summary>
    /// Created by InitFSM from Start. Update, OnDestroy and OnAnimationCompleted all go through it.
    /// </summary>
    private FSNSystem fsm;

    /// <summary>
    /// 受击目标
    /// </summary>
    SurvivorBase _hitTarget;

    #region 状态和动画名

    private MoveState moveState;
    private AttState attState;
    private DeathState deathState;
    private IdleState idleState;

    private string KnifeDieName = "Death_Head";
    private string GunDieName = "Death_Normal";
    private string BombDieBackName = "Death_BoomBack";
    private string BombDieFrontName = "Death_BoomFront";
    /// <summary>
    /// Same clip as MoveName, so entering idle plays the run clip once without looping.
    /// </summary>
    private string IdleName = "Run";
    private string DownName = "Down";
    private string MoveName = "Run";
    /// <summary>
    /// OnAnimationCompleted compares against this name, so only this clip's completion can end an
    /// attack.
    /// </summary>
    private string AttName = "Attack2";
    private string Att2Name = "Attack1";
    private string Burning = "Burning";

    /// <summary>
    /// AttState.Att deals damage only on Spine events with this name, so damage timing comes from
    /// the clip's keyed events.
    /// </summary>
    private string AttackEventName = "Event_Att";

    /// <summary>
    /// Skins for typeSet 0 and 1. DeathState swaps to the burned variant below for the matching
    /// _skinType.
    /// </summary>
    private string NormalRunnerSkinName = "ZombieWoman";
    private string WaitressRunnerSkinName = "ZombieWomanWaitress";

    private string NormalRunnerBurnedSkinName = "ZombieWomanBurned";
    private string WaitressRunnerBurnedSkinName = "ZombieWomanWaitressBurned";
    #endregion


    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(ItemData data, EnemyData enemyData,bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        // The caller's typeSet is replaced by a random 0 or 1 (the integer Random.Range excludes
        // its upper bound). baseOrderCount is likewise always passed on as 0.
        typeSet = Random.Range(0, 2);
        base.Init(data, enemyData, needMove, typeSet, 0);
        if (typeSet == 0)
        {
            SetSkinByName(NormalRunnerSkinName);
        }
        else if(typeSet == 1)
        {
            SetSkinByName(WaitressRunnerSkinName);
        }
        startPos = RouteManager.Instance.GetPointByIndex(routeIndex, data.startIndex);

        // Per-part hit values: head 4, arms and legs 0.8, body 1.
        _bodyHitRate = 1f;
        _ArmHitRate = 0.8f;
        _LegHitRate = 0.8f;
        _HeadHitRate = 4f;

        // _attRange is the catch radius MoveState passes to CheckCatch to start an attack.
        // MaxAttackRange is the distance beyond which an attack event does no damage and the
        // attack ends. Both are 3.
        _attRange = 3f;
        MaxAttackRange = 3f;
    }
    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        InitFSM();

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until readyToWork is set, which also keeps Update from reaching fsm before
        // use.
        if (!readyToWork)
        {
            return;
        }

        fsm.CurrentState.DoUpdate();
    }

    private void FixedUpdate()
    {

    }

    private void OnDestroy()
    {
        // Removes the handlers added in InitFSM. DoDestroy then lets the current state drop its
        // own handlers, such as AttState's event hook.
        _animation.AnimationState.Complete -= OnAnimationCompleted;
        _animation.AnimationState.Start -= OnAnimationStarted;

        fsm.CurrentState.DoDestroy();
    }

    /// <summary>
    /// 动画执行完成回调
    /// </summary>
    private void OnAnimationCompleted(Spine.TrackEntry state)
    {
       // Spine raises Complete at the end of every loop of the looping attack clip, so the range
       // and death check runs once per swing.
       if(state.animation.Name == AttName && fsm.CurrentState.ID == StateID.Z_Attack)
        {
            attState.CheckTransitionToWalk();
        }



    }

    private void OnAnimationStarted(Spine.TrackEntry state)
    {
    }

    #region 初始化状态机
    /// <summary>
    /// 初始化状态机
    /// </summary>
    protected void InitFSM()
    {
        // States are created, given their transitions and registered before Start(Z_Move) enters
        // the first state.
        fsm = new FSNSystem(); //Create the FSM

        //Create the states
        moveState = new MoveState(this, _speed);
        // MoveState copies _speed here, so later changes to _speed do not reach movement.
        attState = new AttState(this);
        deathState = new DeathState(this);
        idleState = new IdleState(this);


        //Add the transitions to each states
        moveState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        moveState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        attState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        attState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        // Idle and death get no outgoing transitions, so once in either state the machine stays
        // there.
        moveState.AddTransition(Transition.Z_CantFindTarget,StateID.Z_Idle);

        //Add the states to the FSM
        fsm.AddState(moveState);
        fsm.AddState(attState);
        fsm.AddState(deathState);
        fsm.AddState(idleState);

        //Start FSM
        fsm.Start(StateID.Z_Move);

        // Removed again in OnDestroy.
        _animation.AnimationState.Complete += OnAnimationCompleted;
        _animation.AnimationState.Start += OnAnimationStarted;
    }
    #endregion

    #region 移动状态
    /// <summary>
    /// 移动状态
    /// </summary>
    internal class MoveState : FSMState
    {
        /// <summary>
        /// Back-reference used to read and write the zombie's movement and animation fields.
        /// </summary>
        private RunnerZombie target;

        /// <summary>
        /// 速度
        /// </summary>
        private float speed;
        /// <summary>
        /// 构造方法
        /// </summary>
        public MoveState(RunnerZombie target, float speed)
        {
            // The entry with this ID is the one the Z_Move transitions point to.
            stateID = StateID.Z_Move;
            this.target = target;
            this.speed = speed;
        }

        /// <summary>
        /// 进入本状态之前执行本方法
        /// </summary>
        public override void DoBeforeEntering()
        {
            // The first entry snaps the zombie to the start point, plays the run clip, plans a
            // path and plays a cry. Later entries, coming back from attack, only redo the facing.
            if (firstSet)
            {
                firstSet = false;
                target.isDown = false;
                target.acceleration = 0f;

                // prevPos and nextPos both start at the spawn point, so FindWay's first step
                // treats the spawn as the reached point.
                target.transform.position = target.startPos.position;
                target.prevPos = target.startPos;
                target.nextPos = target.startPos;

                target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                FindWay();

                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieCry, -1), target.transform.position, false);
            }
            else
            {
                CheckDirt();
            }

        }

        /// <summary>
        /// 固定帧数更新
        /// </summary>
        public override void DoUpdate()
        {
            // A segment is finished once the distance from prevPos reaches the segment length.
            // Example: prev (0,0), next (4,0); at x = 4.1, 4.1 ≥ 4, so the next segment is
            // planned.
            if (Vector3.Distance(target.transform.position, target.prevPos.position) >= Vector3.Distance(target.nextPos.position, target.prevPos.position))
            {
                // A false result means the machine has already switched to idle, so movement and
                // the transition check are skipped this frame.
                if (!FindWay())
                {
                    return;
                }
            }

            Move();

            CheckTransition();
        }
        /// <summary>
        /// 移动
        /// </summary>
        private void Move()
        {
            // On downward segments the speed starts at the V0 set by CheckDirt and grows by G each
            // second. Level segments use the constant currDist as speed.
            if(target.isDown)
            {
                target.acceleration += DataManager.G * Time.deltaTime;
                target.transform.position += (target.nextPos.position - target.prevPos.position).normalized * target.acceleration * Time.deltaTime;
            }
            else
            {
                target.transform.position += (target.nextPos.position - target.prevPos.position).normalized * target.currDist * Time.deltaTime;
            }
        }
        /// <summary>
        /// 自身切状态逻辑
        /// </summary>
        private void CheckTransition()
        {
            //找到最近距离
            target._hitTarget = SurvivorMananger.Instance.CheckCatch(target._attRange, target.transform.position);
            // Health is checked before the catch result, so death takes priority over attacking.
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
            else if (target._hitTarget != null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to att");
                fsm.PerformTransition(Transition.Z_NeedAttack);
            }
        }

        /// <summary>
        /// 寻路
        /// </summary>
        private bool FindWay()
        {
            // The point just reached becomes the segment start. The nearest survivor is then
            // re-chosen every segment and FindRoute gives a pair of route points for it.
            target.prevPos = target.nextPos;
            target._hitTarget = SurvivorMananger.Instance.GetNearlySurvivor(target.transform.position);
            var list = SurvivorMananger.Instance.FindRoute(target._hitTarget);

            // With neither point available there is no reachable target, so the zombie goes idle.
            if (list[0] == null && list[1] == null)
            {
                fsm.PerformTransition(Transition.Z_CantFindTarget);
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to idel");
                return false;
            }

            // If the zombie already stands on the first point of the pair, it heads for the
            // second; otherwise it heads for the first.
            if (target.nextPos.GetComponent<RoutePoint>().number == list[0].transform.GetComponent<RoutePoint>().number)
            {
                target.finalPos = list[1].transform;
            }
            else
            {
                target.finalPos = list[0].transform;
            }

            // way[0] is the starting point, and way[1] becomes the next point.
            var way = RouteManager.Instance.FindWay(target.routeIndex, target.prevPos.gameObject, target.finalPos.gameObject);

            // With fewer than two points nextPos stays equal to prevPos, so the zero-length
            // segment triggers another search on the next frame.
            if (way.Count <= 1)
            {
                OBTETIA.Util.OBTETIA_Debug.LogError("findway fault!");
            }
            else
            {
                // Snapping to the reached point removes the overshoot from the last frame's step.
                target.transform.position = target.nextPos.position;
                target.nextPos = way[1].transform;

                float totalDist = way[0].GetComponent<RoutePoint>().GetDistByPoint(target.nextPos.GetComponent<RoutePoint>());
                // Speed is scaled by the straight distance over the distance the route point
                // reports. Example: speed 2, straight 3, reported 6 gives currDist 1 unit per
                // second.
                target.currDist = this.speed * (Vector3.Distance(target.prevPos.position, target.nextPos.position) / totalDist);
            }

            // Facing and animation are recomputed for every new segment.
            CheckDirt();

            return true;
        }

        private void CheckDirt()
        {
            // Bands of the segment's angle: (-90, 75] is back, (75, 90] is bottomBack, (90, 105]
            // is bottomForward, and anything else is forward.
            float angle = OBTETIA.Util.Tools.Angle_360(target.prevPos.position, target.nextPos.position);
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

            // Reset here; only the downward cases below set a starting speed.
            target.acceleration = 0;
            switch (target.currDirt)
            {
                case eightDirt.forward:
                    // The clip is only restarted when it changes, so the looping run continues
                    // across segments.
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    }
                    target._animation.skeleton.flipX = false;
                    // Playback speed follows movement speed. Example: currDist 2.5 gives timeScale
                    // 1.0.
                    target._animation.timeScale = 1 * target.currDist * 0.4f;

                    target.isDown = false;

                    break;
                // The bands above only produce forward, back, bottomBack and bottomForward, so
                // these cases change nothing.
                case eightDirt.upperForward:

                    break;
                case eightDirt.up:

                    break;
                case eightDirt.upperBack:

                    break;
                case eightDirt.back:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    }
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1 * target.currDist * 0.4f;

                    target.isDown = false;
                    break;
                case eightDirt.bottomBack:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.skeleton.flipX = true;
                    // Falling uses normal playback speed, unlike the speed-scaled run.
                    target._animation.timeScale = 1;

                    // Gives Move's accelerating branch its starting speed.
                    target.acceleration = DataManager.V0;
                    target.isDown = true;

                    break;
                case eightDirt.down:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.timeScale = 1;

                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;

                case eightDirt.bottomForward:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.skeleton.flipX = false;
                    target._animation.timeScale = 1;

                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;

                default:
                    OBTETIA.Util.OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }

        }


    }
    #endregion

    #region 攻击
    /// <summary>
    /// 攻击
    /// </summary>
    internal class AttState : FSMState
    {
        /// <summary>
        /// Back-reference to the zombie whose target, range and damage are used.
        /// </summary>
        private RunnerZombie target;

        public AttState(RunnerZombie target)
        {
            stateID = StateID.Z_Attack;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // Subscribed on entry and removed on leaving or destruction, so damage only happens
            // while this state is active.
            target._animation.state.Event += Att;
            target._animation.timeScale = 0.7f;

            // Looping attack clip. Each loop's completion calls CheckTransitionToWalk through
            // OnAnimationCompleted.
            target._animation.AnimationState.SetAnimation(0, target.AttName, true);
        }

        /// <summary>
        /// 固定帧数更新
        /// </summary>
        public override void DoUpdate()
        {
            CheckTransition();
        }
        /// <summary>
        /// 攻击
        /// </summary>
        public void Att(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (e.Data.Name == target.AttackEventName)
            {

                // A target that has moved beyond MaxAttackRange takes no damage from this swing.
                if (Vector3.Distance(target.transform.position, target._hitTarget.transform.position) > target.MaxAttackRange)
                {
                    return;
                }
                target._hitTarget.GetHit(target._damage, DamageType.Scratch);

            }
        }

        public void CheckTransitionToWalk()
        {
         
            // Checked only at the end of each swing, so the zombie finishes the current swing even
            // if the target leaves mid-clip.
            if (target._hitTarget.IsDeath)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
            else if (Vector3.Distance(target.transform.position, target._hitTarget.transform.position) > target.MaxAttackRange)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
        }

        /// <summary>
        /// 转态切换逻辑
        /// </summary>
        public void CheckTransition()
        {
            // Runs every frame, so death interrupts a swing at once.
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
        }

        public override void DoBeforeLeaving()
        {
            target._animation.state.Event -= Att;
        }

        public override void DoDestroy()
        {
            target._animation.state.Event -= Att;
        }
    }
    #endregion

    /// <summary>
    /// 死亡状态
    /// </summary>
    internal class DeathState : FSMState
    {
        /// <summary>
        /// Back-reference to the dying zombie.
        /// </summary>
        private RunnerZombie target;
        /// <summary>
        /// 是否已燃烧
        /// </summary>
        private bool isBurning;
        /// <summary>
        /// 燃烧移动方向
        /// </summary>
        private Vector3 firstPoint;
        /// <summary>
        /// A burning zombie runs back and forth between these two points, taken from its current
        /// segment.
        /// </summary>
        private Vector3 secondPoint;

        /// <summary>
        /// 改变方向的间隔
        /// </summary>
        private float changeDirctTimer;
        /// <summary>
        /// A random interval after which the run direction flips even if the end point has not been
        /// reached.
        /// </summary>
        private float changeDirctTime;

        /// <summary>
        /// 死亡状态
        /// </summary>
        public DeathState(RunnerZombie target)
        {
            stateID = StateID.Z_Death;
            this.target = target;
        }

        /// <summary>
        /// 进入本状态之前执行本方法
        /// </summary>
        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1;
            isBurning = false;

            // The body is removed 5 s after death, plus the burn time when burning.
            float cleanTime = 5f;
            // The last body part hit chooses the death clip; anything not listed uses the gun
            // death.
            switch (target._finalBehitPart)
            {
                case EnemyHitType.HEADSHOOT:
                    // Tracks are cleared first for a headshot; the other cases only replace track
                    // 0.
                    target._animation.AnimationState.ClearTracks();
                    target._animation.AnimationState.SetAnimation(0, target.KnifeDieName, false);
                    break;
                case EnemyHitType.BOOMRIGHT:
                    target._animation.AnimationState.SetAnimation(0, target.BombDieFrontName, false);
                    break;
                case EnemyHitType.BURNING:
                    target._animation.AnimationState.SetAnimation(0, target.Burning, true);
                    isBurning = true;

                    // Movement goes toward firstPoint, so Index 0 runs toward nextPos and Index 1
                    // back toward prevPos.
                    int Index = Random.Range(0, 2);
                    // The burn is stretched by 0–20%. Example: 4 s becomes 4 to 4.8 s.
                    target._burningTime *= Random.Range(1f, 1.2f);
                    cleanTime += target._burningTime;

                    firstPoint = Index == 0 ? target.nextPos.position : target.prevPos.position;
                    secondPoint = Index == 0 ? target.prevPos.position : target.nextPos.position;

                    changeDirctTimer = 0f;
                    changeDirctTime = Random.Range(2f, 3f);

                    ParticlesManager.Instance.CreateParticleWithChangeOrder(ParticlesManager.Burning,target.WeightCenter.position ,target.gameObject, 10f, target.WeightPart);

                    // _skinType 0 selects the normal burned skin; any other value selects the
                    // waitress one.
                    target.SetSkinByName(target._skinType == 0 ? target.NormalRunnerBurnedSkinName : target.WaitressRunnerBurnedSkinName);

                    CheckDirt();
                    break;
                case EnemyHitType.BOOMLEFT:
                    target._animation.AnimationState.SetAnimation(0, target.BombDieBackName, false);
                    break;
                default:
                    target._animation.AnimationState.SetAnimation(0, target.GunDieName, false);
                    break;
            }


            Object.Destroy(target.gameObject, cleanTime);

            // The manager is told of the death at once, even while the body is still burning and
            // moving.
            EnemyManager.Instance.EnemyDeath(target,false);
        }

        /// <summary>
        /// 固定帧数更新
        /// </summary>
        public override void DoUpdate()
        {
            if (isBurning)
            {
                // When the burn time is used up, the gun death clip plays once and the wandering
                // stops.
                target._burningTimer += Time.deltaTime;
                if(target._burningTimer >= target._burningTime)
                {
                    isBurning = false;
                    target._animation.AnimationState.SetAnimation(0, target.GunDieName, false);
                }

                Move();
            }
        }

        private void Move()
        {
            // isDown is only cleared by forward or back facings, so a value left over from the
            // move state keeps the body still.
            if (target.isDown)
            {

            }
            else
            {
                changeDirctTimer += Time.deltaTime;

                // The direction flips once the body has gone a full segment length from
                // secondPoint, that is reached firstPoint, or when the interval expires.
                if (Vector3.Distance(target.transform.position, secondPoint) >= Vector3.Distance(firstPoint, secondPoint) || changeDirctTimer >= changeDirctTime)
                {
                    Vector3 temp = firstPoint;
                    firstPoint = secondPoint;
                    secondPoint = temp;

                    CheckDirt();

                    changeDirctTimer = 0f;
                    // Later intervals are 1.8–3 s, against 2–3 s for the first one.
                    changeDirctTime = Random.Range(1.8f, 3f);
                }

                // Moves from secondPoint toward firstPoint at 1.5 times the walking speed.
                target.transform.position += (firstPoint - secondPoint).normalized * target.currDist * Time.deltaTime * 1.5f;
            }
        }
        private void CheckDirt()
        {
            // Uses the same angle bands as MoveState, measured along the current run direction.
            float angle = OBTETIA.Util.Tools.Angle_360(secondPoint, firstPoint);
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

            target.acceleration = 0;
            switch (target.currDirt)
            {
                case eightDirt.forward:

                    target._animation.skeleton.flipX = false;
                    // The 0.6 factor plays the burning run faster than the 0.4 used while walking.
                    target._animation.timeScale = 1 * target.currDist * 0.6f;

                    target.isDown = false;

                    break;
                case eightDirt.upperForward:

                    break;
                case eightDirt.up:

                    break;
                case eightDirt.upperBack:

                    break;
                case eightDirt.back:

                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1 * target.currDist * 0.6f;

                    target.isDown = false;
                    break;
                // Downward facings change neither the flip nor isDown here.
                case eightDirt.bottomBack:

                    break;
                case eightDirt.down:

                    break;

                case eightDirt.bottomForward:

                    break;

                default:
                    OBTETIA.Util.OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }

        }
    }
    #region 空闲
    /// <summary>
    /// 空闲
    /// </summary>
    internal class IdleState : FSMState
    {
        /// <summary>
        /// 目标
        /// </summary>
        private RunnerZombie target;

        public IdleState(RunnerZombie target)
        {
            // Registered but never left, since InitFSM adds no transitions from idle.
            stateID = StateID.Z_Idle;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // Plays the run clip once without looping, so the zombie stops animating when it ends.
            target._animation.AnimationState.SetAnimation(0, target.IdleName, false);
        }

        /// <summary>
        /// 固定帧数更新
        /// </summary>
        public override void DoUpdate()
        {
           
        }
    }
    #endregion
}
