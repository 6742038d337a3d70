/// <summary>Novice-guide points; the value is the point's RoutePointID.</summary>
public enum NGPointIndex
{
    NGPoint0,
}
