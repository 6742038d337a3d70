/*
 * Keeps the player's save record and the game's level, weapon and enemy tables in one singleton
 * that spans scenes. The save lives in selfData, loaded from a JSON file under the persistent data
 * path, and every setter rewrites the whole file at once; during replays the SelfData accessor
 * hands out a deep copy made on demand instead. Level data is a protobuf file chosen by the
 * player's group, which comes from summing the bytes of a UUID from a Java call modulo the A/B
 * count in Engine.cfg. Startup order matters: InitGameData sets the UUID and group, InitPlayerData
 * stamps them into the save, InitLevelData then picks the file by that group, and Init and
 * InitEnemyData need the loaded levels. Level lookups take 1-based numbers and switch between
 * normal and special lists by isChoosingSpecialLevel.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// 游戏数据管理 玩家数据暂时本地保存
/// </summary>

using AW.Protobuf;
using OBTETIA.Util;

public class GameDataManager : UnityAllScenesSingleton<GameDataManager>
{
    #region JSON备份路径
    /// <summary>
    /// File name of the saved player record; SaveUserDataList writes it under
    /// Application.persistentDataPath and LoadUserDataList reads it back through
    /// DataManager.LoadSelfFile.
    /// </summary>
    static string backupsPath = "UserData.json";
    #endregion

    #region Protobuf数据文件路径
    /// <summary>
    /// Level data files per player group: index 1 and 2 serve groups 1 and 2, and index 0 serves
    /// every other group, as chosen in LevelDataBytePath.
    /// </summary>
    static public string[] levelDataPathByte = new string[] { "levelDataB_XM", "levelDataB_XM2", "levelDataB_XM3" };
    /// <summary>
    /// Weapon table file, parsed as JSON by InitWeaponData each time that method is called.
    /// </summary>
    static public string weaponDataPath = "weaponData.json";
    #endregion

    /// <summary>
    /// Serializable so UnityEngine.JsonUtility can write and read the public fields; this object is
    /// the whole content of the save file.
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        /// <summary>
        /// Defaults for a new player, used when no save file exists and by ReSetSelfData; UserGroup
        /// stays -1 until InitPlayerData writes the computed group, and LevelGradeList stays empty
        /// until Init pads it to the level count.
        /// </summary>
        public PlayerData()
        {
            ID = string.Empty;
            MaxLevelCount = 0;
            LevelGradeList = new List<int>();
            UserLevel = 0;
            WeaponList = new List<WeaponLevelList>();
            ChooseWeapon = 1;
            ChooseSecondWeapon = 10;
            CurrPage = 1;
            LowPhone = 0;
            UserGroup = -1;
            Version = string.Empty;
            Coins = 0;
            NeedStartBeginnerLevel = true;

            LowHitRateCountSub = 0;
            LowHeadShotRateCountSub = 0;
            FaultCountSub = 0;
            GlodUseCountSub = 0;
            UserCorrectionLevel = 0;
            FaultCountInThisLevel = 0;
            ContinuedFaultLevelCont = 0;
            PrevLevelCont = 0;
            TotalShotCount = 0;
            TotalHitCount = 0;
            TotalHeadCount = 0;
            NGUsefulCount = 0;
            NGStartCount = 0;
        }

        public string ID;                           //玩家ID
        public int MaxLevelCount;                   //最大关卡数记录
        /// <summary>
        /// Indexed by level number minus one, holding the best star count reached on each level.
        /// </summary>
        public List<int> LevelGradeList;            //关卡成绩列表
        public int UserLevel;                       //玩家Level
        public List<WeaponLevelList> WeaponList;    //玩家拥有的武器列表
        public int ChooseWeapon;                     //玩家正在执行的武器（游戏逻辑使用）
        public int ChooseSecondWeapon;              //玩家点击商店选择的武器（UI表现用，关闭商店如果只是点开没有选择，则还是使用此变量）

        public int CurrPage;                        //当前进行到第几页层

        public int LowPhone;                        //低端机设置

        public int UserGroup;                       //玩家分组情况
        public string Version;                       //迁移版本管理

        public int Coins;                          //玩家拥有的金币
        public bool NeedStartBeginnerLevel;         //是否需要从开始播放新手关

        public int LowHitRateCountSub;              //计数  
        public int LowHeadShotRateCountSub;         //计数  
        public int FaultCountSub;                   //计数  
        public int GlodUseCountSub;                 //计数  

        public int UserCorrectionLevel;             // 玩家修正等级
        public int FaultCountInThisLevel;           // 计数  
        public int ContinuedFaultLevelCont;         //计数  
        public int PrevLevelCont;                   // 计数  

        public int TotalShotCount;                   //总射击记录
        public int TotalHitCount;                    //总命中记录
        public int TotalHeadCount;                   //总爆头记录
        public int NGUsefulCount;                    //新手关卡GG 算法使用次数
        public int NGStartCount;                     //新手关卡 GG使用标记

        /// <summary>
        /// Deep copy: both lists are rebuilt and every WeaponLevelList is cloned, so a replay can
        /// change the copy's weapons and grades without touching the saved record. A field added to
        /// PlayerData has to be copied here too, or clones carry its constructor default.
        /// </summary>
        public object Clone()
        {
            PlayerData temp = new PlayerData();

            temp.ID = this.ID;
            temp.MaxLevelCount = this.MaxLevelCount;
            temp.LevelGradeList = new List<int>();
            for (int i = 0; i < this.LevelGradeList.Count; ++i)
            {
                temp.LevelGradeList.Add(this.LevelGradeList[i]);
            }

            temp.UserLevel = this.UserLevel;
            temp.WeaponList = new List<WeaponLevelList>();
            for (int i = 0; i < this.WeaponList.Count; ++i)
            {
                WeaponLevelList weaponLevelList = new WeaponLevelList();
                weaponLevelList = this.WeaponList[i].Clone() as WeaponLevelList;
                temp.WeaponList.Add(weaponLevelList);
            }

            temp.ChooseWeapon = this.ChooseWeapon;
            temp.ChooseSecondWeapon = this.ChooseSecondWeapon;


            temp.CurrPage = this.CurrPage;
            temp.LowPhone = LowPhone;
            temp.UserGroup = this.UserGroup;
            temp.Version = this.Version;

            temp.Coins = this.Coins;           // 玩家拥有的金币
            temp.NeedStartBeginnerLevel = this.NeedStartBeginnerLevel; //是否需要从开始播放新手关

            temp.LowHitRateCountSub = this.LowHitRateCountSub;              //计数  
            temp.LowHeadShotRateCountSub = this.LowHeadShotRateCountSub;         //计数  
            temp.FaultCountSub = this.FaultCountSub;                   //计数  
            temp.GlodUseCountSub = this.GlodUseCountSub;                 //计数  
            temp.UserCorrectionLevel = this.UserCorrectionLevel;             // 玩家修正等级  
            temp.FaultCountInThisLevel = this.FaultCountInThisLevel;           // 计数  
            temp.ContinuedFaultLevelCont = this.ContinuedFaultLevelCont;         //计数  
            temp.PrevLevelCont = this.PrevLevelCont;                   // 计数  
            temp.TotalShotCount = this.TotalShotCount;                   //总射击记录
            temp.TotalHitCount = this.TotalHitCount;                    //总命中记录
            temp.TotalHeadCount = this.TotalHeadCount;                   //总爆头记录
            temp.NGUsefulCount = this.NGUsefulCount;                    //新手关卡GG 算法使用次数
            temp.NGStartCount = this.NGStartCount;                     //新手关卡 GG使用标记

            return temp;
        }
        /// <summary>
        /// Multi-line debug dump; UserLevel is cast to the UserLevel enum so the enum name is
        /// printed rather than the number.
        /// </summary>
        public override string ToString()
        {

            return "UserID:" + ID + "\nMaxLevelCount:" + MaxLevelCount + "\nUserLevel:"
                + (UserLevel)this.UserLevel + "\nWeaponCount:" + WeaponList.Count + "\nChooseWeapon:" + ChooseWeapon  + "\nChooseSecondWeapon:" + ChooseSecondWeapon + "\nCurrPage:" +
                CurrPage + "\nUserGroup:" + UserGroup + "\nVersion:" + Version + "\nCoins:" + Coins + "\nNeedStartBeginnerLevel:" + NeedStartBeginnerLevel +
                "\nLowHitRateCountSub:" + LowHitRateCountSub + "\nLowHeadShotRateCountSub:" + LowHeadShotRateCountSub + "\nFaultCountSub:" + FaultCountSub + "\nGlodUseCountSub:"
                + GlodUseCountSub + "\nUserCorrectionLevel" + UserCorrectionLevel + "\nFaultCountInThisLevel:" + FaultCountInThisLevel + "\nContinuedFaultLevelCont:"
                + ContinuedFaultLevelCont + "\nPrevLevelCont" + PrevLevelCont + "\nTotalShotCount:" + TotalShotCount + "\nTotalHitCount:" + TotalHitCount
                + "\nTotalHeadCount" + TotalHeadCount + "\nNGUsefulCount" + NGUsefulCount + "\nNGStartCount:" + NGStartCount;
        }
    }

    /// <summary>
    /// One owned weapon and its list of level values; weapons added through SetPlayerWeaponList
    /// start with four zeros.
    /// </summary>
    [Serializable]
    public class WeaponLevelList
    {
        public int WeaponID;
        public List<int> LevelList;

        public WeaponLevelList(int id)
        {
            this.WeaponID = id;
            LevelList = new List<int>();
        }
        /// <summary>
        /// Used by Clone, which replaces the -1 ID with the source's ID straight away.
        /// </summary>
        public WeaponLevelList()
        {
            this.WeaponID = -1;
            LevelList = new List<int>();
        }
        /// <summary>
        /// Copies the level values into a fresh list so the clone shares no list with its source.
        /// </summary>
        public object Clone()
        {
            WeaponLevelList temp = new WeaponLevelList();
            temp.WeaponID = this.WeaponID;
            temp.LevelList = new List<int>();
            for (int i = 0; i < this.LevelList.Count; ++i)
            {
                temp.LevelList.Add(this.LevelList[i]);
            }
            return temp;
        }
    }

    /// <summary>
    /// The persistent record: every setter writes here, and SaveUserDataList serializes only this
    /// object, never the replay copy.
    /// </summary>
    private PlayerData selfData;
    /// <summary>
    /// While GlobalManager reports a replay this returns tempSelfData, cloning selfData on first
    /// use; otherwise it returns the saved record itself. Within this class only GetUserGroup and
    /// GetPlayerWeaponListByID read through it; the other getters and all setters use selfData
    /// directly.
    /// </summary>
    public PlayerData SelfData
    {
        get
        {
            if (GlobalManager.Instance.IsReplay)
            {
                if (tempSelfData == null)
                {
                    tempSelfData = selfData.Clone() as PlayerData;
                }

                return tempSelfData;
            }
            else
            {
                return selfData;
            }
        }
    }
    /// <summary>
    /// Replay copy of the player record, built by SetTempSelfData or on demand by SelfData; it is
    /// never saved.
    /// </summary>
    private PlayerData tempSelfData;
    /// <summary>
    /// Last level outcome passed to SetTempSelfData(LevelStatus); TempLevelStatus is true only when
    /// it is the finish state.
    /// </summary>
    private LevelStatus tempLevelStatus;
    /// <summary>
    /// Same list object that was handed to SetTempSelfData, not a copy, so later changes by the
    /// caller show up here.
    /// </summary>
    private List<int> tempWeaponLevelList;
    /// <summary>
    /// Deserialized level tables; null until InitLevelData runs, and every level lookup
    /// dereferences it.
    /// </summary>
    private AllLevelData levelsData;
    private AllWeaponData weaponData;
    private List<EnemyData> enemyData;
    /// <summary>
    /// Makes each lookup that checks it use SpecialLevels instead of Levels, and stops
    /// SetPlayerMaxLevelCount(int) from recording progress.
    /// </summary>
    public bool isChoosingSpecialLevel;

    public bool TempLevelStatus
    {
        get
        {
            if (tempLevelStatus == LevelStatus.LevelState_finish)
                return true;
            else
                return false;
        }
    }
    public List<int> TempWeaponLevelList => tempWeaponLevelList;

    /// <summary>
    /// Records only the level status; unlike the overload below it leaves the replay copy of the
    /// player alone.
    /// </summary>
    public void SetTempSelfData(LevelStatus levelStatus)
    {
        tempLevelStatus = levelStatus;
    }

    /// <summary>
    /// Prepares a replay: clones the saved record, overrides ID and group, sets the current level,
    /// replaces the weapon list with one weapon holding a copy of the given level values and makes
    /// it the chosen weapon, then seeds Unity's random generator so draws repeat from that seed.
    /// isChoosingSpecialLevel is left as it was.
    /// </summary>
    public void SetTempSelfData(int id, int group, int level, int weaponID, List<int> weaponLevel, int randomSeed, int designWidth, int designHeight)
    {
        tempSelfData = selfData.Clone() as PlayerData;
        tempSelfData.ID = id.ToString();
        tempSelfData.UserGroup = group;

        currChooseLevel = level;
        tempSelfData.WeaponList.Clear();
        WeaponLevelList list = new WeaponLevelList(weaponID);
        tempWeaponLevelList = weaponLevel;
        for (int i = 0; i < weaponLevel.Count; ++i)
        {
            list.LevelList.Add(weaponLevel[i]);
        }
        tempSelfData.WeaponList.Add(list);
        tempSelfData.ChooseWeapon = weaponID;

        SetRandomSeed(randomSeed);
    }

    /// <summary>
    /// Splits an underscore-separated event string into named fields. The first token is parsed as
    /// an int and cast to LevelEvent, so a non-numeric first token throws; an empty string or an
    /// unlisted event value yields only the event-type key set to "0". Missing trailing tokens get
    /// defaults, so a survivor move "&lt;type&gt;_3" gives survivor 3 and -1 for both trigger and
    /// target point.
    /// </summary>
    public static Dictionary<string, string> LevelEventAnalysis(string levelEvent)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (levelEvent == string.Empty)
        {
            dic.Add("事件类型", "0");
            return dic;
        }
        string[] Splitetex = levelEvent.Split('_');
        LevelEvent eventname = (LevelEvent)(int.Parse(Splitetex[0]));
        switch (eventname)
        {
            case LevelEvent.Survivor_Move_Event:
                {
                    dic.Add("事件类型", Splitetex[0]);
                    if (Splitetex.Length < 2)
                    {
                        dic.Add("幸存者标号", "-1");
                    }
                    else
                    {
                        dic.Add("幸存者标号", Splitetex[1]);
                    }

                    if (Splitetex.Length < 3)
                    {
                        dic.Add("在第几个敌人刷新后触发", "-1");
                    }
                    else
                    {
                        dic.Add("在第几个敌人刷新后触发", Splitetex[2]);
                    }

                    if (Splitetex.Length < 4)
                    {
                        dic.Add("移动到的点", "-1");
                    }
                    else
                    {
                        dic.Add("移动到的点", Splitetex[3]);
                    }
                    break;
                }
            case LevelEvent.Camera_Move_Event:
                {
                    dic.Add("事件类型", Splitetex[0]);
                    if (Splitetex.Length < 2)
                    {
                        dic.Add("移动类型", "-1");
                    }
                    else
                    {
                        dic.Add("移动类型", Splitetex[1]);
                    }

                    if (Splitetex.Length < 3)
                    {
                        dic.Add("跟随目标标号", "-1");
                    }
                    else
                    {
                        dic.Add("跟随目标标号", Splitetex[2]);
                    }

                    if (Splitetex.Length < 4)
                    {
                        dic.Add("持续时间", "-1");
                    }
                    else
                    {
                        dic.Add("持续时间", Splitetex[3]);
                    }

                    if (Splitetex.Length < 5)
                    {
                        dic.Add("触发时机", "-1");
                    }
                    else
                    {
                        dic.Add("触发时机", Splitetex[4]);
                    }

                    // Camera offsets and the delay default to 0 rather than -1 when absent.
                    if (Splitetex.Length < 6)
                    {
                        dic.Add("offsetX", "0");
                    }
                    else
                    {
                        dic.Add("offsetX", Splitetex[5]);
                    }
                    if (Splitetex.Length < 7)
                    {
                        dic.Add("offsetY", "0");
                    }
                    else
                    {
                        dic.Add("offsetY", Splitetex[6]);
                    }
                    if (Splitetex.Length < 8)
                    {
                        dic.Add("延时时间", "0");
                    }
                    else
                    {
                        dic.Add("延时时间", Splitetex[7]);
                    }
                    break;

                }
            case LevelEvent.Scene_Trigger_Event:
                {
                    dic.Add("事件类型", Splitetex[0]);
                    if (Splitetex.Length < 2)
                    {
                        dic.Add("事件名称", "-1");
                    }
                    else
                    {
                        dic.Add("事件名称", Splitetex[1]);
                    }

                    if (Splitetex.Length < 3)
                    {
                        dic.Add("参数", "-1");
                    }
                    else
                    {
                        dic.Add("参数", Splitetex[2]);
                    }

                    if (Splitetex.Length < 4)
                    {
                        dic.Add("参数222", "-1");
                    }
                    else
                    {
                        dic.Add("参数222", Splitetex[3]);
                    }

                    if (Splitetex.Length < 5)
                    {
                        dic.Add("触发时机", "-1");
                    }
                    else
                    {
                        dic.Add("触发时机", Splitetex[4]);
                    }

                    // Unlike the camera event, a missing scene-trigger delay defaults to -1.
                    if (Splitetex.Length < 6)
                    {
                        dic.Add("延时时间", "-1");
                    }
                    else
                    {
                        dic.Add("延时时间", Splitetex[5]);
                    }
                    break;
                }
            default:
                {
                    dic.Add("事件类型", "0");
                    break;
                }
        }

        return dic;
    }

    /// <summary>
    /// Like the other setters here, it changes selfData and then rewrites the whole save file, so
    /// the change is on disk when the call returns.
    /// </summary>
    public void SetPlayerID(string ID)
    {
        selfData.ID = ID;
        SaveUserDataList();
    }

    /// <summary>
    /// Sets the highest level directly and keeps the best stars for it; MaxLevelCount must be at
    /// least 1 and within the padded grade list. Example: with grade 2 stored at index 3, a call
    /// with (4, 3) stores 3, while (4, 1) keeps 2.
    /// </summary>
    public void SetPlayerMaxLevelCount(int MaxLevelCount, int starCount)
    {
        selfData.MaxLevelCount = MaxLevelCount;
        if (selfData.LevelGradeList[MaxLevelCount - 1] < starCount)
        {
            selfData.LevelGradeList[MaxLevelCount - 1] = starCount;
        }

        SaveUserDataList();
    }

    /// <summary>
    /// Records a finished normal level from currChooseLevel and ignores special levels. The maximum
    /// rises by one at most, so clearing level 4 with a maximum of 3 gives 4, while replaying level
    /// 2 leaves it unchanged. Stars replace the stored value only if higher, and the file is saved
    /// only on this branch.
    /// </summary>
    public void SetPlayerMaxLevelCount(int starCount)
    {
        if (!isChoosingSpecialLevel)
        {
            OBTETIA_Debug.Log("Startcount:" + starCount);
            if (selfData.MaxLevelCount < currChooseLevel)
            {
                selfData.MaxLevelCount++;
            }
            if (selfData.LevelGradeList[currChooseLevel - 1] < starCount)
            {
                selfData.LevelGradeList[currChooseLevel - 1] = starCount;
            }
            SaveUserDataList();
        }
    }

    public int GetMaxLevelCount()
    {
        return selfData.MaxLevelCount;
    }

    /// <summary>
    /// Replaces the record with constructor defaults and saves; the grade list becomes empty, so
    /// Init must run again before grades are written by level number.
    /// </summary>
    public void ReSetSelfData()
    {
        selfData = new PlayerData();
        SaveUserDataList();
    }

    /// <summary>
    /// 0 is logged as a high-end phone and any other value as low-end.
    /// </summary>
    public void SetPlayerLowPhone(int lowPhone)
    {
        selfData.LowPhone = lowPhone;
        OBTETIA_Debug.Log("set at phone is :" + (lowPhone == 0 ? "hight" : "low"));
        SaveUserDataList();
    }

    public int GetPlayerLowPhone()
    {
        return selfData.LowPhone;
    }

    /// <summary>
    /// 设置玩家关卡数据
    /// </summary>
    public void SetPlayerdata(int levelCount, int starCount)
    {
        // levelCount is used as a zero-based index, unlike the level-number methods that subtract
        // one, and the stars overwrite the stored value even when lower.
        selfData.LevelGradeList[levelCount] = starCount;
        SaveUserDataList();
    }

    /// <summary>
    /// 添加玩家武器
    /// </summary>
    public void SetPlayerWeaponList(int ID)
    {
        // Scans all owned weapons; a duplicate ID logs an error and returns before anything is
        // added or saved.
        bool check = false;
        foreach (WeaponLevelList tempWeaponLevelList in selfData.WeaponList)
        {
            if (tempWeaponLevelList.WeaponID == ID)
            {
                check = true;
            }
        }
        if (check)
        {
            OBTETIA_Debug.LogError("weapon id:" + ID + " has contains in list！");
            return;
        }
        // A new weapon starts with four level values, all zero, the same shape as the fallback
        // list in GetPlayerWeaponListByID.
        WeaponLevelList wepList = new WeaponLevelList(ID);
        wepList.LevelList.Add(0);
        wepList.LevelList.Add(0);
        wepList.LevelList.Add(0);
        wepList.LevelList.Add(0);
        selfData.WeaponList.Add(wepList);

        SaveUserDataList();
    }

    /// <summary>
    /// Reads the saved record, not the replay copy.
    /// </summary>
    public bool CheckWeaponListByID(int ID)
    {
        foreach (WeaponLevelList tempWeaponLevelList in selfData.WeaponList)
        {
            if (tempWeaponLevelList.WeaponID==ID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the owned weapon's live level list, so a caller's edits change the player record, or
    /// the replay copy during replays. An unowned ID gets a new list of four zeros that is not
    /// stored anywhere.
    /// </summary>
    public List<int> GetPlayerWeaponListByID(int ID)
    {
        foreach (WeaponLevelList tempWeaponLevelList in SelfData.WeaponList)
        {
            if (tempWeaponLevelList.WeaponID == ID)
            {
                return tempWeaponLevelList.LevelList;
            }
        }
        List<int> returnList = new List<int>();
        returnList.Add(0);
        returnList.Add(0);
        returnList.Add(0);
        returnList.Add(0);
        return returnList;
    }

    public void SetPlayerChooseWeapon(int ID)
    {
        selfData.ChooseWeapon = ID;
        SaveUserDataList();
    }

    public void SetPlayerSecondChooseWeapon(int ID)
    {
        selfData.ChooseSecondWeapon = ID;
        SaveUserDataList();
    }

    /// <summary>
    /// Adds to the balance rather than setting it; a negative value spends. A total below zero is
    /// only logged and is still saved: 50 plus -80 stores -30.
    /// </summary>
    public void SetCoins(int coins)
    {
        selfData.Coins += coins;
        if (selfData.Coins < 0)
        {
            OBTETIA_Debug.LogError("set coins error！now is :" + selfData.Coins + " Add is ");
        }
        SaveUserDataList();
    }
    /// <summary>
    /// 获取属性最高的武器ID
    /// </summary>
    /// <returns></returns>
    public int GetBestWeaponID()
    {
        // Picks the highest WeaponID owned; with no weapons, or only IDs of 0 or below, the result
        // is 0.
        int returnID = 0;
        foreach (var weapon in selfData.WeaponList)
        {
            if (weapon.WeaponID > returnID)
            {
                returnID = weapon.WeaponID;
            }
        }
        return returnID;
    }

    /// <summary>
    /// Stored as int in PlayerData and cast back to the enum here.
    /// </summary>
    public UserLevel GetUserLevel()
    {
        return (UserLevel)selfData.UserLevel;
    }

    public int GetUserHitRateCount()
    {
        return selfData.LowHitRateCountSub;
    }

    public int GetUserHeadShotRateCount()
    {
        return selfData.LowHeadShotRateCountSub;
    }

    public int GetUserFaultCount()
    {
        return selfData.FaultCountSub;
    }

    public int GetUserGlodRateCount()
    {
        return selfData.GlodUseCountSub;
    }

    public int GetUserCorrectionLevel()
    {
        return selfData.UserCorrectionLevel;
    }

    public int GetUserFaultCountInThisLevel()
    {
        return selfData.FaultCountInThisLevel;
    }

    public int GetUserContinuedFaultLevelCont()
    {
        return selfData.ContinuedFaultLevelCont;
    }

    public int GetUserPrevLevelCont()
    {
        return selfData.PrevLevelCont;
    }

    public int GetUserTotalShotCount()
    {
        return selfData.TotalShotCount;
    }

    public int GetUserTotalHitCount()
    {
        return selfData.TotalHitCount;
    }

    public int GetUserTotalHeadCount()
    {
        return selfData.TotalHeadCount;
    }

    public int GetUserNGUsefulCount()
    {
        return selfData.NGUsefulCount;
    }

    public int GetUserNGStartCount()
    {
        return selfData.NGStartCount;
    }

    /// <summary>
    /// Overwrites every rating counter together and saves once instead of once per field.
    /// </summary>
    public void SetUserLevelData(UserLevel userlvel, int lowHit, int lowHeadShot, int faultCount, int glodUse, int correction, int faultCountthisLevel, int continuedFault,
                                 int prevLevelCont, int shotCount, int hitCount, int headCount, int ngUseful, int nhStartCount)
    {
        selfData.UserLevel = (int)userlvel;
        selfData.LowHitRateCountSub = lowHit;
        selfData.LowHeadShotRateCountSub = lowHeadShot;
        selfData.FaultCountSub = faultCount;
        selfData.GlodUseCountSub = glodUse;
        selfData.UserCorrectionLevel = correction;
        selfData.FaultCountInThisLevel = faultCountthisLevel;
        selfData.ContinuedFaultLevelCont = continuedFault;
        selfData.PrevLevelCont = prevLevelCont;

        selfData.TotalShotCount = shotCount;
        selfData.TotalHitCount = hitCount;
        selfData.TotalHeadCount = headCount;
        selfData.NGUsefulCount = ngUseful;
        selfData.NGStartCount = nhStartCount;

        SaveUserDataList();
    }

    public int GetCoins()
    {
        return selfData.Coins;
    }

    public bool GetNeedStartBeignnerLevel()
    {
        return selfData.NeedStartBeginnerLevel;
    }
    /// <summary>
    /// Clears the beginner flag; only ReSetSelfData turns it back on, through the constructor
    /// default.
    /// </summary>
    public void BeginnerLevelEnd()
    {
        selfData.NeedStartBeginnerLevel = false;
        SaveUserDataList();
    }

    /// <summary>
    /// Same lookup as GetLevelData() for the current level, but without its range check or logging.
    /// </summary>
    public LevelData CurrLevelData
    {
        get
        {
            if (isChoosingSpecialLevel)
                return levelsData.SpecialLevels[currChooseLevel - 1];
            else
                return levelsData.Levels[currChooseLevel - 1];
        }
    }

    /// <summary>
    /// Chooses the level file by group, read through SelfData so a replay's group decides; the
    /// default -1 and group 0 both use the first file.
    /// </summary>
    public string LevelDataBytePath
    {
        get
        {
            if (GetUserGroup() == 1)
            {
                return levelDataPathByte[1];
            }
            if (GetUserGroup() == 2)
            {
                return levelDataPathByte[2];
            }

            return levelDataPathByte[0];
        }
    }

    /// <summary>
    /// Negative numbers select a special level by absolute value, so -2 chooses special level 2;
    /// positive numbers select a normal level; 0 only logs and leaves the current choice unchanged.
    /// </summary>
    public void SetCurrChooseLevel(int i)
    {
        if (i < 0) //特殊关卡
        {
            currChooseLevel = -i;
            isChoosingSpecialLevel = true;
        }
        else if (i > 0)
        {
            currChooseLevel = i;
            isChoosingSpecialLevel = false;
        }
        else
        {
            OBTETIA_Debug.LogError("set choosing level with wrong number " + i);
        }

        // Choosing special level 1 also sets and saves the chosen weapon as 11.
        if (i == -1)
        {
            SetPlayerChooseWeapon(11);
        }
        // The rating's level check (UserLevelManager.Init) runs again for the level chosen.
        UserLevelManager.Instance.Init();
    }

    /// <summary>
    /// 1-based number of the level in play; which list it indexes depends on
    /// isChoosingSpecialLevel.
    /// </summary>
    public int currChooseLevel = 1;

    /// <summary>
    ///  获取随机码
    /// </summary>
    /// <returns></returns>
    public int GetRandomSeed()
    {
        // Zero means unset, so a seed is built from the clock as Day*10000 + Minute*100 + Second:
        // day 15, minute 30, second 45 gives 153045. Day is at least 1, so the result is never 0
        // and is kept for later calls. Unlike SetRandomSeed, this does not reseed Unity's
        // generator.
        if (randomSeed == 0)
        {
            randomSeed = DateTime.Now.Day * 10000 + DateTime.Now.Minute * 100 + DateTime.Now.Second;
        }
        return randomSeed;
    }
    /// <summary>
    /// Stores the seed and reseeds UnityEngine.Random, making later draws repeatable from this
    /// value.
    /// </summary>
    public void SetRandomSeed(int value)
    {
        randomSeed = value;
        UnityEngine.Random.InitState(randomSeed);
    }



    /// <summary>
    /// Lowercase property over PlayerData.CurrPage; each assignment saves the file.
    /// </summary>
    public int currPage
    {
        get
        {
            return selfData.CurrPage;
        }
        set
        {
            selfData.CurrPage = value;
            SaveUserDataList();
        }
    }
    public int LineCount = 5;

    private int randomSeed;
    /// <summary>
    /// Filled by ABVersion from the Java call, then written into the player record's ID by
    /// InitPlayerData.
    /// </summary>
    private string _uuid = null;
    private string _configPath = "ReadWritePath/Config/Engine.cfg";
    /// <summary>
    /// Holds the variant count from Engine.cfg until calculate turns it into the player's 0-based
    /// group.
    /// </summary>
    private int _numOfVerKinds = 0;

    /// <summary>
    /// Group number plus one, so group 0 reads as 1.
    /// </summary>
    public int ABTest
    {
        get
        {
            return _numOfVerKinds + 1;
        }
    }

    /// <summary>
    /// Reads Engine.cfg, parses it with JsonUtility into EngineCfg and passes it on to set the UUID
    /// and group.
    /// </summary>
    private void LoadEngineCfg()
    {
        string fileTxt = DataManager.LoadFile(_configPath);
        EngineCfg cfg = UnityEngine.JsonUtility.FromJson<EngineCfg>(UTF8String(fileTxt));
        ABVersion(cfg);
    }

    private void ABVersion(EngineCfg cfg)
    {
        _uuid = JavaInterface.CallJavaMethed(new JavaDataBase(JavaClassName.GetUUID));
        _numOfVerKinds = cfg.ABTest;
        calculate();
    }

    /// <summary>
    /// Adds the ASCII byte values of the UUID and takes the remainder by the variant count: UUID
    /// "ab" gives 97+98=195, and with 3 variants 195 % 3 = 0, group 0. A count below 1 or an empty
    /// UUID skips this, leaving the configured count as the group.
    /// </summary>
    private void calculate()
    {
        if (_numOfVerKinds >= 1 && !string.IsNullOrEmpty(_uuid))
        {
            byte[] bytes = Encoding.ASCII.GetBytes(_uuid);
            if (bytes != null)
            {
                int count = bytes.Length;
                if (count > 0)
                {
                    int sum = 0;
                    for (int i = 0; i < count; ++i)
                    {
                        sum += bytes[i];
                    }
                    _numOfVerKinds = sum % _numOfVerKinds;
                }
            }
        }
    }

    private bool hasInitLevelData = false;
    private string levelDataPathBuffer = string.Empty;

    /// <summary>
    /// Runs only the singleton base setup; data loading waits for the Init methods.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
    }

    void Start()
    {

    }


    /// <summary>
    /// Pads the grade list with zeros up to the number of normal levels so later writes at level
    /// minus one have a slot; needs InitLevelData first. With 3 stored grades and 10 levels it
    /// appends 7 zeros, and existing grades are kept.
    /// </summary>
    public void Init()
    {
        OBTETIA_Debug.Log(selfData.UserGroup);
        if (selfData.LevelGradeList.Count < GetTotalLevelCount())
        {
            int Count = GetTotalLevelCount();
            int existing = selfData.LevelGradeList.Count;
            for (int i = 0; i < Count - existing; i++)
            {
                selfData.LevelGradeList.Add(0);
            }
        }

        OBTETIA_Debug.Log("UserGroup+1:" + (selfData.UserGroup + 1));
    }

    /// <summary>
    /// Goes through SelfData, so during a replay the replay's group is returned.
    /// </summary>
    public int GetUserGroup()
    {
        return SelfData.UserGroup;
    }

    /// <summary>
    /// First startup step: sets the UUID and group that InitPlayerData then writes into the record.
    /// </summary>
    public void InitGameData()
    {
        LoadEngineCfg();
    }

    /// <summary>
    /// Loads the save, then overwrites group and ID with the values from InitGameData, saving only
    /// when one differs. Called before InitGameData, it would stamp a null UUID and group 0.
    /// </summary>
    public void InitPlayerData()
    {
        LoadUserDataList();
        if (selfData.UserGroup != _numOfVerKinds)
        {
            selfData.UserGroup = _numOfVerKinds;
            SaveUserDataList();
        }
        if (selfData.ID != _uuid)
        {
            selfData.ID = _uuid;
            SaveUserDataList();
        }
        UserLevelManager.Instance.Init();
    }

    /// <summary>
    /// Round-trips the text through UTF-8; ordinary text comes back unchanged and unpaired
    /// surrogates become the replacement character.
    /// </summary>
    string UTF8String(string input)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetString(encoding.GetBytes(input));
    }

    // 按照组,初始化关卡数据
    public void InitLevelData()
    {
        // Loads only once; the file is chosen by the group at that moment, so a later group change
        // does not reload levels. InitPlayerData should run first so the group is already set.
        if (hasInitLevelData)
        {
            return;
        }

        byte[] buffer = DataManager.LoadByteFile(LevelDataBytePath);
        levelsData = UnityProtobuf.deserializeProtoObj<AW.Protobuf.AllLevelData>(buffer);
        hasInitLevelData = true;
    }

    public void InitWeaponData()
    {
        // Reloads and reparses the weapon table on every call.
        string buffer2 = DataManager.LoadFile(weaponDataPath);
        OBTETIA_Debug.Log("InitWeaponData "+ weaponDataPath);
        weaponData = UnityEngine.JsonUtility.FromJson<AllWeaponData>(UTF8String(buffer2));
    }

    public void InitEnemyData()
    {
        // Shares the loaded enemy list rather than copying it; requires InitLevelData first.
        enemyData = levelsData.Enemys;
    }

    /// <summary>
    /// Normal levels only, whatever isChoosingSpecialLevel says; level, wave and index are 1-based,
    /// and a value above its list's count logs and returns null.
    /// </summary>
    public ItemData GetItemData(int level, int wave, int index)
    {
        if (level > levelsData.Levels.Count)
        {
            OBTETIA_Debug.LogError("level count out of line!");
            return null;
        }
        if (wave > levelsData.Levels[level - 1].Waves.Count)
        {
            OBTETIA_Debug.LogError("wave count out of line!");
            return null;
        }
        if (index > levelsData.Levels[level - 1].Waves[wave - 1].Items.Count)
        {
            OBTETIA_Debug.LogError("item count out of line!");
            return null;
        }
        return levelsData.Levels[level - 1].Waves[wave - 1].Items[index - 1];
    }

    /// <summary>
    /// Branches on isChoosingSpecialLevel, so the same number means a different level in each mode;
    /// 1-based, with null after logging when above the count.
    /// </summary>
    public WaveData GetWaveData(int level, int wave)
    {
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }
            if (wave > levelsData.SpecialLevels[level - 1].Waves.Count)
            {
                OBTETIA_Debug.LogError("wave count out of line!");
                return null;
            }
            return levelsData.SpecialLevels[level - 1].Waves[wave - 1];
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }
            if (wave > levelsData.Levels[level - 1].Waves.Count)
            {
                OBTETIA_Debug.LogError("wave count out of line!");
                return null;
            }
            return levelsData.Levels[level - 1].Waves[wave - 1];
        }
    }

    /// <summary>
    /// -1 stands for the current level, so a level numbered -1 cannot be requested by value.
    /// </summary>
    public LevelData GetLevelData(int level = -1)
    {
        if (level == -1)
            level = currChooseLevel;
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }

            return levelsData.SpecialLevels[level - 1];
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }

            return levelsData.Levels[level - 1];
        }
    }

    /// <summary>
    /// Collects each distinct item type of the current level in first-seen order: waves with types
    /// [3,1,3] and [2,1] give [3,1,2]. An out-of-range level returns null; an empty result is
    /// logged but still returned.
    /// </summary>
    public List<int> GetLevelEnemyList()
    {
        List<int> enemyCollection = new List<int>();
        LevelData levelData;

        if (isChoosingSpecialLevel)
        {
            if (currChooseLevel > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }

            levelData = levelsData.SpecialLevels[currChooseLevel - 1];
        }
        else
        {
            if (currChooseLevel > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return null;
            }
            levelData = levelsData.Levels[currChooseLevel - 1];
        }
        for (int j = 0; j < levelData.Waves.Count; ++j)
        {
            WaveData wave = levelData.Waves[j];
            for (int k = 0; k < wave.Items.Count; ++k)
            {
                int type = wave.Items[k].type;
                if (!enemyCollection.Contains(type))
                {
                    enemyCollection.Add(type);
                }
            }
        }
        if (enemyCollection.Count == 0)
        {
            Debug.LogError("level data error!");
        }
        return enemyCollection;
    }

    /// <summary>
    /// Counts normal levels only; Init sizes the grade list from it.
    /// </summary>
    public int GetTotalLevelCount()
    {
        return levelsData.Levels.Count;
    }

    public int GetTotalWaveCount(int level)
    {
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return 0;
            }

            return levelsData.SpecialLevels[level - 1].Waves.Count;
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return 0;
            }

            return levelsData.Levels[level - 1].Waves.Count;
        }
    }

    /// <summary>
    /// Returns the level's own list, not a copy; an out-of-range level gives a fresh empty list.
    /// </summary>
    public List<SurvivorData> GetSurvivorData(int level)
    {
        if (isChoosingSpecialLevel)
        {
            if (level > levelsData.SpecialLevels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return new List<SurvivorData>();
            }
            return levelsData.SpecialLevels[level - 1].Survivors;
        }
        else
        {
            if (level > levelsData.Levels.Count)
            {
                OBTETIA_Debug.LogError("level count out of line!");
                return new List<SurvivorData>();
            }
            return levelsData.Levels[level - 1].Survivors;
        }
    }

    /// <summary>
    /// Shares its name with the item lookup but returns how many items the wave has, 0 when out of
    /// range; normal levels only.
    /// </summary>
    public int GetItemData(int level, int wave)
    {
        if (level > levelsData.Levels.Count)
        {
            OBTETIA_Debug.LogError("level count out of line!");
            return 0;
        }
        if (wave > levelsData.Levels[level - 1].Waves.Count)
        {
            OBTETIA_Debug.LogError("wave count out of line!");
            return 0;
        }
        return levelsData.Levels[level - 1].Waves[wave - 1].Items.Count;
    }
    /// <summary>
    /// index is 1-based into the weapon table.
    /// </summary>
    public WeaponData GetWeaponData(int index)
    {
        if (index > weaponData.Weapons.Count)
        {
            OBTETIA_Debug.LogError("weapon index out of line!");
            return null;
        }
        return weaponData.Weapons[index - 1];
    }
    public AllWeaponData GetAllWeaponData()
    {
        return weaponData;
    }

    /// <summary>
    /// 通过武器ID获取武器数据
    /// </summary>
    /// <param name="ID"></param>
    public WeaponData GetWeaponDatazByID(int ID, out int index)
    {
        // Linear search; the out index is the 0-based position. An unknown ID yields the first
        // weapon with index 0, the same result as a match at position 0.
        for (int i = 0; i < weaponData.Weapons.Count; ++i)
        {
            if (weaponData.Weapons[i].ID == ID)
            {
                index = i;
                return weaponData.Weapons[i];
            }
        }
        index = 0;
        return weaponData.Weapons[0];
    }

    public List<EnemyData> GetEnemyData()
    {
        return enemyData;
    }

    /// <summary>
    /// Reads the current level's prop flag by 0-based ID; an ID past the list logs and returns
    /// false.
    /// </summary>
    public bool PropActiveSet(int ID)
    {
        if (ID >= CurrLevelData.PropActive.Count)
        {
            OBTETIA_Debug.Log("get prop active error! at ID:" + ID);
            return false;
        }
        return CurrLevelData.PropActive[ID];
    }

    /// <summary>
    /// Serializes selfData as indented JSON and overwrites the whole file in UTF-8; the replay copy
    /// is never written.
    /// </summary>
    public void SaveUserDataList()
    {
        string json = UnityEngine.JsonUtility.ToJson(selfData, true);
        File.WriteAllText(Application.persistentDataPath + "/" + backupsPath, json, Encoding.UTF8);
    }

    /// <summary>
    /// An empty string from DataManager.LoadSelfFile, as when no save exists, gives a fresh default
    /// record; otherwise the JSON is parsed.
    /// </summary>
    private void LoadUserDataList()
    {
        string json = DataManager.LoadSelfFile(backupsPath);
        if (json == string.Empty)//如果没找到.默认用下边那个
        {
            selfData = new PlayerData();
        }
        else
        {
            selfData = UnityEngine.JsonUtility.FromJson<PlayerData>(UTF8String(json));
        }
    }
}
