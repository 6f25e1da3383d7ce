// Stand-in for Unity's Shader: a named shader asset, the property-name ids and the global shader values
// (kept in a dictionary; Get returns what Set stored).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();

        Shader(string name)
        {
            this.name = name;
        }

        public bool isSupported => true;
        public int maximumLOD { get; set; } = -1;
        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        // Every shader name resolves: the project's shaders are assets that exist in the player.
        public static Shader Find(string name)
        {
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader(name);
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        public static void SetGlobalFloat(string name, float value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalFloat(int nameID, float value) => globals[nameID] = value;
        public static float GetGlobalFloat(string name) => Get(PropertyToID(name), 0f);
        public static float GetGlobalFloat(int nameID) => Get(nameID, 0f);
        public static void SetGlobalInt(string name, int value) => SetGlobalFloat(name, value);
        public static void SetGlobalVector(string name, Vector4 value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalVector(int nameID, Vector4 value) => globals[nameID] = value;
        public static Vector4 GetGlobalVector(string name) => Get(PropertyToID(name), Vector4.zero);
        public static void SetGlobalColor(string name, Color value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalColor(int nameID, Color value) => globals[nameID] = value;
        public static Color GetGlobalColor(string name) => Get(PropertyToID(name), Color.clear);
        public static void SetGlobalTexture(string name, Texture value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalTexture(int nameID, Texture value) => globals[nameID] = value;
        public static Texture GetGlobalTexture(string name) => Get<Texture>(PropertyToID(name), null);
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => globals[PropertyToID(name)] = value;
        public static void EnableKeyword(string keyword) => globalKeywords.Add(keyword);
        public static void DisableKeyword(string keyword) => globalKeywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => globalKeywords.Contains(keyword);

        static T Get<T>(int id, T fallback) => globals.TryGetValue(id, out var v) && v is T t ? t : fallback;
    }
}
