using UnityEngine;

/// <summary>
/// The user info panel that comes with the shop; UIManager only shows and hides it.
/// </summary>
public class UserInfoMenu : MenuBase
{
}
