// Stand-in for UnityEngine.SpriteMask: masks nothing; keeps its front and back sorting orders as set
// (nothing reads them back).
namespace UnityEngine
{
    public class SpriteMask : Renderer
    {
        public int frontSortingOrder;
        public int backSortingOrder;
    }
}
