/// <summary>
/// Serializable data classes describe enemy stats, spawn waves with their spawn items, and survivor
/// routes, plus an interface for weapons. Each data class has a Clone method that builds a new
/// instance and copies its fields one by one. WaveData.Clone also clones each ItemData in its list,
/// so a copied wave shares no item objects with its source. Clone returns object, so callers must
/// cast the result.
/// </summary>
[System.Serializable]
public class EnemyData
{
    public int MaxHp = 30;
    public float MaxSpeed = 1;
    public float MinSpeed = 0.9f;
    public float Attack = 1;
    public int type = 1;//1-小怪 2-大怪 3-乘员
    public float BaseSpeed = 1f;
    public float LeftArmHP = 10000;
    public float RightArmHP = 10000;

    public EnemyData( int type =1)
    {
        this.type = type;
    }

    public object Clone()
    {
        // The constructor sets type to 1, but the initializer then overwrites it with the source's
        // type, so copies keep the original type.
        return new EnemyData(1)
        {
            MaxHp = this.MaxHp,
            MaxSpeed = this.MaxSpeed,
            MinSpeed = this.MinSpeed,
            Attack = this.Attack,
            type = this.type,
            BaseSpeed = this.BaseSpeed,
            LeftArmHP = this.LeftArmHP,
            RightArmHP =this.RightArmHP
        };

    }
}

[System.Serializable]
public class WaveData
{
    public System.Collections.Generic.List<ItemData> Items;//怪物状态

    public bool needWait = true;

    public WaveData()
    {
        // A new wave starts with an empty item list that is not null.
        Items = new System.Collections.Generic.List<ItemData>();
    }

    public object Clone()
    {
        WaveData targetData = new WaveData();
        targetData.Items = new System.Collections.Generic.List<ItemData>();
        // Items are copied in order, so a wave of three items yields three new ItemData objects in
        // the same positions.
        for ( int i=0;i< Items.Count; i++)
        {
            ItemData aa = new ItemData();
            // Each item is deep-copied, so editing a cloned wave's items leaves the source wave
            // unchanged.
            aa = this.Items[i].Clone() as ItemData;
            targetData.Items.Add( aa );
        }
        targetData.needWait = this.needWait;

        return targetData;
    }

}

[System.Serializable]
public class ItemData
{

    public int routeIndex = 1;
    public int startIndex = 0;
    public float timeToNext = 1;
    public int type = 1;
    public int totalCount = 0;
    public float baseInvoke = 0;
    public float addFloat = 0;
    public float minusFloat = 0;

    public int routeID = 4; //路线ID 

    public int startLayer = 2;//layer索引   原1天下  2屋顶  3导弹

    public int propID = 26;

    public int needWait = 1;

    public float LimitTime = 15;
    public float ArriveTime = 0;

    /// <summary>
    /// Copies all fourteen fields; a field added later but left out here would fall back to its
    /// default in copies.
    /// </summary>
    public object Clone()
    {
        return new ItemData
        {
            routeIndex = this.routeIndex,
            startIndex = this.startIndex,
            timeToNext = this.timeToNext,
            type = this.type,
            totalCount = this.totalCount,
            baseInvoke = this.baseInvoke,
            addFloat = this.addFloat,
            minusFloat = this.minusFloat,
            needWait = this.needWait,
            routeID = this.routeID,
            startLayer = this.startLayer,
            propID = this.propID,
            LimitTime = this.LimitTime,
            ArriveTime = this.ArriveTime,
        };

    }
}

[System.Serializable]
public class SurvivorData
{
    public int routeIndex = 1;
    public int startIndex = 1;
    public int endIndex = 1;
    public int type = 1;

    public object Clone()
    {
        // Copies all four fields.
        return new SurvivorData
        {
            routeIndex = this.routeIndex,
            startIndex = this.startIndex,
            endIndex = this.endIndex,
            type = this.type
        };

    }
}

public interface IWeapon
{
    void Fire();
    void CreateShell();

    void FlashFireImagePlay();
}
