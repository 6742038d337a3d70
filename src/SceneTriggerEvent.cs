/// <summary>
/// A scene trigger event of the level data, sent through GameManager.SceneTriggerEventHandler.
/// type: 1 show and hide objects, 2 hide, 3 in-game guidance, 4 disable a prop, 5 enable a prop,
/// 6 make a prop invincible.
/// </summary>
public class SceneTriggerEvent
{
    public int type;
    public string value;
    public string value2;
    public float delayedTime;
}
