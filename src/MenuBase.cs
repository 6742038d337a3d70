using UnityEngine;

/// <summary>
/// The base of the menu screens. Init does a screen's one-time set-up; hasInit records that it has
/// run (a subclass that overrides Init without calling base.Init sets it up on every call).
/// </summary>
public class MenuBase : MonoBehaviour
{
    protected bool hasInit;

    public virtual void Init()
    {
        hasInit = true;
    }
}
