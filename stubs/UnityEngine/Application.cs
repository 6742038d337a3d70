// Part of the Unity engine stand-in: UnityEngine.Application (paths beside the built program; Quit).
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        // GAME_PERSISTENT_DATA_PATH when set (read at each access), else <program folder>/PersistentData.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        internal static bool s_QuitRequested;

        // Ends the host's run: EngineHost.QuitRequested turns true and EngineHost.Step runs no more frames.
        public static void Quit()
        {
            s_QuitRequested = true;
        }

        public static string identifier
        {
            get { return "com.example.zombiegame"; }
        }
    }
}
