// Stand-in for Zenject's DiContainer: a working dependency-injection container. It keeps bindings (contract + id ->
// provider + scope), resolves them (constructor, field, property and method injection, [Inject(Id)], optional members,
// List<T> = all bindings of T, parent-container fallback), injects existing objects and GameObjects, and
// instantiates classes, components and prefabs with their dependencies filled in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        static int bindingCounter;
        /// <summary>Objects already injected (so scene injection and FromInstance do not inject them twice).</summary>
        static readonly ConditionalWeakTable<object, object> Injected = new ConditionalWeakTable<object, object>();

        readonly List<DiContainer> parents = new List<DiContainer>();
        readonly List<BindInfo> bindings = new List<BindInfo>();
        readonly Dictionary<(Type, ProviderKind, object), object> singletons = new Dictionary<(Type, ProviderKind, object), object>();
        readonly Dictionary<object, GameObject> singletonPrefabInstances = new Dictionary<object, GameObject>();
        readonly HashSet<(BindInfo, Type)> underConstruction = new HashSet<(BindInfo, Type)>();
        internal Lifecycle Lifecycle = new Lifecycle();

        public DiContainer()
        {
        }

        public DiContainer(DiContainer parentContainer) : this(parentContainer == null ? null : new[] { parentContainer })
        {
        }

        public DiContainer(IEnumerable<DiContainer> parentContainers)
        {
            if (parentContainers != null) parents.AddRange(parentContainers.Where(p => p != null));
        }

        public IEnumerable<DiContainer> ParentContainers => parents;

        /// <summary>All ancestors, nearest first, each once.</summary>
        public IEnumerable<DiContainer> AncestorContainers
        {
            get
            {
                var seen = new HashSet<DiContainer>();
                var queue = new Queue<DiContainer>(parents);
                while (queue.Count > 0)
                {
                    var c = queue.Dequeue();
                    if (!seen.Add(c)) continue;
                    yield return c;
                    foreach (var p in c.parents) queue.Enqueue(p);
                }
            }
        }

        /// <summary>A child container: it sees this container's bindings, and its singletons join this container's lifecycle.</summary>
        public DiContainer CreateSubContainer()
        {
            return new DiContainer(this) { Lifecycle = Lifecycle };
        }

        // ---------------------------------------------------------------- binding

        internal BindInfo AddBinding(IEnumerable<Type> contracts)
        {
            var info = new BindInfo(this, contracts, Interlocked.Increment(ref bindingCounter));
            bindings.Add(info);
            return info;
        }

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>() => new ConcreteIdBinderGeneric<TContract>(AddBinding(new[] { typeof(TContract) }));

        public ConcreteIdBinderNonGeneric Bind<TContract1, TContract2>() => Bind(typeof(TContract1), typeof(TContract2));

        public ConcreteIdBinderNonGeneric Bind<TContract1, TContract2, TContract3>() => Bind(typeof(TContract1), typeof(TContract2), typeof(TContract3));

        public ConcreteIdBinderNonGeneric Bind(params Type[] contractTypes) => Bind((IEnumerable<Type>)contractTypes);

        public ConcreteIdBinderNonGeneric Bind(IEnumerable<Type> contractTypes) => new ConcreteIdBinderNonGeneric(AddBinding(contractTypes));

        /// <summary>Binds every interface of T to T.</summary>
        public FromBinderNonGeneric BindInterfacesTo<T>() => BindInterfacesTo(typeof(T));

        public FromBinderNonGeneric BindInterfacesTo(Type type)
        {
            var info = AddBinding(type.GetInterfaces());
            info.ToTypes.Add(type);
            return new FromBinderNonGeneric(info);
        }

        /// <summary>Binds T and every interface of T to T.</summary>
        public FromBinderNonGeneric BindInterfacesAndSelfTo<T>() => BindInterfacesAndSelfTo(typeof(T));

        public FromBinderNonGeneric BindInterfacesAndSelfTo(Type type)
        {
            var info = AddBinding(type.GetInterfaces().Concat(new[] { type }));
            info.ToTypes.Add(type);
            return new FromBinderNonGeneric(info);
        }

        /// <summary>Zenject 4 form of BindInterfacesTo: every interface of T, to T unless To(..) says otherwise.</summary>
        public ConcreteBinderNonGeneric BindAllInterfaces<T>() => BindAllInterfaces(typeof(T));

        public ConcreteBinderNonGeneric BindAllInterfaces(Type type)
        {
            var info = AddBinding(type.GetInterfaces());
            info.ToTypes.Add(type);
            return new ConcreteBinderNonGeneric(info);
        }

        public ConcreteBinderNonGeneric BindAllInterfacesAndSelf<T>()
        {
            var info = AddBinding(typeof(T).GetInterfaces().Concat(new[] { typeof(T) }));
            info.ToTypes.Add(typeof(T));
            return new ConcreteBinderNonGeneric(info);
        }

        /// <summary>Binds the instance under its own type (T).</summary>
        public IdScopeConditionCopyNonLazyBinder BindInstance<TContract>(TContract instance)
        {
            var info = AddBinding(new[] { typeof(TContract) });
            info.Kind = ProviderKind.Instance;
            info.Instance = instance;
            return new IdScopeConditionCopyNonLazyBinder(info);
        }

        public void BindInstances(params object[] instances)
        {
            foreach (var instance in instances)
            {
                var info = AddBinding(new[] { instance.GetType() });
                info.Kind = ProviderKind.Instance;
                info.Instance = instance;
            }
        }

        /// <summary>Removes this container's id-less bindings of TContract and starts a new one.</summary>
        public ConcreteIdBinderGeneric<TContract> Rebind<TContract>()
        {
            Unbind<TContract>();
            return Bind<TContract>();
        }

        public bool Unbind<TContract>() => UnbindId(typeof(TContract), null);

        public bool Unbind(Type contractType) => UnbindId(contractType, null);

        public bool UnbindId<TContract>(object identifier) => UnbindId(typeof(TContract), identifier);

        public bool UnbindId(Type contractType, object identifier)
        {
            bool any = false;
            foreach (var b in bindings.ToList())
            {
                if (!Equals(b.Identifier, identifier) || !b.Contracts.Remove(contractType)) continue;
                any = true;
                if (b.Contracts.Count == 0) bindings.Remove(b);
            }

            return any;
        }

        public bool HasBinding<TContract>() => HasBindingId(typeof(TContract), null);

        public bool HasBinding(Type contractType) => HasBindingId(contractType, null);

        public bool HasBindingId<TContract>(object identifier) => HasBindingId(typeof(TContract), identifier);

        /// <summary>Whether this container or an ancestor has a binding for the contract and id.</summary>
        public bool HasBindingId(Type contractType, object identifier)
        {
            var ctx = new InjectContext(this, contractType, identifier, true);
            return SearchOrder(InjectSources.Any).Any(c => c.Candidates(ctx).Count > 0);
        }

        // ---------------------------------------------------------------- resolving

        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract));

        public object Resolve(Type contractType) => Resolve(new InjectContext(this, contractType));

        public TContract ResolveId<TContract>(object identifier) => (TContract)ResolveId(typeof(TContract), identifier);

        public object ResolveId(Type contractType, object identifier) => Resolve(new InjectContext(this, contractType, identifier));

        /// <summary>The instance, or null (default) when nothing is bound.</summary>
        public TContract TryResolve<TContract>() where TContract : class => (TContract)TryResolve(typeof(TContract));

        public object TryResolve(Type contractType) => TryResolveId(contractType, null);

        public TContract TryResolveId<TContract>(object identifier) where TContract : class => (TContract)TryResolveId(typeof(TContract), identifier);

        public object TryResolveId(Type contractType, object identifier) => Resolve(new InjectContext(this, contractType, identifier, true));

        /// <summary>All instances bound to the contract here and in the ancestors (empty when none).</summary>
        public List<TContract> ResolveAll<TContract>() => (List<TContract>)ResolveAll(typeof(TContract));

        public IList ResolveAll(Type contractType) => ResolveIdAll(contractType, null);

        public List<TContract> ResolveIdAll<TContract>(object identifier) => (List<TContract>)ResolveIdAll(typeof(TContract), identifier);

        public IList ResolveIdAll(Type contractType, object identifier) => ResolveAll(new InjectContext(this, contractType, identifier, true));

        public object Resolve(InjectContext context)
        {
            if (TryResolveCore(context, out var value)) return value;
            if (context.Optional) return DefaultOf(context.MemberType);
            throw new ZenjectException("Unable to resolve '" + context.Describe() + "'" +
                (context.ObjectType != null ? " while building object with type '" + ZenTypeInfo.Name(context.ObjectType) + "'" : string.Empty) +
                ". Object graph:\n" + context.ObjectGraph());
        }

        public IList ResolveAll(InjectContext context)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(context.MemberType));
            foreach (var c in SearchOrder(context.SourceType))
            {
                foreach (var (b, concrete) in c.Candidates(context)) list.Add(c.Produce(b, concrete, context));
            }

            return list;
        }

        bool TryResolveCore(InjectContext context, out object value)
        {
            if (context.Container == null) context.Container = this;
            var type = context.MemberType;
            if (type == typeof(DiContainer))
            {
                value = this;
                return true;
            }

            foreach (var c in SearchOrder(context.SourceType))
            {
                var found = c.Candidates(context);
                if (found.Count == 1)
                {
                    value = c.Produce(found[0].Item1, found[0].Item2, context);
                    return true;
                }

                if (found.Count > 1)
                {
                    throw new ZenjectException("Found multiple matches when only one was expected for '" + context.Describe() + "'" +
                        (context.ObjectType != null ? " while building object with type '" + ZenTypeInfo.Name(context.ObjectType) + "'" : string.Empty) +
                        ". Object graph:\n" + context.ObjectGraph());
                }
            }

            // List<T> without a binding of its own: every binding of T.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = ResolveAll(context.CreateSubContext(type.GetGenericArguments()[0], context.Identifier));
                if (list.Count > 0 || context.Optional)
                {
                    value = list;
                    return true;
                }
            }

            value = null;
            return false;
        }

        IEnumerable<DiContainer> SearchOrder(InjectSources source)
        {
            switch (source)
            {
                case InjectSources.Local: return new[] { this };
                case InjectSources.Parent: return parents;
                case InjectSources.AnyParent: return AncestorContainers;
                default: return new[] { this }.Concat(AncestorContainers);
            }
        }

        List<(BindInfo, Type)> Candidates(InjectContext context)
        {
            var found = new List<(BindInfo, Type)>();
            foreach (var b in bindings.ToList())
            {
                if (!b.Contracts.Contains(context.MemberType) || !Equals(b.Identifier, context.Identifier)) continue;
                if (b.Condition != null && !b.Condition(context)) continue;
                foreach (var concrete in b.ConcreteTypesFor(context.MemberType)) found.Add((b, concrete));
            }

            return found;
        }

        static object DefaultOf(Type type) => type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;

        /// <summary>Gets (per the binding's scope) or makes the binding's instance of the concrete type.</summary>
        object Produce(BindInfo b, Type concrete, InjectContext context)
        {
            if (b.Kind == ProviderKind.Instance)
            {
                var instance = b.Instance;
                if (instance != null && !IsInjected(instance)) InjectExplicit(instance, null, context);
                RegisterLifecycle(b, instance);
                return instance;
            }

            if (b.Kind == ProviderKind.Resolve)
            {
                var sub = context.CreateSubContext(concrete, b.ResolveId);
                sub.Container = this;
                sub.SourceType = InjectSources.Any;
                return Resolve(sub);
            }

            var single = (concrete, b.Kind, b.SourceKey());
            if (b.Scope == ScopeKind.Single && singletons.TryGetValue(single, out var existing)) return existing;
            if (b.Scope == ScopeKind.Cached && b.Cache.TryGetValue(concrete, out existing)) return existing;

            if (!underConstruction.Add((b, concrete)))
            {
                throw new ZenjectException("Circular dependency: '" + ZenTypeInfo.Name(concrete) + "' is needed while it is being built. Object graph:\n" + context.ObjectGraph());
            }

            object result = null;
            void Store(object o)
            {
                result = o;
                if (b.Scope == ScopeKind.Single) singletons[single] = o;
                else if (b.Scope == ScopeKind.Cached) b.Cache[concrete] = o;
            }

            var owned = new InjectContext
            {
                Container = this,
                MemberType = context.MemberType,
                Identifier = context.Identifier,
                ObjectType = concrete,
                ParentContext = context,
            };
            try
            {
                switch (b.Kind)
                {
                    case ProviderKind.New:
                        if (typeof(Component).IsAssignableFrom(concrete)) NewComponentOnNewGameObject(concrete, null, b.Arguments, Store, owned);
                        else InstantiateInternal(concrete, b.Arguments, Store, owned);
                        break;
                    case ProviderKind.Method:
                        Store(b.Method(new InjectContext { Container = this, MemberType = context.MemberType, Identifier = context.Identifier, Optional = context.Optional, ObjectType = context.ObjectType, ObjectInstance = context.ObjectInstance, MemberName = context.MemberName, ParentContext = context.ParentContext }));
                        break;
                    case ProviderKind.Prefab:
                    case ProviderKind.PrefabResource:
                        FromPrefab(b, concrete, Store, owned);
                        break;
                    case ProviderKind.ComponentInHierarchy:
                        Store(UnityEngine.Object.FindObjectsOfType(typeof(Component).IsAssignableFrom(concrete) || concrete.IsInterface ? concrete : typeof(Component), true)
                            .FirstOrDefault(concrete.IsInstanceOfType));
                        break;
                    case ProviderKind.NewComponentOnNewGameObject:
                        NewComponentOnNewGameObject(concrete, b.GameObjectName, b.Arguments, Store, owned);
                        break;
                    case ProviderKind.NewComponentOn:
                        InstantiateComponentInternal(concrete, b.TargetGameObject, b.Arguments, Store, owned);
                        break;
                    case ProviderKind.ComponentOn:
                        if (b.TargetGameObject == null) throw new ZenjectException("FromComponentOn was given a null GameObject for '" + ZenTypeInfo.Name(concrete) + "'.");
                        Store(b.TargetGameObject.GetComponent(concrete));
                        break;
                }
            }
            finally
            {
                underConstruction.Remove((b, concrete));
            }

            if (result == null || (result is UnityEngine.Object u && u == null))
            {
                if (context.Optional) return DefaultOf(context.MemberType);
                throw new ZenjectException("Could not get an instance of '" + ZenTypeInfo.Name(concrete) + "' for '" + context.Describe() + "' (" + b.Kind + "). Object graph:\n" + context.ObjectGraph());
            }

            if (!context.MemberType.IsInstanceOfType(result))
            {
                throw new ZenjectException("The binding for '" + context.Describe() + "' gave an object of type '" + ZenTypeInfo.Name(result.GetType()) + "', which is not one.");
            }

            RegisterLifecycle(b, result);
            b.OnCreated?.Invoke(result);
            return result;
        }

        /// <summary>Singletons the container made count with all their lifecycle interfaces; other instances only with those bound as contracts.</summary>
        void RegisterLifecycle(BindInfo b, object instance)
        {
            if (instance == null) return;
            bool singleton = b.Scope == ScopeKind.Single || b.Scope == ScopeKind.Cached || b.Kind == ProviderKind.Instance ||
                b.Kind == ProviderKind.ComponentInHierarchy || b.Kind == ProviderKind.ComponentOn;
            if (!singleton) return;
            if (b.CreatesInstances) Lifecycle.Register(instance, b.Order, null);
            else Lifecycle.Register(instance, b.Order, b.Contracts.Where(Lifecycle.IsLifecycleInterface).ToList());
        }

        void FromPrefab(BindInfo b, Type concrete, Action<object> store, InjectContext context)
        {
            object prefabKey = b.Kind == ProviderKind.Prefab ? (object)b.Prefab : b.ResourcePath;
            bool shared = b.Scope == ScopeKind.Single;
            if (shared && singletonPrefabInstances.TryGetValue(prefabKey, out var made) && made != null)
            {
                store(ComponentIn(made, concrete));
                return;
            }

            var prefab = b.Kind == ProviderKind.Prefab ? b.Prefab : LoadPrefabResource(b.ResourcePath);
            var copy = CopyPrefabInactive(prefab, null, out bool activate);
            if (shared) singletonPrefabInstances[prefabKey] = copy;
            var component = ComponentIn(copy, concrete);
            store(component);
            if (component is Component c && b.Arguments.Count > 0) InjectExplicit(c, b.Arguments, context);
            InjectGameObjectInternal(copy, true, context);
            if (activate) copy.SetActive(true);
        }

        static object ComponentIn(GameObject go, Type concrete)
        {
            if (concrete == typeof(GameObject) || concrete == typeof(UnityEngine.Object)) return go;
            return go.GetComponentInChildren(concrete, true);
        }

        // ---------------------------------------------------------------- injecting

        static bool IsInjected(object o) => Injected.TryGetValue(o, out _);

        static void MarkInjected(object o) => Injected.AddOrUpdate(o, null);

        static bool Injectable(object o) => o != null && !(o is string) && !o.GetType().IsValueType && !(o is Type) && !(o is Delegate);

        /// <summary>Fills in the object's [Inject] fields, properties and methods.</summary>
        public void Inject(object injectable) => InjectExplicit(injectable, null, null);

        /// <summary>Fills in the object's [Inject] members, using the extra arguments (matched by type) before the container.</summary>
        public void Inject(object injectable, IEnumerable<object> extraArgs) => InjectExplicit(injectable, extraArgs, null);

        internal void InjectExplicit(object injectable, IEnumerable<object> extraArgs, InjectContext parentContext)
        {
            if (!Injectable(injectable)) return;
            MarkInjected(injectable);
            var extra = extraArgs == null ? new List<object>() : new List<object>(extraArgs);
            var type = injectable.GetType();
            var info = ZenTypeInfo.Get(type);
            foreach (var member in info.Members)
            {
                if (TryGetValue(member, extra, type, injectable, parentContext, out var value)) member.Setter(injectable, value);
            }

            foreach (var method in info.Methods)
            {
                var args = method.Parameters.Select(p => ValueFor(p, extra, type, injectable, parentContext)).ToArray();
                try
                {
                    method.Method.Invoke(injectable, args);
                }
                catch (TargetInvocationException e)
                {
                    throw Wrap(e.InnerException, "Error occurred while calling [Inject] method '" + ZenTypeInfo.Name(type) + "." + method.Method.Name + "'");
                }
            }
        }

        static Exception Wrap(Exception inner, string message)
        {
            if (inner is ZenjectException) return inner;
            return new ZenjectException(message + ": " + inner.GetType().Name + ": " + inner.Message, inner);
        }

        /// <summary>The value for a slot: an extra argument of a fitting type first, else the container. False when an optional slot found nothing.</summary>
        bool TryGetValue(InjectableInfo slot, List<object> extra, Type objectType, object instance, InjectContext parentContext, out object value)
        {
            for (int i = 0; i < extra.Count; i++)
            {
                if (extra[i] != null && slot.MemberType.IsInstanceOfType(extra[i]))
                {
                    value = extra[i];
                    extra.RemoveAt(i);
                    return true;
                }
            }

            var ctx = new InjectContext
            {
                Container = this,
                MemberType = slot.MemberType,
                Identifier = slot.Identifier,
                Optional = slot.Optional,
                SourceType = slot.Source,
                ObjectType = objectType,
                ObjectInstance = instance,
                MemberName = slot.MemberName,
                ParentContext = parentContext,
            };
            if (TryResolveCore(ctx, out value)) return true;
            if (slot.Optional)
            {
                value = slot.HasDefaultValue ? slot.DefaultValue : DefaultOf(slot.MemberType);
                return false;
            }

            Resolve(ctx); // throws with the object graph
            return false;
        }

        object ValueFor(InjectableInfo slot, List<object> extra, Type objectType, object instance, InjectContext parentContext)
        {
            TryGetValue(slot, extra, objectType, instance, parentContext, out var value);
            return value;
        }

        /// <summary>Injects every MonoBehaviour on the GameObject and (when recursive) its children, children first.</summary>
        public void InjectGameObject(GameObject gameObject) => InjectGameObject(gameObject, true);

        public void InjectGameObject(GameObject gameObject, bool recursive) => InjectGameObject(gameObject, recursive, true);

        public void InjectGameObject(GameObject gameObject, bool recursive, bool includeInactive)
        {
            if (gameObject == null) throw new ZenjectException("InjectGameObject was given a null GameObject.");
            InjectGameObjectInternal(gameObject, recursive, null);
        }

        /// <summary>Injects the GameObject and returns its component of type T.</summary>
        public T InjectGameObjectForComponent<T>(GameObject gameObject) where T : Component
        {
            InjectGameObject(gameObject);
            return gameObject.GetComponentInChildren<T>(true);
        }

        void InjectGameObjectInternal(GameObject gameObject, bool recursive, InjectContext context)
        {
            var list = new List<MonoBehaviour>();
            CollectMonoBehaviours(gameObject, recursive, list);
            foreach (var mb in list)
            {
                if (mb != null && !(mb is Context) && !(mb is MonoKernel)) InjectExplicit(mb, null, context);
            }
        }

        static void CollectMonoBehaviours(GameObject gameObject, bool recursive, List<MonoBehaviour> into)
        {
            if (recursive)
            {
                foreach (Transform child in gameObject.transform.Cast<Transform>().ToList()) CollectMonoBehaviours(child.gameObject, true, into);
            }

            into.AddRange(gameObject.GetComponents<MonoBehaviour>());
        }

        internal static bool WasInjected(object o) => o != null && IsInjected(o);

        // ---------------------------------------------------------------- instantiating

        public T Instantiate<T>() => (T)Instantiate(typeof(T), null);

        public T Instantiate<T>(IEnumerable<object> extraArgs) => (T)Instantiate(typeof(T), extraArgs);

        public object Instantiate(Type concreteType) => Instantiate(concreteType, null);

        /// <summary>Constructs the type (constructor with the most parameters) and injects it; extra arguments are used first, matched by type.</summary>
        public object Instantiate(Type concreteType, IEnumerable<object> extraArgs)
        {
            if (typeof(Component).IsAssignableFrom(concreteType))
            {
                throw new ZenjectException("Cannot Instantiate component type '" + ZenTypeInfo.Name(concreteType) + "'; use InstantiateComponent or InstantiateComponentOnNewGameObject.");
            }

            return InstantiateInternal(concreteType, extraArgs, null, null);
        }

        object InstantiateInternal(Type concreteType, IEnumerable<object> extraArgs, Action<object> onCreated, InjectContext context)
        {
            if (concreteType.IsAbstract || concreteType.IsInterface || concreteType.ContainsGenericParameters)
            {
                throw new ZenjectException("Cannot instantiate '" + ZenTypeInfo.Name(concreteType) + "': it is abstract, an interface or open generic. Object graph:\n" + context?.ObjectGraph());
            }

            var extra = extraArgs == null ? new List<object>() : new List<object>(extraArgs);
            object instance;
            if (typeof(ScriptableObject).IsAssignableFrom(concreteType))
            {
                instance = ScriptableObject.CreateInstance(concreteType);
            }
            else
            {
                var info = ZenTypeInfo.Get(concreteType);
                if (info.Constructor == null)
                {
                    instance = Activator.CreateInstance(concreteType);
                }
                else
                {
                    var ctx = context ?? new InjectContext { Container = this, MemberType = concreteType, ObjectType = concreteType };
                    var args = info.ConstructorParameters.Select(p => ValueFor(p, extra, concreteType, null, ctx)).ToArray();
                    try
                    {
                        instance = info.Constructor.Invoke(args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw Wrap(e.InnerException, "Error occurred while instantiating object of type '" + ZenTypeInfo.Name(concreteType) + "'");
                    }
                }
            }

            onCreated?.Invoke(instance);
            InjectExplicit(instance, extra, context);
            return instance;
        }

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component => (T)InstantiateComponent(typeof(T), gameObject, null);

        public T InstantiateComponent<T>(GameObject gameObject, IEnumerable<object> extraArgs) where T : Component => (T)InstantiateComponent(typeof(T), gameObject, extraArgs);

        public Component InstantiateComponent(Type componentType, GameObject gameObject) => InstantiateComponent(componentType, gameObject, null);

        /// <summary>Adds the component to the GameObject and injects it.</summary>
        public Component InstantiateComponent(Type componentType, GameObject gameObject, IEnumerable<object> extraArgs)
        {
            return InstantiateComponentInternal(componentType, gameObject, extraArgs, null, null);
        }

        Component InstantiateComponentInternal(Type componentType, GameObject gameObject, IEnumerable<object> extraArgs, Action<object> onCreated, InjectContext context)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
            {
                throw new ZenjectException("InstantiateComponent needs a Component type, got '" + ZenTypeInfo.Name(componentType) + "'.");
            }

            if (gameObject == null) throw new ZenjectException("InstantiateComponent was given a null GameObject for '" + ZenTypeInfo.Name(componentType) + "'.");
            var component = gameObject.AddComponent(componentType);
            onCreated?.Invoke(component);
            InjectExplicit(component, extraArgs, context);
            return component;
        }

        public T InstantiateComponentOnNewGameObject<T>() where T : Component => InstantiateComponentOnNewGameObject<T>(typeof(T).Name);

        public T InstantiateComponentOnNewGameObject<T>(string gameObjectName) where T : Component => InstantiateComponentOnNewGameObject<T>(gameObjectName, null);

        /// <summary>Makes a new GameObject with the component, injected before its Awake.</summary>
        public T InstantiateComponentOnNewGameObject<T>(string gameObjectName, IEnumerable<object> extraArgs) where T : Component
        {
            return (T)NewComponentOnNewGameObject(typeof(T), gameObjectName, extraArgs, null, null);
        }

        Component NewComponentOnNewGameObject(Type componentType, string gameObjectName, IEnumerable<object> extraArgs, Action<object> onCreated, InjectContext context)
        {
            var go = new GameObject(gameObjectName ?? componentType.Name);
            go.SetActive(false);
            var component = InstantiateComponentInternal(componentType, go, extraArgs, onCreated, context);
            go.SetActive(true);
            return component;
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab) => InstantiatePrefab(prefab, null);

        /// <summary>Copies the prefab (a GameObject or a component of one), injects every MonoBehaviour of the copy, then activates it.</summary>
        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parentTransform)
        {
            var copy = CopyPrefabInactive(prefab, parentTransform, out bool activate);
            InjectGameObjectInternal(copy, true, null);
            if (activate) copy.SetActive(true);
            return copy;
        }

        public GameObject InstantiatePrefabResource(string resourcePath) => InstantiatePrefabResource(resourcePath, null);

        /// <summary>Resources.Load(resourcePath), then as InstantiatePrefab.</summary>
        public GameObject InstantiatePrefabResource(string resourcePath, Transform parentTransform)
        {
            return InstantiatePrefab(LoadPrefabResource(resourcePath), parentTransform);
        }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab) => InstantiatePrefabForComponent<T>(prefab, null, null);

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parentTransform) => InstantiatePrefabForComponent<T>(prefab, parentTransform, null);

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, IEnumerable<object> extraArgs) => InstantiatePrefabForComponent<T>(prefab, null, extraArgs);

        /// <summary>As InstantiatePrefab, returning the copy's T component (which gets the extra arguments).</summary>
        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parentTransform, IEnumerable<object> extraArgs)
        {
            var copy = CopyPrefabInactive(prefab, parentTransform, out bool activate);
            var component = ComponentIn(copy, typeof(T));
            if (component == null) throw new ZenjectException("Could not find component '" + ZenTypeInfo.Name(typeof(T)) + "' on prefab '" + prefab.name + "'.");
            InjectExplicit(component, extraArgs, null);
            InjectGameObjectInternal(copy, true, null);
            if (activate) copy.SetActive(true);
            return (T)component;
        }

        public T InstantiatePrefabResourceForComponent<T>(string resourcePath) => InstantiatePrefabForComponent<T>(LoadPrefabResource(resourcePath), null, null);

        public T InstantiatePrefabResourceForComponent<T>(string resourcePath, Transform parentTransform) => InstantiatePrefabForComponent<T>(LoadPrefabResource(resourcePath), parentTransform, null);

        public T InstantiatePrefabResourceForComponent<T>(string resourcePath, IEnumerable<object> extraArgs) => InstantiatePrefabForComponent<T>(LoadPrefabResource(resourcePath), null, extraArgs);

        static UnityEngine.Object LoadPrefabResource(string resourcePath)
        {
            var prefab = Resources.Load(resourcePath);
            if (prefab == null) throw new ZenjectException("Could not find prefab at resource location '" + resourcePath + "'.");
            return prefab;
        }

        /// <summary>Instantiates the prefab with the source deactivated, so the copy's Awake/OnEnable wait until it is injected and activated.</summary>
        static GameObject CopyPrefabInactive(UnityEngine.Object prefab, Transform parent, out bool activate)
        {
            if (prefab == null) throw new ZenjectException("Null prefab given to the container.");
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null) throw new ZenjectException("Prefab '" + prefab.name + "' is not a GameObject or a component.");
            bool wasActive = source.activeSelf;
            if (wasActive) source.SetActive(false);
            try
            {
                activate = wasActive;
                return (GameObject)UnityEngine.Object.Instantiate(source, parent, false);
            }
            finally
            {
                if (wasActive) source.SetActive(true);
            }
        }

        // ---------------------------------------------------------------- install-time helpers

        /// <summary>Injects the not yet injected FromInstance/BindInstance objects of this container.</summary>
        public void InjectBoundInstances()
        {
            foreach (var b in bindings.ToList())
            {
                if (b.Kind == ProviderKind.Instance && b.Instance != null && !IsInjected(b.Instance)) InjectExplicit(b.Instance, null, null);
            }
        }

        /// <summary>Resolves the NonLazy bindings of this container.</summary>
        public void ResolveNonLazy()
        {
            foreach (var b in bindings.ToList())
            {
                if (b.NonLazy) ResolveBinding(b);
            }
        }

        /// <summary>Resolves this container's bindings whose contracts include IInitializable/ITickable/ILateTickable/IFixedTickable/IDisposable, so they join the lifecycle.</summary>
        public void ResolveLifecycleBindings()
        {
            foreach (var b in bindings.ToList())
            {
                if ((b.Scope != ScopeKind.Transient && b.Scope != ScopeKind.Unset) || b.Kind == ProviderKind.Instance || b.Kind == ProviderKind.ComponentInHierarchy || b.Kind == ProviderKind.ComponentOn)
                {
                    if (b.Contracts.Any(Lifecycle.IsLifecycleInterface)) ResolveBinding(b);
                }
            }
        }

        /// <summary>Bound instances, NonLazy bindings, then lifecycle bindings.</summary>
        public void ResolveRoots()
        {
            InjectBoundInstances();
            ResolveNonLazy();
            ResolveLifecycleBindings();
        }

        void ResolveBinding(BindInfo b)
        {
            var contract = b.Contracts.FirstOrDefault();
            if (contract == null) return;
            var ctx = new InjectContext(this, contract, b.Identifier);
            foreach (var concrete in b.ConcreteTypesFor(contract)) Produce(b, concrete, ctx);
        }

        /// <summary>Calls Initialize on the IInitializable singletons resolved so far (in binding order); later ones are initialized as they are resolved.</summary>
        internal void InitializeLifecycle() => Lifecycle.Initialize();

        // ---------------------------------------------------------------- signals and factories

        /// <summary>Binds the signal class as one shared instance in this container.</summary>
        public ConditionCopyNonLazyBinder DeclareSignal<TSignal>() => Bind<TSignal>().AsCached();

        /// <summary>Binds TFactory; its Create() makes TValue as the returned binder says (default: FromNew).</summary>
        public FromBinderGeneric<TValue> BindFactory<TValue, TFactory>() where TFactory : Factory<TValue> => BindFactoryInternal<TValue>(typeof(TFactory));

        public FromBinderGeneric<TValue> BindFactory<TParam1, TValue, TFactory>() where TFactory : Factory<TParam1, TValue> => BindFactoryInternal<TValue>(typeof(TFactory));

        public FromBinderGeneric<TValue> BindFactory<TParam1, TParam2, TValue, TFactory>() where TFactory : Factory<TParam1, TParam2, TValue> => BindFactoryInternal<TValue>(typeof(TFactory));

        FromBinderGeneric<TValue> BindFactoryInternal<TValue>(Type factoryType)
        {
            var product = new BindInfo(this, new[] { typeof(TValue) }, Interlocked.Increment(ref bindingCounter));
            var factory = AddBinding(new[] { factoryType });
            factory.Scope = ScopeKind.Cached;
            factory.OnCreated = f => ((IFactoryProvider)f).SetProvider((container, args) => container.ProduceWith(product, args));
            return new FromBinderGeneric<TValue>(product);
        }

        /// <summary>Makes an instance of the (unregistered) binding with extra arguments (factories' Create).</summary>
        internal object ProduceWith(BindInfo product, object[] args)
        {
            var saved = product.Arguments.ToList();
            product.Arguments.AddRange(args);
            try
            {
                var type = product.ToTypes.FirstOrDefault() ?? product.Contracts[0];
                return product.Owner.Produce(product, type, new InjectContext(product.Owner, product.Contracts[0]));
            }
            finally
            {
                product.Arguments.Clear();
                product.Arguments.AddRange(saved);
            }
        }
    }
}
