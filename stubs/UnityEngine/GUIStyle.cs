// Stand-in for UnityEngine.GUIStyle: a GUI style with its normal state.
namespace UnityEngine
{
    public class GUIStyle
    {
        private readonly GUIStyleState m_Normal = new GUIStyleState();

        public GUIStyleState normal { get { return m_Normal; } }
    }
}
