namespace VehicleDynamics
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public static class ReflectionUtils
    {
        /// <summary>
        /// The values of the fields of obj (public or not, declared by its class or any base class) that hold a T,
        /// in declaration order from the most derived class; null fields are left out.
        /// </summary>
        public static IEnumerable<T> GetAllFields<T>(object obj) where T : class
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    if (typeof(T).IsAssignableFrom(field.FieldType) && field.GetValue(obj) is T value)
                    {
                        yield return value;
                    }
                }
            }
        }
    }
}
