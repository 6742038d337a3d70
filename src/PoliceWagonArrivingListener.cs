using UnityEngine;

/// <summary>
/// Sits on the police wagon's animated part; the door-opening animation event of its clip calls
/// DoActionChoice, which is handed to the wagon.
/// </summary>
public class PoliceWagonArrivingListener : MonoBehaviour
{
    private PoliceWagonArriving owner;

    public void SetOwner(PoliceWagonArriving owner)
    {
        this.owner = owner;
    }

    public void DoActionChoice()
    {
        owner.DoActionChoice();
    }
}
