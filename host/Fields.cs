using System;
using System.Reflection;

namespace Host
{
    /// <summary>
    /// The serialized fields that the host's prefab builders fill, as the Unity editor does: found by name on the
    /// object's type or one of its bases, whatever their access.
    /// </summary>
    internal static class Fields
    {
        public static FieldInfo Field(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }

        public static void Set(object target, string field, object value)
        {
            var info = Field(target, field);
            if (info == null)
            {
                throw new MissingFieldException(target.GetType().Name, field);
            }

            info.SetValue(target, value);
        }
    }
}
