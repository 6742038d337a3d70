// Part of the Unity engine stand-in: UnityEngine.Screen, a size the host sets (default 1280 x 720).
namespace UnityEngine
{
    public sealed class Screen
    {
        private static int s_Width = 1280;
        private static int s_Height = 720;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        internal static void SetSize(int width, int height)
        {
            s_Width = width;
            s_Height = height;
        }
    }
}
