/*
 * Runs a tutorial state machine. Each guidance step has a Check that decides whether to begin, a
 * Start that sets currNoviceGuidanceState and asks UIManager or GameUIManager to show the step,
 * and an End that hides it through Reset. gameSenceBG records which UI showed the step, so Reset
 * hides it there. Update watches the shop menu: with no step active it may begin the start-game
 * step, and during that step it ends it when the start button goes away or is really active
 * without a forced map button. Of the Check methods, only LevelUpCheck can return true, when it
 * began a step.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoviceGuidanceManager : UnityAllScenesSingleton<NoviceGuidanceManager>
{
    /// <summary>
    /// Reset sets this back to DONT_NEED, which Update and StartGameCheck treat as no step active.
    /// </summary>
    private NoviceGuidanceState currNoviceGuidanceState;
    // 是否结束后关联的是游戏背景底板
    private bool gameSenceBG;

    public NoviceGuidanceState GetCurrState()
    {
        return currNoviceGuidanceState;
    }

    public override void Awake()
    {
        base.Awake();
    }
    private void Start()
    {

    }
    void Update()
    {
        switch (currNoviceGuidanceState)
        {
            case NoviceGuidanceState.DONT_NEED:
                // Polled every frame while idle; StartGameCheck repeats the flag and level checks
                // before showing anything.
                if (UIManager.Instance != null && UIManager.Instance.ShopMenu != null && UIManager.Instance.ShopMenu.gameObject.active && UIManager.Instance.GetStartButtonActive())
                {
                    StartGameCheck();
                }
                break;
            case NoviceGuidanceState.BUY_GUN:
                break;
            case NoviceGuidanceState.FAST_SHOOT:
                break;
            case NoviceGuidanceState.TAP_PROP:
                break;
            case NoviceGuidanceState.TAP_PROP2:
                break;
            case NoviceGuidanceState.LEVEL_UP:
                break;
            case NoviceGuidanceState.START_GAME:
                if (UIManager.Instance != null && UIManager.Instance.ShopMenu != null)
                {
                    // Either condition ends the step: the menu or its start button has gone, or
                    // the button is really active and no map button is being forced.
                    if (!UIManager.Instance.ShopMenu.gameObject.active || !UIManager.Instance.GetStartButtonActive())
                    {
                        StartGameEnd();
                    }
                    else if (UIManager.Instance.ShopMenu.gameObject.active && UIManager.Instance.ShopMenu.GetStartButtonRealActive() && !UIManager.Instance.ShopMenu.GetforceMapButton())
                    {
                        StartGameEnd();
                    }
                }
                break;


            default:
                break;
        }
    }



    //释放掉上一个引导
    private void Reset()
    {
        // 判定方位
        if (!gameSenceBG)
        {
            UIManager.Instance.HideNoviceGuidance();
        }
        else if (GameUIManager.Instance != null)
        {
            GameUIManager.Instance.HideNoviceGuidance();
        }
        //重置
        currNoviceGuidanceState = NoviceGuidanceState.DONT_NEED;
    }

    //只给游戏内使用
    public void CheckGameSceneNG(int value, int value2)//游戏内NG  1.跑马灯 对应id2
    {
        // value is cast straight to a state, so callers' numbers must match the enum, and value2
        // is passed on as the step's display index. Both fast-shoot states run FastShootCheck,
        // which always sets FAST_SHOOT.
        switch ((NoviceGuidanceState)value)
        {
            case NoviceGuidanceState.FAST_SHOOT:
                FastShootCheck(value2);
                break;
            case NoviceGuidanceState.TAP_PROP:
                TapPropCheck(value2);
                break;
            case NoviceGuidanceState.TAP_PROP2:
                TapPropCheck2(value2);
                break;
            case NoviceGuidanceState.SLOW_FAST_SHOOT:
                FastShootCheck(value2);
                break;


            default:
                break;
        }
    }




    //买枪的步骤
    public bool BuyGunCheck()
    {
        // 回退到老版本
        if (!GlobalManager.Instance.ShowNG)
        {
            return false;
        }

        gameSenceBG = false;
        BuyGunStart();
        return false;
    }

    public void BuyGunStart()
    {
        currNoviceGuidanceState = NoviceGuidanceState.BUY_GUN;
        //打开新手引导界面
        UIManager.Instance.ShowNoviceGuidance(currNoviceGuidanceState, 1);
    }

    public void BuyGunEnd() //WeaponSceneManager.ScrollListButtonClick()调用
    {
        Reset();
    }







    //快速射击的步骤
    public bool FastShootCheck(int value)
    {
        //前提
        if (GameDataManager.Instance.currChooseLevel == GameDataManager.Instance.SelfData.MaxLevelCount + 1)
        {
            gameSenceBG = true;
            FastShootStart(value);
        }
        return false;
    }

    public void FastShootStart(int value)
    {
        currNoviceGuidanceState = NoviceGuidanceState.FAST_SHOOT;
        //打开新手引导界面
        GameUIManager.Instance.ShowNoviceGuidance(currNoviceGuidanceState, value);
    }

    public void FastShootEnd()
    {
        Reset();
    }
    //第一次吸收法术买法术的步骤
    public bool TapPropCheck(int value)
    {
        if (GameDataManager.Instance.currChooseLevel == GameDataManager.Instance.SelfData.MaxLevelCount + 1)
        {
            gameSenceBG = true;
            TapPropStart(value);
        }
        return false;
    }
    public void TapPropStart(int value)
    {
        currNoviceGuidanceState = NoviceGuidanceState.TAP_PROP;
        //打开新手引导界面
        GameUIManager.Instance.ShowNoviceGuidance(currNoviceGuidanceState, value);
    }
    public void TapPropEnd()
    {
        // Time scale is set back to 1 only when this step ends; ending other steps leaves it
        // unchanged.
        Time.timeScale = 1;
        Reset();
    }

    //第二次吸收法术买法术的步骤
    public bool TapPropCheck2(int value)
    {
        if (GameDataManager.Instance.currChooseLevel == GameDataManager.Instance.SelfData.MaxLevelCount + 1)
        {
            gameSenceBG = true;
            TapPropStart2(value);
        }
        return false;
    }
    public void TapPropStart2(int value)
    {
        currNoviceGuidanceState = NoviceGuidanceState.TAP_PROP2;
        //打开新手引导界面
        GameUIManager.Instance.ShowNoviceGuidance(currNoviceGuidanceState, value);
    }
    public void TapPropEnd2()
    {
        Reset();
    }

    //小于5关时强制引导Levelup
    public bool LevelUpCheck()
    {
        // 回退到老版本
        if (!GlobalManager.Instance.ShowNG)
        {
            return false;
        }
        // The level-up panel is hidden before the decision, whatever the outcome.
        UIManager.Instance.HidelEVELUp();
        //小于NGLESSTHANTOTALLEVELCOUNT 的引导
        if (GameDataManager.Instance.SelfData.MaxLevelCount <= DataManager.StartGameNGTotalLevelCount)
        {
            return this.CheckLevelStartUpByCoin();
        }
        else
        {
            // 先检查是否因为BUG导致一直没有显示引导
            if (GameManager.Instance.userFaultBefore)
            {
                return this.CheckLevelStartUpByCoin();
            }
            return false;
        }
    }
    /// <summary>
    /// Each list entry is an upgrade level, priced base plus step times level. Example: base 100,
    /// step 50 and levels [2, 0] give 200 and 100, so index 1 is chosen. Entries at
    /// MainLevelUpCount or above are skipped, and ties keep the earlier index because the test is
    /// strict.
    /// </summary>
    private bool CheckLevelStartUpByCoin()
    {
        //当前强化的枪械
        int Index = 0;
        // 当前使用的武器
        WeaponData currentUsingWeaponData = GameDataManager.Instance.GetWeaponDatazByID(GameDataManager.Instance.SelfData.ChooseWeapon, out Index);
        // 当前使用武器拥有的武器列表
        List<int> tempCurrentUsingWeaponListByID = GameDataManager.Instance.GetPlayerWeaponListByID(currentUsingWeaponData.ID);
        // 用于临时存放当前一次计算的强化等级
        int levelCounttemp;
        // 用于临时存放当前一次计算的强化等级的价格
        int levelPriceTemp;
        //杖的下标
        int mainWeaponIndex = 0;
        // 最小价格
        int minPrice = DataManager.MAXPRICE;
        int minIndex = -1;
        for (mainWeaponIndex = 0; mainWeaponIndex < tempCurrentUsingWeaponListByID.Count; mainWeaponIndex++)
        {
            levelCounttemp = tempCurrentUsingWeaponListByID[mainWeaponIndex];
            levelPriceTemp = currentUsingWeaponData.LevelUpBasePrice + currentUsingWeaponData.LevelUpBasePriceAddCount * levelCounttemp;
            // 强化等级已经满级，跳出
            if (levelCounttemp >= DataManager.MainLevelUpCount)
            {
                continue;
            }
            // 只保证起一个武器就可以了，不管能不能强化起来
            if (levelPriceTemp < minPrice)
            {
                minPrice = levelPriceTemp;
                minIndex = mainWeaponIndex;
            }
        }
        // 满足条件执行，否则下次GAMEOVER再执行
        if (GameDataManager.Instance.GetCoins() >= minPrice && minIndex >= 0) // minPrice为初始值，所以该条件也等价于没有一个强化按钮可以点，也等价于满级
        {
            // Reached only when the cheapest upgrade is affordable; otherwise false is returned
            // and nothing is shown.
            gameSenceBG = false;
            print(2222222);
            UserLevelManager.Instance.SetNGStartCount();
            LevelUpStart(minIndex);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 小于5关时强制引导Levelup
    /// </summary>
    public void LevelUpStart(int index)
    {
        currNoviceGuidanceState = NoviceGuidanceState.LEVEL_UP;
        UIManager.Instance.ShowNoviceGuidance(currNoviceGuidanceState, index);
    }
    public void LevelUpEnd()
    {
        // The state check means a stray call cannot cancel a different step.
        // A level-up bought while the step runs counts as one useful guidance.
        if (currNoviceGuidanceState == NoviceGuidanceState.LEVEL_UP)
        {
            UserLevelManager.Instance.SetBGUsefultCount();
            Reset();
        }
    }

    //小于5关时强制引导StartGame游戏
    public bool StartGameCheck()
    {
        // 回退到老版本
        if (!GlobalManager.Instance.ShowNG)
        {
            return false;
        }
        // Begins only when no other step is active, so it never overrides one.
        if (currNoviceGuidanceState == NoviceGuidanceState.DONT_NEED)
        {
            if (GameDataManager.Instance.SelfData.MaxLevelCount <= DataManager.StartGameNGTotalLevelCount)
            {
                gameSenceBG = false;
                StartGameStart();
            }
        }
        return false;
    }
    public void StartGameStart()
    {
        currNoviceGuidanceState = NoviceGuidanceState.START_GAME;
        //打开新手引导界面
        UIManager.Instance.ShowNoviceGuidance(currNoviceGuidanceState, 1);
    }
    public void StartGameEnd()
    {
        // The start panel is hidden on every call, but the state resets only if this step is
        // current.
        UIManager.Instance.HideStartNG();
        if (currNoviceGuidanceState == NoviceGuidanceState.START_GAME)
        {
            Reset();
        }
    }

    /// <summary>
    /// 强制换左手
    /// </summary>
    public void StartChangeLeft()
    {
        // No Check precedes this step, and gameSenceBG is left as the last step set it, so Reset
        // hides the step through whichever UI that value selects.
        currNoviceGuidanceState = NoviceGuidanceState.CHANGE_LEFT;
        //打开新手引导界面
        UIManager.Instance.ShowNoviceGuidance(NoviceGuidanceState.CHANGE_LEFT, 1);
    }
    public void ChangeLeftEnd()
    {
        if (currNoviceGuidanceState == NoviceGuidanceState.CHANGE_LEFT)
        {
            Reset();
        }
    }
}
