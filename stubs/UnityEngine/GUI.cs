// Stand-in for UnityEngine.GUI (immediate-mode GUI): keeps the skin and draws nothing.
namespace UnityEngine
{
    public static class GUI
    {
        private static readonly GUISkin m_Skin = new GUISkin();

        public static GUISkin skin { get { return m_Skin; } }

        public static void Label(Rect position, string text)
        {
        }
    }
}
