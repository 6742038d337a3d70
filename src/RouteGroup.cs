/*
 * Draws editor gizmos for a route network of waypoints. Each waypoint must carry a RoutePoint, and
 * a line is drawn to every point in its ways list. In plain mode all lines share one colour
 * derived from the base colour. In direction mode each line is shifted sideways and coloured by
 * whether it leads to a higher or lower number, so opposite links show as two parallel lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class RouteGroup : MonoBehaviour
{
    public GameObject PointPrefeb;
    public List<Transform> waypoints;
    public bool ShowDirect;
    void OnDrawGizmos()
    {
        DrawLine(waypoints, Color.green);
    }
    public void DrawLine(List<Transform> line, Color color)
    {

        // An empty waypoint list draws nothing.
        if (line.Count > 0)
        {
            DrawLineHelper(line, color);
        }
    }
    void DrawLineHelper(List<Transform> line, Color color)
    {
        Gizmos.color = color;
        for (int i = 0; i < line.Count; i++)
        {
            RoutePoint routePoint = line[i].GetComponent<RoutePoint>();
            for (int j = 0; j < routePoint.ways.Count; j++)
            {
                if (!ShowDirect)
                {
                    // The plain colour comes from the base colour; for green (0,1,0) it is red
                    // (1,0,0).
                    Gizmos.color = new Color(1f - color.r, ((1f - color.g) / 2f), color.b);
                    Gizmos.DrawLine(line[i].position, routePoint.ways[j].transform.position);
                }
                else
                {
                    // The offset is perpendicular to the link and 0.1 long. Reversing the link
                    // flips it, so A→B and B→A are drawn on opposite sides.
                    var normal = Vector3.Cross(new Vector3(0, 0, 1), routePoint.ways[j].transform.position - (line[i].position)).normalized/10;
                    // Links to a higher number use the base colour and links to a lower number use
                    // its inverse, magenta for green. Links between equal numbers are not drawn.
                    if (routePoint.ways[j].number > line[i].GetComponent<RoutePoint>().number)
                    {
                        Gizmos.color = color;
                        Gizmos.DrawLine(line[i].position + normal, routePoint.ways[j].transform.position + normal);
                    }
                    else if (routePoint.ways[j].number < line[i].GetComponent<RoutePoint>().number)
                    {
                        Gizmos.color = new Color(1f - color.r, 1f - color.g, 1f - color.b);
                        Gizmos.DrawLine(line[i].position + normal, routePoint.ways[j].transform.position + normal);
                    }
                }
               
            }
        }
    }
}
