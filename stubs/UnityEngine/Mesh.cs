// Stand-in for UnityEngine.Mesh: an empty mesh (vertex count and triangle indices only).
namespace UnityEngine
{
    public class Mesh : Object
    {
        private int[] m_Triangles = new int[0];

        public int vertexCount { get { return 0; } }

        public int[] triangles { get { return m_Triangles; } }
    }
}
