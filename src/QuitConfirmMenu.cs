using UnityEngine;

/// <summary>
/// The quit dialog over the main menu. Its cancel button closes it, as the back key does.
/// </summary>
public class QuitConfirmMenu : MenuBase
{
    public void OnCancelButtonClick()
    {
        UIManager.Instance.BackFromQuitConfirmMenu();
    }
}
