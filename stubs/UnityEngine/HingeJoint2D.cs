// Stand-in for UnityEngine.HingeJoint2D: while enabled it holds its object's Rigidbody2D in place
// (the stand-in's whole joint: no swinging); disabling it lets the body move.
namespace UnityEngine
{
    public class HingeJoint2D : Behaviour
    {
    }
}
