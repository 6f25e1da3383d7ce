using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Hands objects to the components of a GameObject (or of its children) by calling, on every component that
    /// implements a given interface, a named method of that interface with the object.
    /// </summary>
    public class DependencySolver
    {
        public enum WhereToInject
        {
            Myself,
            Childrens
        }

        private class Dependency
        {
            public Type receiverType;
            public string methodName;
            public object value;
        }

        private readonly GameObject root;
        private readonly WhereToInject where;
        private readonly List<Dependency> dependencies = new List<Dependency>();

        public DependencySolver(GameObject root, WhereToInject where)
        {
            this.root = root;
            this.where = where;
        }

        /// <summary>Every component implementing receiverType gets methodName(value) called on Inject.</summary>
        public void AddDependency(Type receiverType, string methodName, object value)
        {
            dependencies.Add(new Dependency { receiverType = receiverType, methodName = methodName, value = value });
        }

        public void Inject()
        {
            Component[] components = where == WhereToInject.Childrens
                ? root.GetComponentsInChildren<Component>(true)
                : root.GetComponents<Component>();

            foreach (Dependency dependency in dependencies)
            {
                MethodInfo method = dependency.receiverType.GetMethod(dependency.methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                {
                    throw new MissingMethodException(dependency.receiverType.Name, dependency.methodName);
                }

                foreach (Component component in components)
                {
                    if (component != null && dependency.receiverType.IsInstanceOfType(component))
                    {
                        method.Invoke(component, new[] { dependency.value });
                    }
                }
            }
        }
    }
}
