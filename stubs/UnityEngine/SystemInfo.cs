// Part of the Unity engine stand-in: UnityEngine.SystemInfo (the device id is the host's EngineHost.DeviceId).
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return EngineHost.DeviceId; }
        }
    }
}
