using UnityEngine;

/// <summary>
/// The quit dialog over the main menu: its confirm button quits the application, its cancel
/// button closes the dialog.
/// </summary>
public class QuitConfirmMenu : MenuBase
{
    public void OnConfirmButtonClick()
    {
        Application.Quit();
    }

    public void OnCancelButtonClick()
    {
        UIManager.Instance.BackFromQuitConfirmMenu();
    }
}
