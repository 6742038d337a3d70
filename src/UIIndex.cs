/// <summary>The menu screens; MainMenu is the first one shown.</summary>
public enum UIIndex
{
    MainMenu = 0,
    LevelSelect,
    ShopMenu,
    TestMenu,
    ResourceLoadingMenu,
    QuitConfirmMenu,
}
