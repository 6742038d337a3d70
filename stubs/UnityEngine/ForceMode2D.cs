// Stand-in for UnityEngine.ForceMode2D: how Rigidbody2D.AddForce applies its force.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse = 1
    }
}
