using UnityEngine;

/// <summary>
/// Marks a level's camera and spawn area (GameSceneManager.CameraArea).
/// </summary>
public class SpwanPoint : MonoBehaviour
{
}
