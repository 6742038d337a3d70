/// <summary>States of the survivor and zombie state machines.</summary>
public enum StateID
{
    S_Move,
    S_Idle,
    S_BeHit,
    S_Death,
    Z_Move,
    Z_Attack,
    Z_Death,
    Z_Idle,
}
