using UnityEngine;

/// <summary>
/// The quit dialog over the main menu; UIManager only shows and hides it.
/// </summary>
public class QuitConfirmMenu : MenuBase
{
}
