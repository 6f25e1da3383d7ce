// Stand-in for Unity's UnityEngine.Object: names, instance ids, Unity's "destroyed equals null" rule,
// Instantiate (a deep copy of a GameObject hierarchy with its references remapped) and Destroy.
using UnityEngine.StandIn;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName ?? string.Empty; set => objectName = value; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsAlive(obj)) obj.DestroyNow();
        }

        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);
        // The copy is placed before it wakes, as Unity does: its Awake sees its position
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Instantiate(original, parent, false, t => { t.position = position; t.rotation = rotation; });
        }

        public static Object Instantiate(Object original) => Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Instantiate(original, parent, instantiateInWorldSpace, null);

        static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace, Action<Transform> place)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var clone = original.CloneObject();
                clone.name = original.name + "(Clone)";
                return clone;
            }

            var copy = GameObject.CloneHierarchy(sourceGo, parent, instantiateInWorldSpace);
            copy.name = sourceGo.name + "(Clone)";
            place?.Invoke(copy.transform);
            copy.ActivateClone();
            if (original is Component c)
            {
                int index = Array.IndexOf(sourceGo.GetComponents<Component>(), c);
                return copy.GetComponents<Component>()[index];
            }

            return copy;
        }

        internal virtual Object CloneObject()
        {
            var clone = (Object)MemberwiseClone();
            clone.ResetIdentity();
            return clone;
        }

        void ResetIdentity()
        {
            typeof(Object).GetField(nameof(instanceId), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(this, nextId++);
            destroyed = false;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        // What the scene held at its last change, by type asked for (the engine counts the changes).
        static readonly Dictionary<(Type, bool), Object[]> found = new Dictionary<(Type, bool), Object[]>();
        static int foundVersion = -1;

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            if (foundVersion != Engine.SceneVersion)
            {
                found.Clear();
                foundVersion = Engine.SceneVersion;
            }

            if (!found.TryGetValue((type, includeInactive), out var objects))
            {
                objects = found[(type, includeInactive)] = Find(type, includeInactive);
            }

            return (Object[])objects.Clone();
        }

        static Object[] Find(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (var go in Engine.SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.AllComponents())
                {
                    if (type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) found.Add(c);
                }
            }

            // Like Unity, the array is typed to the type asked for (callers cast it: "as T[]").
            if (!typeof(Object).IsAssignableFrom(type)) return found.ToArray();
            var typed = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
            return (Object[])typed;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfType<T>(true);
    }
}
