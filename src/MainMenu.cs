using UnityEngine;

/// <summary>
/// The first screen. Its start button opens the shop.
/// </summary>
public class MainMenu : MenuBase
{
    public void OnStartButtonClick()
    {
        UIManager.Instance.ChangeUI(UIIndex.ShopMenu);
    }
}
