// Stand-in for UnityEngine.BoxCollider2D: a box of size x size around the transform position plus offset,
// scaled by the transform's scale and turned by its z rotation.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        private Vector2 m_Size = new Vector2(1, 1);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
