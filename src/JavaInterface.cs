using UnityEngine;

/// <summary>
/// The bridge to the Android plug-in. Off Android the calls are answered here; the only call,
/// GetUUID, gives the engine's device id.
/// </summary>
public static class JavaInterface
{
    public static string CallJavaMethed(JavaDataBase data)
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
