/// <summary>Transitions between the states of FSNSystem.</summary>
public enum Transition
{
    S_NeedIdle,
    S_NeedMove,
    S_NeedDeath,
    S_BeHit,
    Z_NeedAttack,
    Z_NeedDeath,
    Z_NeedMove,
    Z_CantFindTarget,
}
