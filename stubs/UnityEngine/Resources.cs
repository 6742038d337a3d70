// Part of the Unity engine stand-in: UnityEngine.Resources. Prefabs come from EngineHost.RegisterPrefab; files from
// Application.dataPath/Resources: TextAsset (.txt, .json, .bytes, ...), AudioClip (.wav, a blank clip as long as
// its header says), ScriptableObject (.asset, JSON read with JsonUtility into the type asked for). Missing: null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly HashSet<string> s_TextExtensions = new HashSet<string>
        {
            ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt",
        };

        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            GameObject prefab;
            if (EngineWorld.Prefabs.TryGetValue(path, out prefab) && prefab != null)
            {
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    return prefab;
                }
                if (typeof(Component).IsAssignableFrom(type))
                {
                    return prefab.GetComponent(type);
                }
            }
            foreach (string file in Candidates(path))
            {
                Object asset = LoadFile(file, type);
                if (asset != null)
                {
                    return asset;
                }
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest(path, type);
            EngineWorld.Operations.Add(request);
            return request;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        // Files whose name without extension matches the path's last part, exact case first.
        private static List<string> Candidates(string path)
        {
            List<string> result = new List<string>();
            string root = Path.Combine(Application.dataPath, "Resources");
            string dirPart = Path.GetDirectoryName(path);
            string dir = string.IsNullOrEmpty(dirPart) ? root : Path.Combine(root, dirPart);
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return result;
            }
            List<string> other = new List<string>();
            foreach (string file in Directory.GetFiles(dir))
            {
                if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string stem = Path.GetFileNameWithoutExtension(file);
                if (stem == name)
                {
                    result.Add(file);
                }
                else if (string.Equals(stem, name, StringComparison.OrdinalIgnoreCase))
                {
                    other.Add(file);
                }
            }
            result.Sort(StringComparer.Ordinal);
            other.Sort(StringComparer.Ordinal);
            result.AddRange(other);
            return result;
        }

        private static Object LoadFile(string file, Type type)
        {
            Object cached;
            if (s_Cache.TryGetValue(file, out cached) && cached != null && type.IsInstanceOfType(cached))
            {
                return cached;
            }
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (ext == ".asset")
            {
                if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    asset = so;
                }
            }
            else if (ext == ".wav")
            {
                if (type.IsAssignableFrom(typeof(AudioClip)))
                {
                    asset = AudioClip.CreatePlaceholder(name, WavLength(File.ReadAllBytes(file)));
                }
            }
            else if (s_TextExtensions.Contains(ext))
            {
                if (type.IsAssignableFrom(typeof(TextAsset)))
                {
                    asset = new TextAsset(name, File.ReadAllBytes(file));
                }
            }
            if (asset != null)
            {
                asset.name = name;
                s_Cache[file] = asset;
            }
            return asset;
        }

        // Seconds of sound in a RIFF/WAVE file: the data chunk's size over the format's bytes per second.
        private static float WavLength(byte[] data)
        {
            if (data.Length < 12 || data[0] != 'R' || data[1] != 'I' || data[2] != 'F' || data[3] != 'F')
            {
                return 0f;
            }
            int byteRate = 0;
            long dataSize = -1;
            int pos = 12;
            while (pos + 8 <= data.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                long size = BitConverter.ToUInt32(data, pos + 4);
                if (id == "fmt " && pos + 20 <= data.Length)
                {
                    byteRate = BitConverter.ToInt32(data, pos + 16);
                }
                else if (id == "data")
                {
                    dataSize = size;
                    break;
                }
                pos += 8 + (int)size + (int)(size & 1);
            }
            if (byteRate <= 0 || dataSize < 0)
            {
                return 0f;
            }
            return (float)(dataSize / (double)byteRate);
        }
    }
}
