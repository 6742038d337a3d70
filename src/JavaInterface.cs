using UnityEngine;

/// <summary>
/// The bridge to the Android plug-in. Off Android the calls are answered here: GetUUID gives the
/// engine's device id.
/// </summary>
public static class JavaInterface
{
    public static string CallJavaMethed(JavaDataBase data)
    {
        switch (data.className)
        {
            case JavaClassName.GetUUID:
                return SystemInfo.deviceUniqueIdentifier;
            default:
                return string.Empty;
        }
    }
}
