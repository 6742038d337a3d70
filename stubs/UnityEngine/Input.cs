// Part of the Unity engine stand-in: UnityEngine.Input, keys and one pointer set by the host (EngineHost.PressKey,
// EngineHost.SetTouch); GetKeyDown holds for one frame, and the pointer state shows from the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static bool s_PointerWanted;
        private static bool s_Pointer;
        private static Vector3 s_MousePosition;

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        // The game asks for button 0 only.
        public static bool GetMouseButton(int button)
        {
            return s_Pointer;
        }

        public static int touchCount
        {
            get { return s_Pointer ? 1 : 0; }
        }

        internal static void PressKey(KeyCode key)
        {
            s_Pending.Add(key);
        }

        internal static void SetPointer(bool down, Vector2 screenPosition)
        {
            s_PointerWanted = down;
            s_MousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f);
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Pending.Clear();
            s_Pointer = s_PointerWanted;
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
            s_Down.Clear();
            s_PointerWanted = false;
            s_Pointer = false;
            s_MousePosition = Vector3.zero;
        }
    }
}
