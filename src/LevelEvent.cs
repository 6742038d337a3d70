/// <summary>Level event types; the level data's event strings start with these values.</summary>
public enum LevelEvent
{
    Survivor_Move_Event = 1,
    Camera_Move_Event = 2,
    Scene_Trigger_Event = 3,
}
