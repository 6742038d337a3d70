using UnityEngine;

/// <summary>
/// An obstacle; it registers with ObsManager, which gives it its ObsID.
/// </summary>
public class SimpleObs : MonoBehaviour
{
    public int ObsID;

    private void Start()
    {
        ObsManager.Instance.Add(this);
    }
}
