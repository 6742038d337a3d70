/*
 * A node in the route graph. ways, waysDist and wayEvent are parallel lists indexed together, and
 * GetDistByPoint reads a link's distance by target.
 */
using System.Collections.Generic;
using UnityEngine;
public class RoutePoint : MonoBehaviour
{
    public int number;
    public List<RoutePoint> ways = new List<RoutePoint>();
    public List<int> waysDist = new List<int>();
    public List<string> wayEvent = new List<string>();
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }
    /// <summary>
    /// Returns the distance at the first index where ways holds target, and 0 when target is not
    /// linked. Example: ways [A,B] with waysDist [5,8] gives 8 for B.
    /// </summary>
    public int GetDistByPoint(RoutePoint target)
    {
        if (ways.Contains(target))
        {
            for (int i = 0; i < ways.Count; i++)
            {
                if (ways[i] == target)
                {
                    return waysDist[i];
                }
            }
            OBTETIA.Util.OBTETIA_Debug.LogError("out of line");
            return 0;
        }
        return 0;
    }
}
