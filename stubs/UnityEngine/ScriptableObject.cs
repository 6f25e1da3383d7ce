// Stand-in for Unity's ScriptableObject: a data object made with CreateInstance, which gets Awake and OnEnable.
using UnityEngine.StandIn;
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(so);
            Engine.Invoke(so, "Awake", null);
            Engine.Invoke(so, "OnEnable", null);
            return so;
        }

        public static ScriptableObject CreateInstance(string className) => CreateInstance(Type.GetType(className, true));

        public void SetDirty() { }
    }
}
