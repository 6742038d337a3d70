// Stand-in for UnityEngine.MeshFilter: holds no mesh (2D game: none is ever set).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh
        {
            get { return null; }
        }
    }
}
