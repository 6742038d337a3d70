/*
 * Spawns enemies over time through EnemyManager. Init, which must run before Start, copies the
 * spawn settings from an ItemData, loads the enemy table and registers the spawner. Start spawns
 * once, and Update spawns again whenever the randomized interval elapses, destroying the spawner
 * once currCount reaches totalCount.
 */
using System.Collections.Generic;
using UnityEngine;
using AW.Protobuf;

public class EnemyProductor : MonoBehaviour
{
    private int startType;
    private ItemData data;
    private EnemyData enemyData;
    private bool needMove;
    private int typeSet;
    private int baseOrderCount;

    private int totalCount;

    private float invoke;

    private float addFloat;
    private float minusFloat;

    private int currCount;

    private float invokeTimer;
    private float nextInovke;

    private List<EnemyData> enemyInfos;
    private float enenyHPRate;
    // Use this for initialization
    public virtual void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        enemyInfos = new List<EnemyData>();
        enemyInfos = GameDataManager.Instance.GetEnemyData();
        enenyHPRate = GameDataManager.Instance.GetLevelData(-1).LevelHPRate;
        this.data = data;
        startType = data.type;
        this.enemyData = enemyData;
        this.needMove = needMove;
        this.typeSet = typeSet;
        this.baseOrderCount = baseOrderCount;
        totalCount = data.totalCount;
        invoke = data.baseInvoke;
        addFloat = data.addFloat;
        minusFloat = data.minusFloat;

        EnemyManager.Instance.Add(this);
    }
    void Start()
    {

        Product();
    }

    // Update is called once per frame
    void Update()
    {
        invokeTimer +=  Time.deltaTime;
        if (invokeTimer >= nextInovke)
        {
            Product();
        }

        if (currCount >= totalCount)
        {
            DestroyImmediate(gameObject);
        }
        
    }

    /// <summary>
    /// Turns the grouped start type into a concrete enemy type before each spawn: 102 always gives
    /// 2, 104 gives 1 or 3 and 105 gives 10 or 11 with even odds. Any other type is logged and
    /// spawned with the enemyData and data.type already held. The next gap is invoke plus a random
    /// value between -minusFloat and addFloat, so invoke 3, minusFloat 1 and addFloat 2 give 2 to 5
    /// seconds.
    /// </summary>
    void Product()
    {
        if (startType == 102)
        {
            enemyData = GetEnemyDataByType(2);
            data.type = 2;
        }
        else if (startType == 104)
        {
            int r = Random.Range(0f, 1f) > 0.5f ? 1 : 3;
            enemyData = GetEnemyDataByType(r);
            data.type = r;
        }
        else if (startType == 105)
        {
            int r = Random.Range(0f, 1f) > 0.5f ? 10 : 11;
            enemyData = GetEnemyDataByType(r);
            data.type = r;
        }
        else
        {
            OBTETIA.Util.OBTETIA_Debug.Log("Get error product type");
        }

        EnemyManager.Instance.ProductEnemy(data, enemyData);
        currCount++;
        invokeTimer = 0;
        nextInovke = invoke + Random.Range(-minusFloat, addFloat);
    }

    /// <summary>
    /// Linear search that returns the first entry with that type, or null when none matches.
    /// </summary>
    public EnemyData GetEnemyDataByType(int type)
    {
        for (int i = 0; i < enemyInfos.Count; i++)
        {
            if (type == enemyInfos[i].type)
            {
                return enemyInfos[i];
            }
        }

        return null;

    }


}
