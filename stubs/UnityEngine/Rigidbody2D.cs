// Stand-in for UnityEngine.Rigidbody2D: velocity, gravity scale and body type. Physics2D moves dynamic
// bodies under gravity and velocity each fixed step and stops them on ground colliders (layers 8 and 9).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private Vector2 m_Velocity;
        private float m_GravityScale = 1f;
        private float m_Mass = 1f;
        private RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set { m_BodyType = value; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            float scale = mode == ForceMode2D.Impulse ? 1f / m_Mass : Physics2D.FixedStep / m_Mass;
            m_Velocity = new Vector2(m_Velocity.x + force.x * scale, m_Velocity.y + force.y * scale);
        }
    }
}
