// Stand-in for UnityEngine.AudioSource: keeps its settings and plays nothing; isPlaying follows Play,
// Pause and Stop and turns false once a non-looping clip's length of unscaled time has passed.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;

        // Kept as set; nothing reads them back.
        public float pitch = 1f;
        public float spatialBlend;
        public float panStereo;
        public float reverbZoneMix = 1f;

        private bool m_Started;
        private bool m_Paused;
        // Clip time played before the current run, and when the current run began (realtimeSinceStartup).
        private float m_PlayedBefore;
        private float m_RunStart;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Started || m_Paused || m_Clip == null)
                {
                    return false;
                }
                return m_Loop || m_PlayedBefore + (Time.realtimeSinceStartup - m_RunStart) < m_Clip.length;
            }
        }

        // After Pause, Play continues from the same place; otherwise it starts from the beginning.
        public void Play()
        {
            if (!m_Paused)
            {
                m_PlayedBefore = 0f;
            }
            m_Started = true;
            m_Paused = false;
            m_RunStart = Time.realtimeSinceStartup;
        }

        public void Pause()
        {
            if (m_Started && !m_Paused)
            {
                m_PlayedBefore += Time.realtimeSinceStartup - m_RunStart;
                m_Paused = true;
            }
        }

        public void Stop()
        {
            m_Started = false;
            m_Paused = false;
            m_PlayedBefore = 0f;
        }
    }
}
