// Stand-in for UnityEngine.Rigidbody2D: velocity, gravity scale and body type (mass 1). Physics2D moves dynamic
// bodies under gravity and velocity each fixed step and stops them on ground colliders (layers 8 and 9), whose
// friction slows them there.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private Vector2 m_Velocity;
        private float m_GravityScale = 1f;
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

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set { m_BodyType = value; }
        }

        // The game only adds impulses: the velocity changes at once.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            m_Velocity = new Vector2(m_Velocity.x + force.x, m_Velocity.y + force.y);
        }
    }
}
