using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MojoSharp
{
    // Type lookups of MojoSharp (script classes, instructions, smart methods, Training Manager steps).
    // Its callers import MojoSharp.Utils, but it stands in MojoSharp itself: MojoSharp was an assembly of its own in
    // Unity, and here a project-wide global ReflectionUtils (the one StatisticsFilter names global::ReflectionUtils)
    // would otherwise hide it from the MojoSharp.* namespaces, which look up the global namespace before their usings
    public static class ReflectionUtils
    {
        // Every concrete class that derives from baseType, in the loaded assemblies (in declaration order)
        public static List<Type> GetSubTypesOfType(Type baseType)
        {
            var subTypes = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var type in GetLoadableTypes(assembly))
                {
                    if (type != null && type.IsClass && !type.IsAbstract && baseType.IsAssignableFrom(type) && type != baseType)
                    {
                        subTypes.Add(type);
                    }
                }
            }

            return subTypes;
        }

        // Names of the public instance methods of type (and of its base types) marked with the attribute T
        public static List<string> GetMethodsNamesWithAttribute<T>(Type type) where T : Attribute
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(method => method.GetCustomAttributes(typeof(T), true).Length > 0)
                .Select(method => method.Name)
                .Distinct()
                .ToList();
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
