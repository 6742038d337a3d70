/// <summary>The Android bridge calls JavaInterface knows.</summary>
public enum JavaClassName
{
    GetUUID,
}
