// Stand-in for Unity's GameObject: a named object holding components and a Transform, with an active
// state that follows the hierarchy, tags and layers, and the lifecycle messages run by Engine.
using UnityEngine.StandIn;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        internal bool dormant;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, bool dormant)
        {
            this.name = name;
            this.dormant = dormant || Engine.BuildingAsset;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !dormant && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            var before = Engine.ActiveBehaviours(this);
            activeSelfValue = value;
            Engine.ActivationChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || (componentType == typeof(RectTransform) && transform is RectTransform)) return transform;
            if (componentType == typeof(RectTransform))
            {
                var old = transform;
                var rt = new RectTransform { gameObject = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
                components[0] = rt;
                foreach (Transform child in old) child.SetParent(rt, false);
                rt.SetParent(old.parent, false);
                old.SetParent(null, false);
                return rt;
            }

            var c = NewComponent(componentType);
            Serializer.FillDefaults(c);
            c.gameObject = this;
            components.Add(c);
            Engine.Changed();
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
                }
            }

            Engine.ComponentAdded(c);
            return c;
        }

        /// <summary>
        /// A new component, as the engine makes it: through its parameterless constructor, or, for a script that declares
        /// only constructors with parameters, without one (the constructor of the nearest base class that has one runs).
        /// </summary>
        internal static Component NewComponent(Type componentType)
        {
            const BindingFlags Constructors = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (componentType.GetConstructor(Constructors, null, Type.EmptyTypes, null) != null)
            {
                return (Component)Activator.CreateInstance(componentType, true);
            }

            var c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(componentType);
            var type = componentType.BaseType;
            while (type.GetConstructor(Constructors, null, Type.EmptyTypes, null) == null)
            {
                type = type.BaseType;
            }

            type.GetConstructor(Constructors, null, Type.EmptyTypes, null).Invoke(c, null);
            return c;
        }

        internal IEnumerable<Component> AllComponents() => components.Where(c => !c.destroyed);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => AllComponents().FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => AllComponents().FirstOrDefault(c => c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => AllComponents().OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => AllComponents().Where(type.IsInstanceOfType).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Descendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();

        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public Component GetComponentInParent(Type type) => Ancestors(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => Ancestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !dormant) yield break;
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (var g in child.gameObject.Descendants(includeInactive)) yield return g;
            }
        }

        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.dormant) yield return t.gameObject;
            }
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in AllComponents().ToList())
            {
                received |= Engine.Invoke(c, methodName, value);
            }

            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var g in Ancestors(false).ToList()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var g in Descendants(false).ToList()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                var root = Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                var t = root?.transform.Find(string.Join("/", parts.Skip(1)));
                return parts.Length == 1 ? root : (t != null && t.gameObject.activeInHierarchy ? t.gameObject : null);
            }

            return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        // A primitive has its mesh, its renderer with the default material and, but for the quad, its collider.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            switch (type)
            {
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    go.AddComponent<CapsuleCollider>();
                    break;
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                case PrimitiveType.Plane:
                    go.AddComponent<MeshCollider>();
                    break;
            }

            return go;
        }

        internal override void DestroyNow()
        {
            var t = transform;
            // As Unity does: the object's own components go first (their OnDestroy still sees the children), then the children
            foreach (var c in AllComponents().Where(c => !(c is Transform)).Reverse().ToList()) c.DestroyNow();
            foreach (Transform child in t.Cast<Transform>().ToList()) child.gameObject.DestroyNow();
            t.SetParent(null, false);
            t.destroyed = true;
            base.DestroyNow();
            Engine.Unregister(this);
        }

        // Instantiate: copies this hierarchy dormant, then remaps the references that point inside it. Serialized plain
        // objects (instances of [Serializable] classes, alone or in lists and arrays) are copied, as Unity serializes
        // them by value: a clone never shares them with its original.
        internal static GameObject CloneHierarchy(GameObject source, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CopyDormant(source, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
            }

            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            return clone;
        }

        static GameObject CopyDormant(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            if (source.transform is RectTransform srt)
            {
                var crt = (RectTransform)copy.AddComponent(typeof(RectTransform));
                crt.anchoredPosition = srt.anchoredPosition;
                crt.anchoredPosition3D = srt.anchoredPosition3D;
                crt.sizeDelta = srt.sizeDelta;
                crt.anchorMin = srt.anchorMin;
                crt.anchorMax = srt.anchorMax;
                crt.pivot = srt.pivot;
                crt.offsetMin = srt.offsetMin;
                crt.offsetMax = srt.offsetMax;
            }

            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.AllComponents())
            {
                if (c is Transform) continue;
                var cc = (Component)c.CloneObject();
                cc.gameObject = copy;
                copy.components.Add(cc);
                Engine.Changed();
                map[c] = cc;
            }

            foreach (Transform child in source.transform)
            {
                CopyDormant(child.gameObject, map).transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        static void RemapFields(object target, Dictionary<object, object> map, int depth = 0)
        {
            for (var type = target.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(target);
                    if (value == null || value is string) continue;
                    if (f.FieldType.IsValueType)
                    {
                        // A serialized struct's references are remapped as its owner's are (the boxed copy goes back).
                        if (depth < 10 && !f.FieldType.IsPrimitive && !f.FieldType.IsEnum && Serializer.IsSerialized(f))
                        {
                            RemapFields(value, map, depth + 1);
                            f.SetValue(target, value);
                        }

                        continue;
                    }

                    if (map.TryGetValue(value, out var mapped)) f.SetValue(target, mapped);
                    else if (depth < 10 && Serializer.IsSerialized(f) && Serializer.IsNested(value))
                    {
                        // Unity copies the serialized objects nested in a component (and in its arrays and lists):
                        // the clone gets its own, with their references remapped too.
                        f.SetValue(target, CopyNested(value, map, depth + 1));
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            var e = copy.GetValue(i);
                            if (e != null && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                        }

                        f.SetValue(target, copy);
                    }
                    else if (value is System.Collections.IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        var copy = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                        foreach (var e in list) copy.Add(e != null && map.TryGetValue(e, out var m) ? m : e);
                        f.SetValue(target, copy);
                    }
                }
            }
        }

        static object CopyNested(object value, Dictionary<object, object> map, int depth)
        {
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    var e = copy.GetValue(i);
                    if (e != null && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                    else if (Serializer.IsNested(e)) copy.SetValue(CopyNested(e, map, depth), i);
                }

                return copy;
            }

            if (value is System.Collections.IList list)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list)
                {
                    copy.Add(e != null && map.TryGetValue(e, out var m) ? m : Serializer.IsNested(e) ? CopyNested(e, map, depth) : e);
                }

                return copy;
            }

            var clone = MemberwiseCloneMethod.Invoke(value, null);
            RemapFields(clone, map, depth);
            return clone;
        }

        static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal void ActivateClone()
        {
            foreach (var g in Descendants(true).ToList()) g.dormant = false;
            Engine.Changed();
            Engine.ActivationChanged(this, new HashSet<Behaviour>());
        }
    }
}
