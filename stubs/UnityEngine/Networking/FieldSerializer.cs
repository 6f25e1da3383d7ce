// Stand-in for the serialization code that Unity's UNET weaver generates for MessageBase subclasses: writes and
// reads the public instance fields of a message (numbers, bool, char, string, enums, byte arrays, Unity vectors,
// NetworkInstanceId/NetworkHash128, arrays and List<T> of those, and structs or classes made of them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    internal static class FieldSerializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MessageBase) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            fields = chain.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized)
                    .OrderBy(f => f.MetadataToken))
                .ToArray();
            return fieldCache[type] = fields;
        }

        internal static void WriteFields(NetworkWriter writer, object target)
        {
            foreach (var field in Fields(target.GetType())) Write(writer, field.FieldType, field.GetValue(target));
        }

        internal static void ReadFields(NetworkReader reader, object target)
        {
            foreach (var field in Fields(target.GetType())) field.SetValue(target, Read(reader, field.FieldType));
        }

        internal static void WriteValue(NetworkWriter writer, Type type, object value) => Write(writer, type, value);

        internal static object ReadValue(NetworkReader reader, Type type) => Read(reader, type);

        static void Write(NetworkWriter w, Type type, object value)
        {
            if (type.IsEnum)
            {
                Write(w, Enum.GetUnderlyingType(type), Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
                return;
            }

            switch (value)
            {
                case bool v when type == typeof(bool): w.Write(v); return;
                case byte v when type == typeof(byte): w.Write(v); return;
                case sbyte v when type == typeof(sbyte): w.Write(v); return;
                case short v when type == typeof(short): w.Write(v); return;
                case ushort v when type == typeof(ushort): w.Write(v); return;
                case int v when type == typeof(int): w.Write(v); return;
                case uint v when type == typeof(uint): w.Write(v); return;
                case long v when type == typeof(long): w.Write(v); return;
                case ulong v when type == typeof(ulong): w.Write(v); return;
                case float v when type == typeof(float): w.Write(v); return;
                case double v when type == typeof(double): w.Write(v); return;
                case decimal v when type == typeof(decimal): w.Write(v); return;
                case char v when type == typeof(char): w.Write(v); return;
                case NetworkInstanceId v: w.Write(v); return;
                case NetworkSceneId v: w.Write(v); return;
                case NetworkHash128 v: w.Write(v); return;
            }

            if (type == typeof(string))
            {
                w.Write((string)value);
                return;
            }

            if (type == typeof(byte[]))
            {
                w.WriteBytesFull((byte[])value);
                return;
            }

            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract)
            {
                throw new NotSupportedException("UNET cannot serialize a field of type " + type.FullName);
            }

            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)value;
                w.Write(list == null ? -1 : list.Count);
                if (list != null)
                {
                    foreach (var item in list) Write(w, element, item);
                }

                return;
            }

            if (!type.IsValueType)
            {
                w.Write(value != null);
                if (value == null) return;
            }

            WriteFields(w, value);
        }

        static object Read(NetworkReader r, Type type)
        {
            if (type.IsEnum) return Enum.ToObject(type, Read(r, Enum.GetUnderlyingType(type)));
            if (type == typeof(bool)) return r.ReadBoolean();
            if (type == typeof(byte)) return r.ReadByte();
            if (type == typeof(sbyte)) return r.ReadSByte();
            if (type == typeof(short)) return r.ReadInt16();
            if (type == typeof(ushort)) return r.ReadUInt16();
            if (type == typeof(int)) return r.ReadInt32();
            if (type == typeof(uint)) return r.ReadUInt32();
            if (type == typeof(long)) return r.ReadInt64();
            if (type == typeof(ulong)) return r.ReadUInt64();
            if (type == typeof(float)) return r.ReadSingle();
            if (type == typeof(double)) return r.ReadDouble();
            if (type == typeof(decimal)) return r.ReadDecimal();
            if (type == typeof(char)) return r.ReadChar();
            if (type == typeof(NetworkInstanceId)) return r.ReadNetworkId();
            if (type == typeof(NetworkSceneId)) return r.ReadSceneId();
            if (type == typeof(NetworkHash128)) return r.ReadNetworkHash128();
            if (type == typeof(string)) return r.ReadString();
            if (type == typeof(byte[])) return r.ReadBytesAndSize();
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract)
            {
                throw new NotSupportedException("UNET cannot deserialize a field of type " + type.FullName);
            }

            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                int count = r.ReadInt32();
                if (count < 0) return null;
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(element, count);
                    for (int i = 0; i < count; i++) array.SetValue(Read(r, element), i);
                    return array;
                }

                var list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++) list.Add(Read(r, element));
                return list;
            }

            if (!type.IsValueType && !r.ReadBoolean()) return null;
            var value = Activator.CreateInstance(type, true);
            ReadFields(r, value);
            return value;
        }
    }
}
