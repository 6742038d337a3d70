// Stand-in for UnityEngine.GUISkin: a GUI skin with its label style.
namespace UnityEngine
{
    public class GUISkin
    {
        private readonly GUIStyle m_Label = new GUIStyle();

        public GUIStyle label { get { return m_Label; } }
    }
}
