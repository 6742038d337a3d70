/// <summary>
/// A route point on a prop pointer that enemies attack; PropPointer removes it when its prop is
/// not placed.
/// </summary>
public class EnemyAttackPoint : RoutePointBase
{
    private void OnEnable()
    {
        _type = RoutePointType.EnemyAttackPoint;
    }
}
