// Stand-in for UnityEngine.RaycastHit2D: one hit of a Physics2D ray; the default value means "no hit".
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private Vector2 m_Point;
        private Vector2 m_Normal;
        private float m_Distance;
        private Collider2D m_Collider;

        internal RaycastHit2D(Vector2 point, Vector2 normal, float distance, Collider2D collider)
        {
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
            m_Collider = collider;
        }

        public Vector2 point { get { return m_Point; } }

        public Vector2 normal { get { return m_Normal; } }

        public float distance { get { return m_Distance; } }

        public Collider2D collider { get { return m_Collider; } }
    }
}
