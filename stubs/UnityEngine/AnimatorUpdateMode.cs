// Stand-in for UnityEngine.AnimatorUpdateMode: which clock an Animator follows.
namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2
    }
}
