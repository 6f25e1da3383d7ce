using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TellaDor.SimulatorModes;
using UnityEngine;

/// <summary>
/// Runs every descriptor creator on a newly created object: for each descriptor found in it (and its children),
/// the creator of that descriptor type is made and its CreateGOs called.
/// </summary>
public static class CreatorTemplates
{
    private struct CreatorType
    {
        public Type Descriptor;
        public MethodInfo Create;
    }

    private static List<CreatorType> _creatorTypes;

    /// <summary>Dresses up go for the given mode with the creators of all the descriptors it holds.</summary>
    public static void Instantiate(GameObject go, Mode mode)
    {
        if (ObjectUtil.IsNull(go))
        {
            return;
        }
        foreach (CreatorType creatorType in CreatorTypes())
        {
            foreach (Component descriptor in go.GetComponentsInChildren(creatorType.Descriptor, true))
            {
                var creator = (IDescriptorCreators)creatorType.Create.Invoke(null, new object[] { descriptor });
                creator.CreateGOs(mode);
            }
        }
    }

    /// <summary>The concrete DescriptorCreators subclasses of the loaded assemblies, with their descriptor type.</summary>
    private static List<CreatorType> CreatorTypes()
    {
        if (_creatorTypes != null)
        {
            return _creatorTypes;
        }
        _creatorTypes = new List<CreatorType>();
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type type in types)
            {
                if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(IDescriptorCreators).IsAssignableFrom(type))
                {
                    continue;
                }
                for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                {
                    if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(DescriptorCreators<,>))
                    {
                        Type descriptorType = baseType.GetGenericArguments()[0];
                        MethodInfo create = baseType.GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null, new[] { descriptorType }, null);
                        _creatorTypes.Add(new CreatorType { Descriptor = descriptorType, Create = create });
                        break;
                    }
                }
            }
        }
        return _creatorTypes;
    }
}
