using UnityEngine;
public class NGPoint : RoutePointBase
{
	/// <summary>
	/// The enum value becomes the route point ID when the object is enabled, so the enum order
	/// decides the IDs.
	/// </summary>
	public NGPointIndex currNGPoint;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
	void OnEnable()
	{
		_type = RoutePointType.NGPoint;
		RoutePointID = (int)currNGPoint;
	}
	void OnDrawGizmos()
    {

    }
}
