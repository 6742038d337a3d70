// Stand-in for UnityEngine.SpriteMask: masks nothing; keeps its front and back sorting orders.
namespace UnityEngine
{
    public class SpriteMask : Renderer
    {
        private int m_FrontSortingOrder;
        private int m_BackSortingOrder;

        public int frontSortingOrder
        {
            get { return m_FrontSortingOrder; }
            set { m_FrontSortingOrder = value; }
        }

        public int backSortingOrder
        {
            get { return m_BackSortingOrder; }
            set { m_BackSortingOrder = value; }
        }
    }
}
