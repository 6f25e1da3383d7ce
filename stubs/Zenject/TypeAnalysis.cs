// Stand-in for Zenject's InjectContext and type analysis: describes one dependency being resolved, and finds (once
// per type, by reflection) the constructor and the [Inject] fields, properties and methods, base classes' private ones included.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Zenject
{
    /// <summary>One dependency being resolved: its type, id, optionality, and the object it is for.</summary>
    public class InjectContext
    {
        public InjectContext()
        {
        }

        public InjectContext(DiContainer container, Type memberType) : this(container, memberType, null, false)
        {
        }

        public InjectContext(DiContainer container, Type memberType, object identifier) : this(container, memberType, identifier, false)
        {
        }

        public InjectContext(DiContainer container, Type memberType, object identifier, bool optional)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
            Optional = optional;
        }

        public DiContainer Container { get; set; }
        public Type MemberType { get; set; }
        public object Identifier { get; set; }
        public bool Optional { get; set; }
        public InjectSources SourceType { get; set; }
        /// <summary>The type of the object that receives the dependency (null at the top level).</summary>
        public Type ObjectType { get; set; }
        public object ObjectInstance { get; set; }
        public string MemberName { get; set; }
        public InjectContext ParentContext { get; set; }

        internal InjectContext CreateSubContext(Type memberType, object identifier)
        {
            return new InjectContext
            {
                Container = Container,
                MemberType = memberType,
                Identifier = identifier,
                Optional = Optional,
                SourceType = SourceType,
                ObjectType = ObjectType,
                ObjectInstance = ObjectInstance,
                MemberName = MemberName,
                ParentContext = ParentContext,
            };
        }

        internal string Describe()
        {
            return ZenTypeInfo.Name(MemberType) + (Identifier != null ? " (Id = '" + Identifier + "')" : string.Empty);
        }

        /// <summary>The chain of objects being built, outermost first.</summary>
        internal string ObjectGraph()
        {
            var chain = new List<string>();
            Type outermost = null;
            for (var c = this; c != null; c = c.ParentContext)
            {
                if (c.ObjectType == null) continue;
                outermost = c.ObjectType;
                if (c.MemberName != null) chain.Add(ZenTypeInfo.Name(c.ObjectType) + "." + c.MemberName);
            }

            if (chain.Count == 0 && outermost != null) chain.Add(ZenTypeInfo.Name(outermost));

            chain.Reverse();
            var sb = new StringBuilder();
            foreach (var s in chain) sb.Append("  ").Append(s).Append('\n');
            return sb.ToString();
        }
    }

    /// <summary>One injectable slot: a constructor or method parameter, a field or a property.</summary>
    internal sealed class InjectableInfo
    {
        public Type MemberType;
        public object Identifier;
        public bool Optional;
        public InjectSources Source;
        public string MemberName;
        public bool HasDefaultValue;
        public object DefaultValue;
        public Action<object, object> Setter;
    }

    internal sealed class InjectMethodInfo
    {
        public MethodInfo Method;
        public List<InjectableInfo> Parameters;
    }

    internal sealed class ZenTypeInfo
    {
        static readonly Dictionary<Type, ZenTypeInfo> Cache = new Dictionary<Type, ZenTypeInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public readonly Type Type;
        public readonly ConstructorInfo Constructor;
        public readonly List<InjectableInfo> ConstructorParameters = new List<InjectableInfo>();
        public readonly List<InjectableInfo> Members = new List<InjectableInfo>();
        public readonly List<InjectMethodInfo> Methods = new List<InjectMethodInfo>();

        ZenTypeInfo(Type type)
        {
            Type = type;
            if (!type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters)
            {
                Constructor = ChooseConstructor(type);
                if (Constructor != null) ConstructorParameters.AddRange(Constructor.GetParameters().Select(ForParameter));
            }

            // Base classes first, so a base class's [Inject] methods run before the derived class's.
            var levels = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) levels.Add(t);
            levels.Reverse();
            var seenMethods = new HashSet<MethodInfo>();
            foreach (var t in levels)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    var attr = f.GetCustomAttribute<InjectAttributeBase>(true);
                    if (attr == null) continue;
                    var field = f;
                    Members.Add(ForMember(attr, f.FieldType, f.Name, (o, v) => field.SetValue(o, v)));
                }

                foreach (var p in t.GetProperties(Declared))
                {
                    var attr = p.GetCustomAttribute<InjectAttributeBase>(true);
                    if (attr == null || p.GetIndexParameters().Length > 0) continue;
                    var setter = PropertySetter(t, p);
                    if (setter == null) throw new ZenjectException("Property '" + p.Name + "' of '" + Name(t) + "' is marked [Inject] but cannot be set.");
                    Members.Add(ForMember(attr, p.PropertyType, p.Name, setter));
                }

                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.GetCustomAttribute<InjectAttributeBase>(true) == null || m.ContainsGenericParameters) continue;
                    // An [Inject] virtual method overridden below is called once, through its base definition.
                    if (!seenMethods.Add(m.GetBaseDefinition())) continue;
                    Methods.Add(new InjectMethodInfo { Method = m, Parameters = m.GetParameters().Select(ForParameter).ToList() });
                }
            }
        }

        public static ZenTypeInfo Get(Type type)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(type, out var info)) Cache[type] = info = new ZenTypeInfo(type);
                return info;
            }
        }

        /// <summary>An [Inject] constructor if any; else the public constructor with the most parameters; else the non-public one with the most.</summary>
        static ConstructorInfo ChooseConstructor(Type type)
        {
            var all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (all.Length == 0) return null;
            var marked = all.FirstOrDefault(c => c.GetCustomAttribute<InjectAttributeBase>(true) != null);
            if (marked != null) return marked;
            var candidates = all.Where(c => c.IsPublic).ToList();
            if (candidates.Count == 0) candidates = all.ToList();
            return candidates.OrderByDescending(c => c.GetParameters().Length).First();
        }

        static Action<object, object> PropertySetter(Type declaring, PropertyInfo p)
        {
            var set = p.GetSetMethod(true);
            if (set != null) return (o, v) => p.SetValue(o, v);
            var backing = declaring.GetField("<" + p.Name + ">k__BackingField", Declared);
            if (backing != null) return (o, v) => backing.SetValue(o, v);
            return null;
        }

        static InjectableInfo ForMember(InjectAttributeBase attr, Type memberType, string name, Action<object, object> setter)
        {
            return new InjectableInfo
            {
                MemberType = memberType,
                Identifier = attr.Id,
                Optional = attr.Optional,
                Source = attr.Source,
                MemberName = name,
                Setter = setter,
            };
        }

        static InjectableInfo ForParameter(ParameterInfo p)
        {
            var attr = p.GetCustomAttribute<InjectAttributeBase>(true);
            object defaultValue = null;
            if (p.HasDefaultValue)
            {
                defaultValue = p.DefaultValue;
                if ((defaultValue == null || defaultValue is DBNull) && p.ParameterType.IsValueType) defaultValue = Activator.CreateInstance(p.ParameterType);
                else if (defaultValue is DBNull) defaultValue = null;
            }

            return new InjectableInfo
            {
                MemberType = p.ParameterType,
                Identifier = attr?.Id,
                Optional = (attr != null && attr.Optional) || p.HasDefaultValue,
                Source = attr?.Source ?? InjectSources.Any,
                MemberName = p.Name,
                HasDefaultValue = p.HasDefaultValue,
                DefaultValue = defaultValue,
            };
        }

        /// <summary>A readable type name, generic arguments included.</summary>
        public static string Name(Type type)
        {
            if (type == null) return "null";
            if (!type.IsGenericType) return type.Name;
            var name = type.Name;
            int tick = name.IndexOf('`');
            if (tick >= 0) name = name.Substring(0, tick);
            return name + "<" + string.Join(", ", type.GetGenericArguments().Select(Name)) + ">";
        }
    }
}
