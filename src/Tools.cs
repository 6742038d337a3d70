using UnityEngine;

namespace OBTETIA.Util
{
    public static class Tools
    {
        public static Vector3 Vector2ToVector3(this Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static Vector2 Vector3ToVector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Direction from one point to another in degrees, in (-180, 180], measured clockwise
        /// from +x: 0 is right, 90 straight down, 180 left, -90 straight up.
        /// </summary>
        public static float Angle_360(Vector3 from, Vector3 to)
        {
            return Mathf.Atan2(from.y - to.y, to.x - from.x) * Mathf.Rad2Deg;
        }
    }
}
