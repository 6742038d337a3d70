/*
 * Loads and caches the Unity prefabs a session needs from Resources: the level, the player
 * survivor, enemies and props. Levels and the survivor load in two steps: a Request method starts
 * an async load, or returns null when nothing new is needed, and the caller passes the loaded
 * asset to the matching Set method, after which Get instantiates it. Enemies come either that way
 * or synchronously through GetZombiePrefab, sharing one dictionary keyed by enemy type minus one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OBTETIA.Util;

public class SceneTriggerEventArgs : EventArgs
{
	public bool IsOK = true;
}

/// <summary>
/// scene資源管理器
/// </summary>
public class GameResourcesManager : UnityAllScenesSingleton<GameResourcesManager>
{
    /// <summary>
    /// Key of the last requested level, built from SceneID plus ABID; it starts empty and changes
    /// when a load is requested, not when it finishes.
    /// </summary>
    string preLevel = string.Empty;

    GameObject currLevel;
    /// <summary>
    /// Cached enemy prefabs keyed by zero-based index, the EnemyType value minus one.
    /// </summary>
    Dictionary<int, GameObject> enemyPrefabs;
    Dictionary<int, GameObject> propPrefabs;

    GameObject survivorPrefab; //幸存者
    static string survivorName = "VinnieMcClane";

    public override void Awake()
    {
        base.Awake();
        enemyPrefabs = new Dictionary<int, GameObject>();
        propPrefabs = new Dictionary<int, GameObject>();
    }

    /// <summary>
    /// 請求關卡相關資料(異步)
    /// </summary>
    /// <returns>The level load.</returns>
    public ResourceRequest RequestLevelLoad()
    {
        // A load starts only when the key differs from the previous request; asking again for the
        // same level returns null and leaves the GameObject stored by SetLevelGo in use.
        if(preLevel != (UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().SceneID + UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().ABID))
        {
            preLevel = (UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().SceneID + UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().ABID);
            OBTETIA_Debug.Log("preLevel :" + preLevel);
            ResourceRequest request = Resources.LoadAsync("Level/" + (UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().SceneID + UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().ABID));
            request.allowSceneActivation = true;
            return request;
        }
        return null;
    }

    /// <summary>
    ///  保存場景gameObject
    /// </summary>
    public void SetLevelGo(UnityEngine.Object go)
    { 
        currLevel = go as GameObject;
    }

    /// <summary>
    /// 請求玩家相關資料(異步)
    /// </summary>
    /// <returns>The survivor load.</returns>
    public ResourceRequest RequestSurvivorLoad()
    {
        // Once SetSurvivorGo has stored a GameObject, no load starts and null is returned.
        if (survivorPrefab == null)
        {
            ResourceRequest request = Resources.LoadAsync("SurvivorSelf/" + survivorName);
            return request;
        }
        return null;
    }

    /// <summary>
    /// 保存survivor資料
    /// </summary>
    /// <param name="go">Go.</param>
    public void SetSurvivorGo(UnityEngine.Object go)
    {
        survivorPrefab = go as GameObject;
    }

    /// <summary>
    /// 實例化出場景GameObject
    /// </summary>
    /// <returns>The level go.</returns>
    public GameObject GetLevelGo()
    {
        // The error is only logged and Instantiate is still called; each call returns a new copy
        // of the stored level.
        if (currLevel == null)
            OBTETIA_Debug.LogError("GetLevelGo fault");
        return MonoBehaviour.Instantiate(currLevel);
    }

    public GameObject GetSurvivorGo()
    {
        if (survivorPrefab == null)
            OBTETIA_Debug.LogError("GetSurvivorGo fault");
        return MonoBehaviour.Instantiate(survivorPrefab);
        
    }

    /// <summary>
    ///  根據問題要求異步加載怪物
    /// </summary>
    /// <returns>The enemy load.</returns>
    /// <param name="typeList">Type list.</param>
    public Dictionary<int,ResourceRequest> RequestEnemyLoad(List<int> typeList)
    {
        Dictionary<int,ResourceRequest> resultDic = new Dictionary<int, ResourceRequest>();;
        for (int i = 0; i < typeList.Count; i++)
        {
            var enemytype = (EnemyType)typeList[i];
            GameObject go;
            // The cache is checked at type minus one while results are keyed by type: for type 3,
            // key 2 is checked and the request is returned under key 3. Cached types are left out,
            // and an uncached type listed twice makes Dictionary.Add throw.
            if (!enemyPrefabs.TryGetValue(typeList[i]-1, out go))
            {
                ResourceRequest request =  Resources.LoadAsync("Enemy/" + enemytype);
                resultDic.Add(typeList[i],request);
            }   
        }

        return resultDic;
    }

    /// <summary>
    ///  保存怪物數據
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="go">Go.</param>
    public void SetEnemyGo(int type,UnityEngine.Object go)
    {
        // Same minus-one key as RequestEnemyLoad; Add throws if the type is already stored.
        enemyPrefabs.Add(type-1,go as GameObject);
    }

    /// <summary>
    /// 根據index獲取敵人prefab
    /// </summary>
    /// <returns>The zombie prefab.</returns>
    /// <param name="index">Index.</param>
    public GameObject GetZombiePrefab(int index)
    {
        // index 0 names EnemyType value 1, matching SetEnemyGo's keys.
        var type = (EnemyType)(index + 1);
        GameObject go;
        if (!enemyPrefabs.TryGetValue(index,out go))
        {
            // Synchronous fallback; a missing asset is logged, not cached, and null is returned,
            // so the next call tries again.
            go = Resources.Load ("Enemy/" + type) as GameObject;
            if (go == null)
            {
                Debug.LogError("cant find prefab from resources name:" + type+",level"+UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel);
            }
            else
            {
                enemyPrefabs.Add(index, go);
            }    
        }
       
        return go;
    }

    /// <summary>
    /// 根據index獲取道具prefab
    /// </summary>
    /// <returns>The prop prefab.</returns>
    /// <param name="index">Index.</param>
    public GameObject GetPropPrefab(int index)
    {
        // Props use the type value as the key, with no offset.
        var type = (PropType)index;
        GameObject go;
        if (!propPrefabs.TryGetValue(index, out go))
        {
            go = Resources.Load("Prop/" + type) as GameObject;
            if (go == null)
            {
                OBTETIA_Debug.LogError("cant find prefab from resources name:" + type);
            }
            else
            {
                propPrefabs.Add(index, go);
            }
        }

        return go;
	}
}
