 /// <summary>
 /// Groups tag name strings as static fields; each value is compared as text, so it must equal a
 /// Unity project tag exactly.
 /// </summary>
 public class WorldTag
    {
        public static string Tag_Glass = "Glass";
        public static string Tag_Plane = "Plane";
        public static string Tag_Water = "Water";
        public static string Tag_Metal = "Metal";
        public static string Tag_Wood = "Wood";
        public static string Tag_Meat = "Meat";
        public static string Tag_Floor = "Floor";
        public static string Tag_EE = "EE";
    }
