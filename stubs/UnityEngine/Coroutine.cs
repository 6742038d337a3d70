// Part of the Unity engine stand-in: UnityEngine.Coroutine, a running coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        // Nested IEnumerators yielded by the routine run on top of it.
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal long m_WaitFrame;
        internal bool m_WaitBeforeEndOfFrame;
        internal double m_WaitUntil;
        internal bool m_Done;
    }
}
