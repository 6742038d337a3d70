// Stand-in for UnityEngine.AudioClip: a blank placeholder clip with a name and a length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private readonly float m_Length;

        // Made by the Resources loader for the blank clips in Assets/Resources.
        internal AudioClip(float length)
        {
            m_Length = length;
        }

        public float length { get { return m_Length; } }
    }
}
