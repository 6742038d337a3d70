// Stand-in for UnityEngine.Gizmos: editor drawing; draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        // Kept as set; nothing reads it back.
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
