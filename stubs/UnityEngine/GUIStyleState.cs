// Stand-in for UnityEngine.GUIStyleState: the text colour of a GUI style state (kept as set; nothing reads it back).
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }
}
