// Stand-in for the Unity editor's UnityEditor.Events.UnityEventTools: sets an event's persistent call, as a scene or
// prefab holds it (the call that the editor's inspector sets).
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistentListener(call);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.AddPersistentListener(call);
    }
}
