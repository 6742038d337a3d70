/// <summary>Novice guidance steps; the level data's scene-trigger guidance codes use these values.</summary>
public enum NoviceGuidanceState
{
    DONT_NEED = 0,
    BUY_GUN = 1,
    FAST_SHOOT = 2,
    TAP_PROP = 3,
    TAP_PROP2 = 4,
    LEVEL_UP = 5,
    START_GAME = 6,
    SLOW_FAST_SHOOT = 7,
    CHANGE_LEFT = 8,
}
