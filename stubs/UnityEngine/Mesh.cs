// Stand-in for UnityEngine.Mesh: compile-only (no mesh is ever made; MeshFilter.sharedMesh is null).
namespace UnityEngine
{
    public class Mesh : Object
    {
        public int vertexCount { get { return 0; } }

        public int[] triangles { get { return new int[0]; } }
    }
}
