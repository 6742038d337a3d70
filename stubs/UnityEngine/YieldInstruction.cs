// Part of the Unity engine stand-in: UnityEngine.YieldInstruction, base of the coroutine wait objects.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
