public enum PenetrateType
{
    NORMAL,
    HEADONLY,
}
