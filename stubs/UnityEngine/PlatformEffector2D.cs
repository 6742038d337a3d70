// Stand-in for UnityEngine.PlatformEffector2D: marks a one-way platform; the game only tests for its presence.
namespace UnityEngine
{
    public class PlatformEffector2D : Behaviour
    {
    }
}
