// Part of the Unity engine stand-in: UnityEngine.KeyCode (the keys the game and host use, with the engine's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        F1 = 282,
        Mouse0 = 323,
    }
}
