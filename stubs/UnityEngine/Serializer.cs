// Stand-in for what Unity's serializer does to a new component or ScriptableObject: a serialized field (public or
// [SerializeField], not [NonSerialized]) is never null when its type is a string, an array, a List<T> or a
// [Serializable] class; it gets an empty value.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        internal static void FillDefaults(object target)
        {
            for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(target) != null)
                    {
                        continue;
                    }

                    var value = Empty(f.FieldType);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object Empty(Type t)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(t);
            }

            return null;
        }
    }
}
