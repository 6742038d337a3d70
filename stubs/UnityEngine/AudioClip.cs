// Stand-in for UnityEngine.AudioClip: a blank placeholder clip with a name and a length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float m_Length;

        public float length { get { return m_Length; } }

        // Used by the Resources loader for the blank clips in Assets/Resources.
        internal static AudioClip CreatePlaceholder(string name, float length)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = length;
            return clip;
        }
    }
}
