using UnityEngine;

/// <summary>
/// Where GameSceneManager puts the camera's parent when the level starts (ID 1).
/// </summary>
public class CameraStartPoint : RoutePointBase
{
    void OnEnable()
    {
        _type = RoutePointType.CameraStartPoint;
    }
}
