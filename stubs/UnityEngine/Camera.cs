// Part of the Unity engine stand-in: UnityEngine.Camera, an orthographic camera (aspect from Screen); draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Half the view's height in world units.
        private const float OrthographicSize = 5f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineWorld.LiveComponents<Camera>())
                {
                    if (c.m_Enabled && c.m_GameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // Pixels to world around the camera's position; z of the result is the camera's z plus the input z.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = OrthographicSize;
            float w = h * aspect;
            return new Vector3(
                c.x + (position.x / Screen.width * 2f - 1f) * w,
                c.y + (position.y / Screen.height * 2f - 1f) * h,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = OrthographicSize;
            float w = h * aspect;
            return new Vector3(
                ((position.x - c.x) / w + 1f) * 0.5f * Screen.width,
                ((position.y - c.y) / h + 1f) * 0.5f * Screen.height,
                position.z - c.z);
        }
    }
}
