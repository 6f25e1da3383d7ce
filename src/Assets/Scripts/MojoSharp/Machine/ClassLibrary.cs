using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MojoSharp.Machine
{
    // The classes a script can call (the subclasses of Class: Asset, Environment, Locution, Logger, Objective, Timer...)
    // and their [ClassMethod] methods, found by reflection
    public static class ClassLibrary
    {
        private static readonly Lazy<Dictionary<string, Type>> classes = new Lazy<Dictionary<string, Type>>(
            () => ReflectionUtils.GetSubTypesOfType(typeof(Class))
                .GroupBy(type => type.Name)
                .ToDictionary(group => group.Key, group => group.First()));

        public static IEnumerable<Type> Classes => classes.Value.Values;

        public static Type FindClass(string className)
        {
            return className != null && classes.Value.TryGetValue(className, out var type) ? type : null;
        }

        // The public method of the class marked with [ClassMethod], or null
        public static MethodInfo FindMethod(string className, string methodName)
        {
            var type = FindClass(className);
            if (type == null)
            {
                return null;
            }

            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(method => method.Name == methodName && method.GetParameters().Length == 0 && GetAttribute(method) != null);
        }

        public static ClassMethod GetAttribute(MethodInfo method)
        {
            return method.GetCustomAttributes(typeof(ClassMethod), true).FirstOrDefault() as ClassMethod;
        }

        // Number of parameters the method pops, from its declaration ("string assetName, bool enable")
        public static int ParameterCount(ClassMethod attribute)
        {
            if (attribute == null || string.IsNullOrWhiteSpace(attribute.Parameters))
            {
                return 0;
            }

            return attribute.Parameters.Split(',').Count(parameter => !string.IsNullOrWhiteSpace(parameter));
        }

        // True when the method leaves a value on the stack
        public static bool ReturnsValue(ClassMethod attribute)
        {
            return attribute != null && !string.IsNullOrWhiteSpace(attribute.ReturnType) && attribute.ReturnType.Trim() != "void";
        }
    }
}
