/*
 * Classifies the player from per-level shooting results and failures, keeps the counters in
 * GameDataManager, and turns them into difficulty multipliers and analytics events. Init loads
 * every counter and builds an 18-entry table of reference hit and headshot rates.
 * UserLevelStatistics, called with a finished level's results, updates the counters, runs the
 * primary or middle assessment by level range, updates failure streaks, saves once, and may send
 * analytics on a win. The multiplier methods return 1 unless the user group is 2, and otherwise
 * scale with _currFaultCountSub and the current class.
 */
using UnityEngine;
using OBTETIA.Util;
using System.Collections.Generic;
using System.Net;
using fastJSON;

/// <summary>
/// The two averages are compared directly against the hitRate and headShotRate passed to
/// UserLevelStatistics, so both must use the same scale.
/// </summary>
public class UserLevelReference
{
    public float HitRateAvg;
    public float HeadShotRateAvg;
    public UserLevelReference(float hit, float head)
    {
        HitRateAvg = hit;
        HeadShotRateAvg = head;
    }
}

public class UserLevelManager : MonoBehaviour {

    private static UserLevelManager _Instance;
	
    /// <summary>
    /// 玩家平均数值参考
    /// </summary>
    private List<UserLevelReference> _userAvgReferenceList;
    
    /// <summary>
    /// 累计命中率次数
    /// </summary>
    private int   _currHitRateCountSub;
    
    /// <summary>
    /// 累计头部命中次数
    /// </summary>
    private int   _currHeadShotRateCountSub;
    
    /// <summary>
    /// 累计失败次数
    /// </summary>
    private int   _currFaultCountSub;
    
    /// <summary>
    /// 累计购买金枪次数
    /// </summary>
    private int   _currGlodUseCountSub;


    /// <summary>
    /// 累计新手引导的有效计数
    /// </summary>
    private int _NGUsefulCount;

    /// <summary>
    /// 累计新手引导的开始次数
    /// </summary>
    private int _NGStartCount;


    /// <summary>
    /// 矫正关卡级别
    /// </summary>
    private int   _correctionLevel;
    /// <summary>
    /// 当前关卡失败次数
    /// </summary>
    private int   _faultCountInThisLevel;
    /// <summary>
    /// 连续失败关卡次数
    /// </summary>
    private int   _continuedFaultLevelCont;
    /// <summary>
    /// 之前合格的关卡
    /// </summary>
    private int   _prevLevelCont;

    /// <summary>
    /// 子弹发射总次数
    /// </summary>
    private int _totalShotCount;

    /// <summary>
   /// 子弹击中总数
   /// </summary>
    private int _totalHitCount;

    /// <summary>
    /// 子弹击中头部总数
    /// </summary>
    private int _totalHeadCount;

    /// <summary>
    /// 连续失败次数
    /// </summary>
    private int _faultCount;

    /// <summary>
    /// 玩家等级
    /// </summary>
    private UserLevel _userLevel;

    public static UserLevelManager Instance
    {
        get
        {
            if (null == _Instance)
            {
                // Logs an error and returns null when no instance has run Awake yet.
                OBTETIA_Debug.LogError("UserLevelManager havent init!!");
                return null;
            }

            return _Instance;
        }
    }

    /// <summary>
    /// 获取失败计数
    /// </summary>
    /// <returns></returns>
    public int GetFaultCount()
    {
        return _currFaultCountSub;
    }
    /// <summary>
    /// 设置失败计数
    /// </summary>
    /// <param name="i"></param>
    public void SetFailtCount(int i)
    {
        // Overwrites the counter that the difficulty multipliers use and saves at once.
        _currFaultCountSub = i;
        SaveUserLevelData();
    }
    /// <summary>
    /// 设置BG触发布位计数
    /// </summary>
    public void SetBGUsefultCount()
    {
        // Each increment is saved at once; together with _NGStartCount it gives the guidance
        // percentage sent by UserDataEventCheck.
        _NGUsefulCount++;
        SaveUserLevelData();

    }
    /// <summary>
    /// 设置BG启动布位计数
    /// </summary>
    public void SetNGStartCount()
    {
        _NGStartCount++;
        SaveUserLevelData();

    }

    /// <summary>
    /// 累计射击次数|击中次数|头部击中次数
    /// </summary>
    /// <param name="shotCount"></param>
    /// <param name="hitCount"></param>
    /// <param name="headCount"></param>
    public void UserDataStatustucs(int shotCount, int hitCount, int headCount)
    {
        Debug.Log("UserDataStatustucs shotCount:" + shotCount + " ,hitCount:" + hitCount + " ,headCount:" + headCount);
        // These totals only grow; they feed the hit and headshot percentages in UserDataEventCheck
        // and are stored by the next SaveUserLevelData, not here.
        _totalShotCount += shotCount;
        _totalHitCount += hitCount;
        _totalHeadCount += headCount;
    }

    /// <summary>
    /// 用于记录用户数据的指数
    /// </summary>
    /// <param name="hitRate"></param>
    /// <param name="headShotRate"></param>
    /// <param name="shotCount">射击次数</param>
    /// <param name="hitCount">射击步中次数</param>
    /// <param name="headCount">射击步中头部的次数</param>
    public void UserLevelStatistics(float hitRate, float headShotRate, bool isWin,int shotCount ,int hitCount,int headCount)
    {
        // Init must have run first, because it builds the reference list read below. The order is
        // counters, then assessment by level range, then ContinuedAssess, then one save, then
        // analytics on a win.
        UserDataStatustucs(shotCount, hitCount, headCount);
        Debug.Log("Level :" + UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel);
        Debug.Log("UserLevelStatistics hitRate:" + hitRate + " ,headShotRate:" + headShotRate + " ,isWin:" + isWin);
        int currChooseLevel = UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel;
        int index = currChooseLevel - 1;
        // Levels past the 18 table entries skip this comparison. A counter rises when the result
        // is under 90% of the reference: for level 4 the hit threshold is 85.1 × 0.9 = 76.59, so a
        // hitRate of 70 increments _currHitRateCountSub.
        if (currChooseLevel <= _userAvgReferenceList.Count)
        {
            float hitRateAvg = _userAvgReferenceList[index].HitRateAvg;
            float headShotRateAvg = _userAvgReferenceList[index].HeadShotRateAvg;
            if (hitRateAvg * 0.9f > hitRate)
            {
                _currHitRateCountSub++;
            }
            if (headShotRateAvg * 0.9f > headShotRate)
            {
                _currHeadShotRateCountSub++;
            }
        }

        // Counts the levels that ended while the coins on hand still covered the cheapest
        // available upgrade.
        if (CheckGoldUse())
        {
            _currGlodUseCountSub++;
        }

        // Levels up to PrimAssLevelCount reassign the class from the counters alone; levels above
        // it up to MidAssLevelCount refine it by gold use; higher levels leave the class as it is.
        if (currChooseLevel <= DataManager.PrimAssLevelCount)
        {
            PrimaryAssess();
        }

        if (currChooseLevel > DataManager.PrimAssLevelCount && currChooseLevel <= DataManager.MidAssLevelCount)
        {
            MiddleAssess();
        }

        ContinuedAssess(isWin);


        SaveUserLevelData();

        if (isWin)
        {
            UserDataEventCheck();
        }
    }

    /// <summary>
    /// 失败计数
    /// </summary>
    public int FaultCount
    {
        // Reads and writes _faultCount, a separate field from the _currFaultCountSub returned by
        // GetFaultCount and used by the multipliers.
        get { return _faultCount; }
        set { _faultCount = value; }
    }
    void Awake()
    {
        _Instance = this;
    }

	// Use this for initialization
	public void Init () {
        // Each counter is restored from the values GameDataManager holds, so the classification
        // continues from where it was last saved.
        _userLevel                      = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserLevel();
        _currHitRateCountSub            = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserHitRateCount();
        _currHeadShotRateCountSub       = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserHeadShotRateCount();
        _currFaultCountSub              = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserFaultCount();
        _currGlodUseCountSub            = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserGlodRateCount();
        _correctionLevel                = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserCorrectionLevel();
        _faultCountInThisLevel          = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserFaultCountInThisLevel();
        _continuedFaultLevelCont        = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserContinuedFaultLevelCont();
        _prevLevelCont                  = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserPrevLevelCont();
        _totalShotCount                 = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserTotalShotCount();
        _totalHitCount                  = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserTotalHitCount();
        _totalHeadCount                 = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserTotalHeadCount();
        _NGUsefulCount                  = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserNGUsefulCount();
        _NGStartCount                   = UnityAllScenesSingleton<GameDataManager>.Instance.GetUserNGStartCount();

         //根据不同的版本修改对应的关卡平均参考数值
         _userAvgReferenceList = new List<UserLevelReference>();
        // Entry n - 1 holds the reference for level n, matching index = currChooseLevel - 1 in
        // UserLevelStatistics.
        _userAvgReferenceList.Add(new UserLevelReference(66.6f, 21.3f));    //1
        _userAvgReferenceList.Add(new UserLevelReference(75.7f, 19.6f));    //2
        _userAvgReferenceList.Add(new UserLevelReference(75.1f, 16.4f));    //3
        _userAvgReferenceList.Add(new UserLevelReference(85.1f, 42.8f));    //4
        _userAvgReferenceList.Add(new UserLevelReference(83.9f, 46.8f));    //5
        _userAvgReferenceList.Add(new UserLevelReference(87.6f, 56.3f));    //6
        _userAvgReferenceList.Add(new UserLevelReference(80.7f, 35.2f));    //7
        _userAvgReferenceList.Add(new UserLevelReference(78.4f, 39.7f));    //8
        _userAvgReferenceList.Add(new UserLevelReference(88.1f, 47.7f));    //9

        _userAvgReferenceList.Add(new UserLevelReference(86.9f, 32.7f));    //10
        _userAvgReferenceList.Add(new UserLevelReference(84.8f, 46.6f));    //11
        _userAvgReferenceList.Add(new UserLevelReference(84.3f, 33.5f));    //12
        _userAvgReferenceList.Add(new UserLevelReference(87.2f, 36.4f));    //13
        _userAvgReferenceList.Add(new UserLevelReference(85.9f, 31.1f));    //14
        _userAvgReferenceList.Add(new UserLevelReference(82.7f, 27.9f));    //15
        _userAvgReferenceList.Add(new UserLevelReference(85.3f, 21.5f));    //16
        _userAvgReferenceList.Add(new UserLevelReference(75.1f, 24.0f));    //17
        _userAvgReferenceList.Add(new UserLevelReference(80.9f, 33.4f));    //18

        // A player who starts past the primary range while still NOT_A_PLAYER is moved to
        // NORMAL_PLAYER and saved, so MiddleAssess then treats them as a normal player.
        if (UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel > DataManager.PrimAssLevelCount &&  _userLevel == UserLevel.NOT_A_PLAYER)
        {
            _userLevel = UserLevel.NORMAL_PLAYER;
            SaveUserLevelData();
        }
    }

    private void SaveUserLevelData()
    {
        // Arguments are positional and all but the level are ints, so their order must match
        // SetUserLevelData's parameters exactly; a swap would still compile.
        UnityAllScenesSingleton<GameDataManager>.Instance.SetUserLevelData(
            _userLevel,
            _currHitRateCountSub,
            _currHeadShotRateCountSub,
            _currFaultCountSub,
            _currGlodUseCountSub,
            _correctionLevel,
            _faultCountInThisLevel,
            _continuedFaultLevelCont,
            _prevLevelCont,
            _totalShotCount,
            _totalHitCount,
            _totalHeadCount,
            _NGUsefulCount,
            _NGStartCount);
    }


    /// <summary>
    /// 检测是否购买了金枪
    /// </summary>
    private bool CheckGoldUse()
    {
        int index = 0;
        // index only satisfies the out parameter and is not read afterwards.
        WeaponData selfWeapon = UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon, out index);
        List<int> weaponLevels = UnityAllScenesSingleton<GameDataManager>.Instance.GetPlayerWeaponListByID(selfWeapon.ID);
        int itemLevel;
        int itemPrice;
        int num             = 0;
        int minLevelUpPrice = DataManager.MAXPRICE;
        int targetIndex     = -1;

        for (; num < weaponLevels.Count; num++)
        {
            itemLevel = weaponLevels[num];
            // The price grows linearly with the item's level: with base 100, step 50 and levels
            // [2, 0] the prices are 200 and 100, so item 1 at 100 is the cheapest.
            itemPrice = selfWeapon.LevelUpBasePrice + selfWeapon.LevelUpBasePriceAddCount * itemLevel;

            // Items at MainLevelUpCount or above are skipped; if every item is, targetIndex stays
            // -1 and the method returns false.
            if ((itemLevel >= DataManager.MainLevelUpCount))
                continue;

            if (itemPrice < minLevelUpPrice)
            {
                minLevelUpPrice = itemPrice;
                targetIndex = num;
            }
        }

        // True means the coins cover the cheapest upgrade, for example 150 coins against a minimum
        // of 100.
        if (UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins() >= minLevelUpPrice && targetIndex >= 0)
        {
            Debug.Log("没花钱");
            return true;
        }
        Debug.Log("花了钱");
        return false;
    }

    /// <summary>
    /// 初级评估
    /// </summary>
    private void PrimaryAssess()
    {
        // Both counters at their thresholds give NOT_A_PLAYER, only the headshot one gives
        // UNHEAD_PLAYER, only the hit one gives OLD_PLAYER, and neither gives NORMAL_PLAYER.
        if (_currHeadShotRateCountSub >= DataManager.UnHead)
        {
            if (_currHitRateCountSub >= DataManager.UnShot)
            {
                _userLevel = UserLevel.NOT_A_PLAYER;
            }
            else
            {
                _userLevel = UserLevel.UNHEAD_PLAYER;
            }
        }
        else
        {
            if (_currHitRateCountSub >= DataManager.UnShot)
            {
                if (_currHeadShotRateCountSub >= DataManager.UnHead)
                {
                    _userLevel = UserLevel.NOT_A_PLAYER;
                }
                else
                {
                    _userLevel = UserLevel.OLD_PLAYER;
                }
            }
            else 
            {
                _userLevel = UserLevel.NORMAL_PLAYER;
            }
        }
    }

    /// <summary>
    /// 中级评估
    /// </summary>
    private void MiddleAssess()
    {
        // At most one block changes the class, since each result belongs only to its own group.
        // BEST_PLAYER, OLD_NORMAL_PLAYER, UNHEAD_NORMAL_PLAYER and NOT_A_NORMAL_PLAYER are checked
        // again on later levels and can still switch; the four results reached by meeting
        // UnGoldCount match no condition and stay fixed.
        if (_userLevel == UserLevel.NORMAL_PLAYER || _userLevel == UserLevel.BEST_PLAYER)
        {
            if (_currGlodUseCountSub >= DataManager.UnGoldCount)
            {
                _userLevel = UserLevel.PLAYER_PALYER;
            }
            else
            {
                _userLevel = UserLevel.BEST_PLAYER;
            }
        }

        if (_userLevel == UserLevel.OLD_PLAYER || _userLevel == UserLevel.OLD_NORMAL_PLAYER)
        {
            if (_currGlodUseCountSub >= DataManager.UnGoldCount)
            {
                _userLevel = UserLevel.OLD_PLAYER_PLAYER;
            }
            else
            {
                _userLevel = UserLevel.OLD_NORMAL_PLAYER;
            }
        }

        if (_userLevel == UserLevel.UNHEAD_PLAYER || _userLevel == UserLevel.UNHEAD_NORMAL_PLAYER)
        {
            if (_currGlodUseCountSub >= DataManager.UnGoldCount)
            {
                _userLevel = UserLevel.UNHEAD_PLAYER_PLAYER;
            }
            else
            {
                _userLevel = UserLevel.UNHEAD_NORMAL_PLAYER;
            }
        }

        if (_userLevel == UserLevel.NOT_A_PLAYER || _userLevel == UserLevel.NOT_A_NORMAL_PLAYER)
        {
            if (_currGlodUseCountSub >= DataManager.UnGoldCount)
            {
                _userLevel = UserLevel.NOT_A_MAN;
            }
            else
            {
                _userLevel = UserLevel.NOT_A_NORMAL_PLAYER;
            }
        }

    }

    /// <summary>
    /// 连贯评估
    /// </summary>
    private void ContinuedAssess(bool isWin)
    {
        // _prevLevelCont holds the last level played, won or lost, because it is set at the end of
        // every call.
        int currChooseLevel = UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel;
        //胜利
        if (isWin)
        {
            //1、之前通过的关卡
            if (_prevLevelCont != currChooseLevel )
            {
                //1.1、当前关卡不等于之前通过的关卡，连续失败关卡次数清零，失败计数-1
                _continuedFaultLevelCont = 0;
                // Winning a different level than the last one played lowers the counter by one,
                // possibly below zero. Example: a loss on level 5 after level 4 raises it from 3
                // to 4, a win on level 5 keeps 4, and a win on level 6 brings it back to 3.
                _currFaultCountSub--;
            }
            else
            {
                //1.2、当前关卡与之前的关卡相同则本计数不变
            }
            _faultCountInThisLevel = 0;
        }
        else 
        {
            //2、之前的失败次数++
            _currFaultCountSub++;
            //2、之前失败需要判断当前关卡和失败关卡是否相等
            if (_prevLevelCont == currChooseLevel)
            {
                //2.1、当前关卡和之前失败的关卡
                _faultCountInThisLevel++;
            }
            else
            {
                //2.2、当前关卡和之前的关卡不同
                _continuedFaultLevelCont++;
            }
        }
        // Only group 2 keeps the counter within -15 to 25; other groups get 1 from every
        // multiplier method anyway.
        if (UnityAllScenesSingleton<GameDataManager>.Instance.GetUserGroup() == 2)
        {
            _currFaultCountSub = Mathf.Clamp(_currFaultCountSub, -15, 25);
        }

        _prevLevelCont = currChooseLevel;
    }

    /// <summary>
    /// 速度减慢等级
    /// </summary>
    /// <returns></returns>
    public float SpeedSlowLevel()
    {
        if (UnityAllScenesSingleton<GameDataManager>.Instance.GetUserGroup() != 2)
        {
            return 1f;
        }
        int temp = 0;
        if (_userLevel == UserLevel.NOT_A_PLAYER || _userLevel == UserLevel.NOT_A_MAN || _userLevel == UserLevel.OLD_PLAYER || 
            _userLevel == UserLevel.OLD_NORMAL_PLAYER || _userLevel == UserLevel.OLD_PLAYER_PLAYER)
        {
            // The OLD and NOT_A classes add 5: with _currFaultCountSub 3 the result is 8 ×
            // SpeedSlowRate + 1. The sum is not floored, so a negative sum gives a value below 1.
            temp = 5;
        }
        Debug.Log("SpeedSlowLevel:" + ((_currFaultCountSub + temp) * DataManager.SpeedSlowRate + 1f));
        return ((_currFaultCountSub + temp) * DataManager.SpeedSlowRate + 1f);
    }

    /// <summary>
    /// 攻击弱化等级
    /// </summary>
    /// <returns></returns>
    public float AttackLowLevel()
    {
        if (UnityAllScenesSingleton<GameDataManager>.Instance.GetUserGroup() != 2)
        {
            return 1f;
        }
        Debug.Log("AttackLowLevel:" + (_currFaultCountSub * DataManager.SpeedSlowRate + 1f));
        // Uses SpeedSlowRate as its step, with no class bonus and no floor, so a negative
        // _currFaultCountSub gives a value below 1.
        return (_currFaultCountSub * DataManager.SpeedSlowRate + 1f);
    }


    /// <summary>
    /// 身体护甲程度
    /// </summary>
    public float BodyDamageHighlyLevel()
    {
        if (UnityAllScenesSingleton<GameDataManager>.Instance.GetUserGroup() != 2)
        {
            return 1f;
        }
        int temp = 0;
        // The UNHEAD and NOT_A classes add 5; unlike SpeedSlowLevel the sum is floored at 0, so
        // the result is never below 1.
        if (_userLevel == UserLevel.NOT_A_PLAYER || _userLevel == UserLevel.NOT_A_MAN || _userLevel == UserLevel.UNHEAD_NORMAL_PLAYER ||
            _userLevel == UserLevel.UNHEAD_PLAYER || _userLevel == UserLevel.UNHEAD_PLAYER_PLAYER)
        {
            temp = 5;
        }
        int total = _currFaultCountSub + temp;
        if (total <= 0)
            total = 0;
        Debug.Log("BodyDamageHighlyLevel:" + (total * DataManager.BodyDamageHighlyRate + 1f));
        return (total * DataManager.BodyDamageHighlyRate + 1f);
    }

    /// <summary>
    /// 金枪伤害程度
    /// </summary>
    public float GoldHighlyLevel()
    {
        if (UnityAllScenesSingleton<GameDataManager>.Instance.GetUserGroup() != 2)
        {
            return 1f;
        }
        int temp = 0;
        // The classes reached by meeting UnGoldCount add 5; with _currFaultCountSub -2 the total
        // is 3, giving 3 × GlodHighlyRate + 1.
        if (_userLevel == UserLevel.PLAYER_PALYER || _userLevel == UserLevel.NOT_A_MAN || _userLevel == UserLevel.UNHEAD_PLAYER_PLAYER || _userLevel == UserLevel.OLD_PLAYER_PLAYER)
        {
            temp = 5;
        }
        int total = _currFaultCountSub + temp;
        if (total <= 0)
            total = 0;
        Debug.Log("GoldHighlyLevel:" + (total * DataManager.GlodHighlyRate + 1f));
        return (total * DataManager.GlodHighlyRate + 1f);
    }

    private void UserDataEventCheck()
    {
        // Only wins on levels 6, 13, 20, 30, 50 and 80 report. Each of these levels gets its own
        // block of event ids, offset by throughLevelCount × RedRecorder.UserBehaviorLoopCount.
        int currLevel = UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel;
        int throughLevelCount = 0;
        if (currLevel == 6)
        {
            throughLevelCount = 0;
        }
        else if (currLevel == 13)
        {
            throughLevelCount = 1;
        }
        else if (currLevel == 20)
        {
            throughLevelCount = 2;
            // Level 20 also sends event 0, with 1 when the chosen weapon ID is 3 and 0 otherwise.
            RedRecorder.UserDataEvent(0, UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon == 3 ? 1 : 0);
        }
        else if (currLevel == 30)
        {
            throughLevelCount = 3;
        }
        else if (currLevel == 50)
        {
            throughLevelCount = 4;
        }
        else if (currLevel == 80)
        {
            throughLevelCount = 5;
        }
        else
        {
            return;
        }
        // Percentages are truncated to int: 45 hits from 60 shots gives 75. At level 13 this event
        // id is 1 + UserBehaviorLoopCount.
        RedRecorder.UserDataEvent(1 + throughLevelCount * RedRecorder.UserBehaviorLoopCount, (int)((float)_totalHitCount / (float)_totalShotCount * 100));
        RedRecorder.UserDataEvent(2 + throughLevelCount * RedRecorder.UserBehaviorLoopCount, (int)((float)_totalHeadCount / (float)_totalShotCount * 100));
        RedRecorder.UserDataEvent(3 + throughLevelCount * RedRecorder.UserBehaviorLoopCount, _currFaultCountSub);
        RedRecorder.UserDataEvent(4 + throughLevelCount * RedRecorder.UserBehaviorLoopCount, _currGlodUseCountSub);
        RedRecorder.UserDataEvent(5 + throughLevelCount * RedRecorder.UserBehaviorLoopCount, (int)_userLevel);
        Debug.Log("_NGUsefulCount:" + _NGUsefulCount + ",_NGStartCount" + _NGStartCount);
        // When the start count is zero, 0 is sent without dividing.
        RedRecorder.UserDataEvent(6 + throughLevelCount * RedRecorder.UserBehaviorLoopCount, _NGStartCount == 0 ? 0 : (int)((float)_NGUsefulCount / (float)_NGStartCount * 100));
    }
    /// <summary>
    /// 发送热点图数据
    /// </summary>
    /// <param name="levelCount"></param>
    /// <param name="time"></param>
    /// <param name="index"></param>
    public void SendHotPointData(int levelCount,int time,int index)
    {
        Debug.Log("levelCount:" + levelCount + ",time:" + time + ",index:" + index);
        try
        {
            HotPoint hotPoint = new HotPoint();
            hotPoint.version        =       4;
            hotPoint.packname       =       Application.identifier;
            hotPoint.floorid        =       levelCount;
            // The first element packs index and time as index × 10000 + time, so index 2 at time
            // 35 gives 20035; the 1, 1 pair is the first-frame marker described on
            // HotPoint.positions.
            hotPoint.positions.Add(new int[] { index * 10000 + time, 1, 1 });
            // The JSON is appended to the query string of a GET request; BeginGetResponse returns
            // at once, and the empty callback ignores the response.
            string info             =       JSON.ToJSON(hotPoint);
            Debug.Log(info);
            string url              =       "http://hotpoint.example/hotPosition/upload.php?mes="+info;
            HttpWebRequest myHttpWebRequest                         =       (HttpWebRequest)WebRequest.Create(url);
            myHttpWebRequest.Method                                 =   "GET";
            myHttpWebRequest.BeginGetResponse(ResponseCallbackDownLoad,null);
        }
        catch(System.Exception)
        {
            // The catch rethrows unchanged, so any error from building or starting the request
            // reaches the caller.
            throw;
        }
    }

    void ResponseCallbackDownLoad(System.IAsyncResult ar)
    {
    }
}

[System.Serializable]
public class HotPoint
{
    /// <summary>
    /// int   热点记录的版本，当前为4
    /// </summary>
    public int version;
    /// <summary>
    /// string    记录游戏APP的包名
    /// </summary>
    public string packname;
    /// <summary>
    /// floorid int   关卡ID
    /// </summary>
    public int floorid;
    /// <summary>
    /// positions array: [[p1,x1,y1],[p2,x2,y2]...]  数组包含每个点击的描述，p0(0点X1秒)秒数而不是时间戳;x，y为点击的位置坐标。1,1为第一帧 其他坐标为0.
    /// </summary>
    public List<int[]> positions;

    public HotPoint()
    {
        // Version 4 is already the default here, and positions starts empty so callers can Add to
        // it directly.
        version = 4;
        packname = string.Empty;
        floorid = 0;
        positions = new List<int[]>();
    }
}
