// Part of the Unity engine stand-in: UnityEngine.KeyCode (the keys the game uses, with the engine's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        F1 = 282,
    }
}
