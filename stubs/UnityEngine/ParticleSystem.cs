// Stand-in for UnityEngine.ParticleSystem: emits nothing; keeps loop and whether Play or Stop was called last.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Loop = true;
        private bool m_Playing;

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
