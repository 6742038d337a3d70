/// <summary>The player rating, saved as an int and sent to analytics; 0 is not yet rated.</summary>
public enum UserLevel
{
    NOT_A_PLAYER = 0,
    NORMAL_PLAYER,
    UNHEAD_PLAYER,
    OLD_PLAYER,
    BEST_PLAYER,
    PLAYER_PALYER,
    OLD_NORMAL_PLAYER,
    OLD_PLAYER_PLAYER,
    UNHEAD_NORMAL_PLAYER,
    UNHEAD_PLAYER_PLAYER,
    NOT_A_NORMAL_PLAYER,
    NOT_A_MAN,
}
