/*
 * Reflection helpers. One collects the public instance and static fields of a type marked with
 * ExposedInDesignMode, under their display names. The other gathers the values of a type's public
 * static fields that hold that same type.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace TellaDor
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// The name is the attribute's declaredName, or the field name when declaredName is null or
        /// empty. variables may be null to collect names only. A duplicate name makes
        /// Dictionary.Add throw, and that name is then not added to varNames.
        /// </summary>
        public static void FillExposedVariables(Type type, List<string> varNames, Dictionary<string, FieldInfo> variables)
        {
            FieldInfo[] fields = type.GetFields();
            foreach (FieldInfo field in fields)
            {
                object[] attrs = field.GetCustomAttributes(typeof(TellaDor.Services.ExposedInDesignMode), false);
                if (attrs.Length > 0)
                {
                    var attr = attrs[0] as TellaDor.Services.ExposedInDesignMode;
                    if (attr != null)
                    {
                        string name = string.Empty;
                        if (!string.IsNullOrEmpty(attr.declaredName))
                            name = attr.declaredName;
                        else
                            name = field.Name;

                        if (variables != null)
                            variables.Add(name, field);
                        varNames.Add(name);
                    }
                }
            }
        }

        /// <summary>
        /// The values of the public static fields of T that hold a T (e.g. every StatisticId), in declaration order.
        /// </summary>
        public static List<T> GetAllPublicStaticFieldsInType<T>()
        {
            var values = new List<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // GetValue(null) reads a static field. A null value fails the is-pattern and is
                // skipped.
                if (typeof(T).IsAssignableFrom(field.FieldType) && field.GetValue(null) is T value)
                {
                    values.Add(value);
                }
            }
            return values;
        }
    }
}
