// Stand-in for Zenject's fluent binding chain: Bind<T>().WithId(..).To<..>().FromXxx(..).AsSingle/AsCached/AsTransient()
// .WithArguments(..).WhenInjectedInto<..>().NonLazy() fill in one BindInfo, which the DiContainer reads when resolving.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    internal enum ProviderKind
    {
        New,
        Instance,
        Method,
        Resolve,
        Prefab,
        PrefabResource,
        ComponentInHierarchy,
        NewComponentOnNewGameObject,
        NewComponentOn,
        ComponentOn,
    }

    internal enum ScopeKind
    {
        Unset,
        Transient,
        Cached,
        Single,
    }

    /// <summary>One binding: contracts (+ id, condition) mapped to concrete types made by a provider in a scope.</summary>
    internal sealed class BindInfo
    {
        public readonly DiContainer Owner;
        public readonly List<Type> Contracts;
        public readonly int Order;
        public readonly List<Type> ToTypes = new List<Type>();
        public object Identifier;
        public ProviderKind Kind = ProviderKind.New;
        public ScopeKind Scope = ScopeKind.Unset;
        public object Instance;
        public Func<InjectContext, object> Method;
        public object ResolveId;
        public UnityEngine.Object Prefab;
        public string ResourcePath;
        public GameObject TargetGameObject;
        public string GameObjectName;
        public readonly List<object> Arguments = new List<object>();
        public bool NonLazy;
        public Func<InjectContext, bool> Condition;
        /// <summary>AsCached instances, per concrete type.</summary>
        public readonly Dictionary<Type, object> Cache = new Dictionary<Type, object>();
        /// <summary>Called on each newly made instance, after injection (factories use it).</summary>
        public Action<object> OnCreated;

        public BindInfo(DiContainer owner, IEnumerable<Type> contracts, int order)
        {
            Owner = owner;
            Contracts = contracts.Distinct().ToList();
            Order = order;
        }

        /// <summary>The concrete types this binding gives for the contract.</summary>
        public IEnumerable<Type> ConcreteTypesFor(Type contract)
        {
            if (Kind == ProviderKind.Instance) return new[] { Instance?.GetType() ?? contract };
            if (ToTypes.Count == 0) return new[] { contract };
            return ToTypes.Where(t => contract.IsAssignableFrom(t) || Kind == ProviderKind.Method || Kind == ProviderKind.Resolve);
        }

        /// <summary>What makes instances of this binding distinct for AsSingle: the concrete type, the provider and its source.</summary>
        public object SourceKey()
        {
            switch (Kind)
            {
                case ProviderKind.Method: return Method;
                case ProviderKind.Prefab: return Prefab;
                case ProviderKind.PrefabResource: return ResourcePath;
                case ProviderKind.NewComponentOn:
                case ProviderKind.ComponentOn: return TargetGameObject;
                default: return null;
            }
        }

        /// <summary>Whether the container itself makes the instances (so their lifecycle interfaces are its business).</summary>
        public bool CreatesInstances =>
            Kind == ProviderKind.New || Kind == ProviderKind.Method || Kind == ProviderKind.Prefab || Kind == ProviderKind.PrefabResource ||
            Kind == ProviderKind.NewComponentOnNewGameObject || Kind == ProviderKind.NewComponentOn;
    }

    public class ConditionCopyNonLazyBinder
    {
        internal readonly BindInfo Info;

        internal ConditionCopyNonLazyBinder(BindInfo info)
        {
            Info = info;
        }

        /// <summary>Resolves the binding when the container finishes installing.</summary>
        public void NonLazy()
        {
            Info.NonLazy = true;
        }

        public void Lazy()
        {
            Info.NonLazy = false;
        }

        public ConditionCopyNonLazyBinder When(Func<InjectContext, bool> condition)
        {
            Info.Condition = condition;
            return this;
        }

        public ConditionCopyNonLazyBinder WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));

        public ConditionCopyNonLazyBinder WhenInjectedInto(params Type[] targets)
        {
            return When(ctx => ctx.ObjectType != null && targets.Any(t => t.IsAssignableFrom(ctx.ObjectType)));
        }

        public ConditionCopyNonLazyBinder WhenNotInjectedInto<T>()
        {
            return When(ctx => ctx.ObjectType == null || !typeof(T).IsAssignableFrom(ctx.ObjectType));
        }

        /// <summary>Sub-containers already see their parents' bindings; kept for source compatibility.</summary>
        public ConditionCopyNonLazyBinder CopyIntoAllSubContainers() => this;
    }

    public class ArgConditionCopyNonLazyBinder : ConditionCopyNonLazyBinder
    {
        internal ArgConditionCopyNonLazyBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>Values handed to the new instance's constructor / [Inject] members before the container is asked (matched by type).</summary>
        public ConditionCopyNonLazyBinder WithArguments(params object[] args)
        {
            Info.Arguments.Clear();
            Info.Arguments.AddRange(args);
            return this;
        }
    }

    public class ScopeArgConditionCopyNonLazyBinder : ArgConditionCopyNonLazyBinder
    {
        internal ScopeArgConditionCopyNonLazyBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>One instance per concrete type (and provider) per container, shared by every contract bound to it.</summary>
        public ArgConditionCopyNonLazyBinder AsSingle()
        {
            Info.Scope = ScopeKind.Single;
            return this;
        }

        /// <summary>One instance per concrete type for this binding.</summary>
        public ArgConditionCopyNonLazyBinder AsCached()
        {
            Info.Scope = ScopeKind.Cached;
            return this;
        }

        /// <summary>A new instance every time (the default).</summary>
        public ArgConditionCopyNonLazyBinder AsTransient()
        {
            Info.Scope = ScopeKind.Transient;
            return this;
        }
    }

    /// <summary>What BindInstance returns: an id may still be given.</summary>
    public class IdScopeConditionCopyNonLazyBinder : ScopeArgConditionCopyNonLazyBinder
    {
        internal IdScopeConditionCopyNonLazyBinder(BindInfo info) : base(info)
        {
        }

        public ScopeArgConditionCopyNonLazyBinder WithId(object identifier)
        {
            Info.Identifier = identifier;
            return this;
        }
    }

    public class FromBinder : ScopeArgConditionCopyNonLazyBinder
    {
        internal FromBinder(BindInfo info) : base(info)
        {
        }

        ScopeArgConditionCopyNonLazyBinder Set(ProviderKind kind)
        {
            Info.Kind = kind;
            return this;
        }

        /// <summary>Constructs the concrete type, injecting constructor, fields, properties and methods (the default).</summary>
        public ScopeArgConditionCopyNonLazyBinder FromNew() => Set(ProviderKind.New);

        public ScopeArgConditionCopyNonLazyBinder FromInstance(object instance)
        {
            Info.Instance = instance;
            return Set(ProviderKind.Instance);
        }

        /// <summary>Gets the concrete type from the container (optionally by id) instead of making one.</summary>
        public ScopeArgConditionCopyNonLazyBinder FromResolve() => FromResolve(null);

        public ScopeArgConditionCopyNonLazyBinder FromResolve(object subIdentifier)
        {
            Info.ResolveId = subIdentifier;
            return Set(ProviderKind.Resolve);
        }

        /// <summary>Instantiates the prefab (injecting all its MonoBehaviours) and returns its component of the concrete type.</summary>
        public ScopeArgConditionCopyNonLazyBinder FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            if (ReferenceEquals(prefab, null)) throw new ZenjectException("Null prefab given to FromComponentInNewPrefab for " + string.Join(", ", Info.Contracts.Select(ZenTypeInfo.Name)));
            Info.Prefab = prefab;
            return Set(ProviderKind.Prefab);
        }

        /// <summary>Zenject 4/5 name of FromComponentInNewPrefab.</summary>
        public ScopeArgConditionCopyNonLazyBinder FromPrefab(UnityEngine.Object prefab) => FromComponentInNewPrefab(prefab);

        public ScopeArgConditionCopyNonLazyBinder FromComponentInNewPrefabResource(string resourcePath)
        {
            Info.ResourcePath = resourcePath;
            return Set(ProviderKind.PrefabResource);
        }

        public ScopeArgConditionCopyNonLazyBinder FromPrefabResource(string resourcePath) => FromComponentInNewPrefabResource(resourcePath);

        /// <summary>The first component of the concrete type among the scene's objects (inactive ones included).</summary>
        public ScopeArgConditionCopyNonLazyBinder FromComponentInHierarchy() => Set(ProviderKind.ComponentInHierarchy);

        public ScopeArgConditionCopyNonLazyBinder FromNewComponentOnNewGameObject() => FromNewComponentOnNewGameObject(null);

        public ScopeArgConditionCopyNonLazyBinder FromNewComponentOnNewGameObject(string gameObjectName)
        {
            Info.GameObjectName = gameObjectName;
            return Set(ProviderKind.NewComponentOnNewGameObject);
        }

        public ScopeArgConditionCopyNonLazyBinder FromNewComponentOn(GameObject gameObject)
        {
            Info.TargetGameObject = gameObject;
            return Set(ProviderKind.NewComponentOn);
        }

        public ScopeArgConditionCopyNonLazyBinder FromComponentOn(GameObject gameObject)
        {
            Info.TargetGameObject = gameObject;
            return Set(ProviderKind.ComponentOn);
        }

        public ScopeArgConditionCopyNonLazyBinder FromMethodUntyped(Func<InjectContext, object> method)
        {
            Info.Method = method;
            return Set(ProviderKind.Method);
        }
    }

    public class FromBinderNonGeneric : FromBinder
    {
        internal FromBinderNonGeneric(BindInfo info) : base(info)
        {
        }

        public ScopeArgConditionCopyNonLazyBinder FromMethod<TConcrete>(Func<InjectContext, TConcrete> method) => FromMethodUntyped(ctx => method(ctx));
    }

    public class FromBinderGeneric<TContract> : FromBinder
    {
        internal FromBinderGeneric(BindInfo info) : base(info)
        {
        }

        public ScopeArgConditionCopyNonLazyBinder FromInstance(TContract instance) => base.FromInstance(instance);

        public ScopeArgConditionCopyNonLazyBinder FromMethod(Func<InjectContext, TContract> method) => FromMethodUntyped(ctx => method(ctx));

        public ScopeArgConditionCopyNonLazyBinder FromMethod(Func<TContract> method) => FromMethodUntyped(ctx => method());
    }

    public class ConcreteBinderNonGeneric : FromBinderNonGeneric
    {
        internal ConcreteBinderNonGeneric(BindInfo info) : base(info)
        {
        }

        public FromBinderNonGeneric To<TConcrete>() => To(typeof(TConcrete));

        public FromBinderNonGeneric To(params Type[] concreteTypes)
        {
            Info.ToTypes.Clear();
            Info.ToTypes.AddRange(concreteTypes);
            return this;
        }

        public FromBinderNonGeneric ToSelf()
        {
            Info.ToTypes.Clear();
            return this;
        }
    }

    public class ConcreteIdBinderNonGeneric : ConcreteBinderNonGeneric
    {
        internal ConcreteIdBinderNonGeneric(BindInfo info) : base(info)
        {
        }

        public ConcreteBinderNonGeneric WithId(object identifier)
        {
            Info.Identifier = identifier;
            return this;
        }
    }

    public class ConcreteBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        internal ConcreteBinderGeneric(BindInfo info) : base(info)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            Info.ToTypes.Clear();
            Info.ToTypes.Add(typeof(TConcrete));
            return new FromBinderGeneric<TConcrete>(Info);
        }

        public FromBinderNonGeneric To(params Type[] concreteTypes)
        {
            Info.ToTypes.Clear();
            Info.ToTypes.AddRange(concreteTypes);
            return new FromBinderNonGeneric(Info);
        }

        public FromBinderGeneric<TContract> ToSelf()
        {
            Info.ToTypes.Clear();
            return this;
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : ConcreteBinderGeneric<TContract>
    {
        internal ConcreteIdBinderGeneric(BindInfo info) : base(info)
        {
        }

        public ConcreteBinderGeneric<TContract> WithId(object identifier)
        {
            Info.Identifier = identifier;
            return this;
        }
    }
}
