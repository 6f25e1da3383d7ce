// Stand-in for Odin's serializer (namespace Sirenix.Serialization): the hooks a Unity object uses to keep fields
// that Unity cannot serialize. Here no asset data is written or read, so the data block stays as it is.
using System;
using System.Collections.Generic;

namespace Sirenix.Serialization
{
    [Serializable]
    public struct SerializationData
    {
        public string SerializedFormat;
        public byte[] SerializedBytes;
        public List<UnityEngine.Object> ReferencedUnityObjects;
        public string SerializedBytesString;
        public UnityEngine.Object Prefab;
    }

    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ExcludeDataFromInspectorAttribute : Attribute
    {
    }

    public static class UnitySerializationUtility
    {
        // Nothing is serialized without the editor's asset pipeline: the object's fields already hold their values.
        public static void SerializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data)
        {
        }

        public static void DeserializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data)
        {
        }
    }
}
