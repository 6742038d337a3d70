// Stand-in for UnityEngine.Collision2D: what OnCollisionEnter2D receives about the other collider.
namespace UnityEngine
{
    public class Collision2D
    {
        private Collider2D m_Collider;

        internal Collision2D(Collider2D other)
        {
            m_Collider = other;
        }

        public Collider2D collider { get { return m_Collider; } }

        public GameObject gameObject { get { return m_Collider.gameObject; } }

        public Transform transform { get { return m_Collider.transform; } }
    }
}
