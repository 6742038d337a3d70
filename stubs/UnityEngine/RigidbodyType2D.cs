// Stand-in for UnityEngine.RigidbodyType2D: how a Rigidbody2D is simulated.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1
    }
}
