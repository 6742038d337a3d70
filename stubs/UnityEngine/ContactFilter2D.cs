// Stand-in for UnityEngine.ContactFilter2D: the layer and trigger filter of a filtered Physics2D query.
namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
    }
}
