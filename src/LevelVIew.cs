using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of a level prefab: the parts that follow the camera, the level's route point manager
/// and its spawn area.
/// </summary>
public class LevelVIew : MonoBehaviour
{
    public List<Follow> FollowPart = new List<Follow>();
    public RoutePointManager RoutePointManager;
    public SpwanPoint SpawnArea;
}
