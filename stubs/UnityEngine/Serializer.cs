// Stand-in for what Unity's serializer does to a new component or ScriptableObject: a serialized field (public or
// [SerializeField], not [NonSerialized]) is never null when its type is a string, an array, a List<T> or a
// [Serializable] class; it gets an empty value, and the [Serializable] objects nested in it are filled the same way.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        internal static void FillDefaults(object target) => FillDefaults(target, 0);

        // Unity fills the serialized objects nested in one (down to a depth of 10) the same way.
        static void FillDefaults(object target, int depth)
        {
            for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !IsSerialized(f))
                    {
                        continue;
                    }

                    var value = f.GetValue(target);
                    if (value == null)
                    {
                        value = Empty(f.FieldType);
                        if (value != null) f.SetValue(target, value);
                    }

                    if (depth < 10 && IsNested(value) && !(value is System.Collections.IList)) FillDefaults(value, depth + 1);
                }
            }
        }

        /// <summary>A field that Unity serializes: public or [SerializeField], and not [NonSerialized].</summary>
        internal static bool IsSerialized(FieldInfo f) => !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        /// <summary>A value that Unity serializes inside its owner (not a reference to an Object): a [Serializable]
        /// class, or an array or List of them.</summary>
        internal static bool IsNested(object value)
        {
            if (value == null || value is string || value is Object || value is Delegate) return false;
            var t = value.GetType();
            if (t.IsArray) return !t.GetElementType().IsValueType && !typeof(Object).IsAssignableFrom(t.GetElementType()) && t.GetElementType() != typeof(string);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var e = t.GetGenericArguments()[0];
                return !e.IsValueType && !typeof(Object).IsAssignableFrom(e) && e != typeof(string);
            }

            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? string.Empty).StartsWith("System");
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
