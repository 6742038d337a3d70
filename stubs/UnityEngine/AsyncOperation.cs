// Part of the Unity engine stand-in: UnityEngine.AsyncOperation; a scene load holds progress at 0.9 until
// allowSceneActivation, then switches the scene on a later frame.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal bool m_IsDone;
        internal float m_Progress;
        private readonly int m_SceneIndex = -1;
        private long m_ReadyFrame;

        public AsyncOperation()
        {
        }

        internal AsyncOperation(int sceneIndex)
        {
            m_SceneIndex = sceneIndex;
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_Progress; }
        }

        public bool allowSceneActivation { get; set; } = true;

        // Called once at the start of each frame until done.
        internal virtual void Tick()
        {
            if (m_Progress < 0.9f)
            {
                m_Progress = 0.9f;
                m_ReadyFrame = EngineWorld.Frame;
                return;
            }
            if (allowSceneActivation && EngineWorld.Frame > m_ReadyFrame)
            {
                EngineWorld.SwitchScene(m_SceneIndex);
                m_Progress = 1f;
                m_IsDone = true;
            }
        }
    }
}
