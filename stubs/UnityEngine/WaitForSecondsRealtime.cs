// Part of the Unity engine stand-in: UnityEngine.WaitForSecondsRealtime, waits unscaled (real) time. The coroutine
// runner steps it as a nested routine each frame while it keeps waiting.
using System.Collections;

namespace UnityEngine
{
    public class WaitForSecondsRealtime : IEnumerator
    {
        private readonly double m_WaitUntil;

        // The game yields it as soon as it is made.
        public WaitForSecondsRealtime(float time)
        {
            m_WaitUntil = EngineWorld.Realtime + time;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return EngineWorld.Realtime < m_WaitUntil - EngineWorld.TimeEpsilon;
        }

        public void Reset()
        {
        }
    }
}
