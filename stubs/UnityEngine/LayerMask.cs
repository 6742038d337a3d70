// Stand-in for UnityEngine.LayerMask: a bit mask of layers, converted from and to int.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }
    }
}
