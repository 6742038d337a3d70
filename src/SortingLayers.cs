/// <summary>
/// 2d精灵的层级枚举
/// </summary>
public class SortingLayers
{
    /// <summary>
    /// Names run from the farthest layer to the frontmost, as their comments describe; the draw
    /// order itself comes from the sorting layer list in the Unity project.
    /// </summary>
    public static string BackgroundDistant = "BackgroundDistant";//背景远
    public static string Background = "Background";//背景
    public static string WindowEnemies = "WindowEnemies";//窗户敌人
    public static string UnitBackSmoke = "UnitBackSmoke";//动作起绕烟后
    public static string UnitBackStaticProps = "UnitBackStaticProps";//动作背后静止道具
    public static string UnitBackMovingProps = "UnitBackMovingProps";//动作背后移动道具
    public static string Unit = "Unit";//动作
    public static string FrontRoute6 = "FrontRoute6";//loale6
    public static string UnitFrontMovingProps = "UnitFrontMovingProps";//动作前移动道具
    /// <summary>
    /// Falls between the moving props in front of units and Bullets, so these static props sit
    /// under bullets.
    /// </summary>
    public static string UnitFrontStaticPropsBehindBullets = "UnitFrontStaticPropsBehindBullets";//移动道具后静止道具-子弹后
    public static string Bullets = "Bullets";//子弹
    public static string UnitFrontStaticProps = "UnitFrontStaticProps";//动作前静止道具
    public static string UnitFrontSmoke = "UnitFrontSmoke";//动作起绕烟前
    public static string Foreground = "Foreground";//前景
    public static string ForegroundClose = "ForegroundClose";//前景关闭菜单后
    /// <summary>
    /// Last and frontmost name in this list.
    /// </summary>
    public static string UI = "UI";//ui
}
