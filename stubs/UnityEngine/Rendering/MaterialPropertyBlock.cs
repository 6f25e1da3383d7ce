// Stand-in for Unity's MaterialPropertyBlock: per-renderer shader property overrides kept by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public bool isEmpty => values.Count == 0;

        public void Clear() => values.Clear();

        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => values[nameID] = value;
        public float GetFloat(string name) => Get(Shader.PropertyToID(name), 0f);
        public float GetFloat(int nameID) => Get(nameID, 0f);

        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(string name) => (int)GetFloat(name);

        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public void SetColor(int nameID, Color value) => values[nameID] = value;
        public Color GetColor(string name) => Get(Shader.PropertyToID(name), Color.clear);
        public Color GetColor(int nameID) => Get(nameID, Color.clear);

        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(int nameID, Vector4 value) => values[nameID] = value;
        public Vector4 GetVector(string name) => Get(Shader.PropertyToID(name), Vector4.zero);
        public Vector4 GetVector(int nameID) => Get(nameID, Vector4.zero);

        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        public void SetTexture(int nameID, Texture value) => values[nameID] = value;
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name), null);

        public void SetFloatArray(string name, float[] value) => values[Shader.PropertyToID(name)] = value;
        public void SetFloatArray(int nameID, float[] value) => values[nameID] = value;
        public void SetVectorArray(string name, Vector4[] value) => values[Shader.PropertyToID(name)] = value;
        public void SetVectorArray(int nameID, Vector4[] value) => values[nameID] = value;
        public void SetMatrix(string name, Matrix4x4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetMatrix(int nameID, Matrix4x4 value) => values[nameID] = value;

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            values.Clear();
            foreach (var p in other.values) values[p.Key] = p.Value;
        }

        T Get<T>(int id, T fallback) => values.TryGetValue(id, out var v) && v is T t ? t : fallback;
    }
}
