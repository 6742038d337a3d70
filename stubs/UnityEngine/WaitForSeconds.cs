// Part of the Unity engine stand-in: UnityEngine.WaitForSeconds, waits scaled game time.
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
