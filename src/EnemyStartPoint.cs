/*
 * Route point that tags itself as an enemy start point whenever enabled. ChangeToStation turns it
 * into a waiting station bound to a MovingCranePlatform, replacing its route ID and start layer,
 * and the read-only properties expose that state.
 */
using UnityEngine;
using OBTETIA.Util;


public class EnemyStartPoint : RoutePointBase
{
    private bool needWait;
    public bool NeedWait
    {
        get
        {
            return needWait;
        }
    }
    private bool isStation;
    public bool IsStation
    {
        get
        {
            return isStation;
        }
    }
    private MovingCranePlatform platform ;
    public MovingCranePlatform Platform
    {
        get
        {
            return platform;
        }
    }
    /// <summary>
    /// Stays 1 unless set in the inspector or by ChangeToStation.
    /// </summary>
    public int StartLayer = 1;

    private void OnEnable()
    {
        _type = RoutePointType.EnemyStartPoint;
    }

    private void OnDrawGizmos()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void ChangeToStation(MovingCranePlatform esp,int routeID,int startLayer)
    {
        this.RoutePointID = routeID;
        this.StartLayer = startLayer;
        this.needWait = true;
        this.isStation = true;
        this.platform = esp;
    }
}
