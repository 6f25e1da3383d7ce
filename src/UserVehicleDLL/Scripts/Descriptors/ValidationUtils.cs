using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Reflection helpers for the descriptors' validation.
/// </summary>
public static class ValidationUtils
{
    private const BindingFlags InstanceFields =
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Looks over the fields of <paramref name="objectToCheck"/> (its own and the inherited ones) marked
    /// with [NotNull] and tells whether any of them is null. A UnityEngine.Object that is missing or
    /// destroyed counts as null, as in Unity. <paramref name="message"/> gets one line for each null
    /// field (empty when there is none). A null object to check counts as a null field itself.
    /// </summary>
    public static bool AreThereNullFields(object objectToCheck, out string message)
    {
        if (ObjectUtil.IsNull(objectToCheck))
        {
            message = "The object to check is null. Please fill\n";
            return true;
        }

        var builder = new StringBuilder();
        foreach (var field in GetNotNullFields(objectToCheck.GetType()))
        {
            if (field.FieldType.IsValueType && Nullable.GetUnderlyingType(field.FieldType) == null)
            {
                continue;
            }

            if (ObjectUtil.IsNull(field.GetValue(objectToCheck)))
            {
                builder.AppendFormat("Field {0} ({1}) is null. Please fill\n", field.Name, field.FieldType.Name);
            }
        }

        message = builder.ToString();
        return message.Length > 0;
    }

    private static IEnumerable<FieldInfo> GetNotNullFields(Type type)
    {
        var hierarchy = new Stack<Type>();
        for (var current = type; current != null && current != typeof(object); current = current.BaseType)
        {
            hierarchy.Push(current);
        }

        // Base class fields first, in declaration order.
        while (hierarchy.Count > 0)
        {
            foreach (var field in hierarchy.Pop().GetFields(InstanceFields))
            {
                if (field.IsDefined(typeof(NotNullAttribute), false))
                {
                    yield return field;
                }
            }
        }
    }
}
