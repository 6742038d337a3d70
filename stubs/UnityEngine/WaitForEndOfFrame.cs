// Part of the Unity engine stand-in: UnityEngine.WaitForEndOfFrame, resumes at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame
    {
    }
}
