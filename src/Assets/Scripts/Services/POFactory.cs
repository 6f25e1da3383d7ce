using System;
using System.Linq;
using Zenject;

namespace TellaDor.Factories
{
    /// <summary>
    /// Plain object factory: finds the class named by the configuration (short or full name) among the loaded
    /// assemblies and makes it with the container, so it gets its injections.
    /// </summary>
    public class POFactory : IPOFactory
    {
        private readonly DiContainer container;

        public POFactory(DiContainer container)
        {
            this.container = container;
        }

        public T Instantiate<T>(string implementationName)
        {
            Type implementation = FindImplementation(typeof(T), implementationName);
            if (implementation == null)
            {
                throw new ArgumentException(string.Format("No implementation of {0} named [{1}]", typeof(T).Name, implementationName));
            }

            return (T)container.Instantiate(implementation);
        }

        private static Type FindImplementation(Type contract, string implementationName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => GetTypes(assembly))
                .Where(type => !type.IsAbstract && contract.IsAssignableFrom(type))
                .FirstOrDefault(type => type.FullName == implementationName || type.Name == implementationName);
        }

        private static Type[] GetTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null).ToArray();
            }
        }
    }
}
