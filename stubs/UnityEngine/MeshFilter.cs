// Stand-in for UnityEngine.MeshFilter: holds a mesh reference (2D game: none is ever set).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        private Mesh m_SharedMesh;

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set { m_SharedMesh = value; }
        }
    }
}
