// Stand-in for Unity's editor API UnityEditor.Events.UnityEventTools, with which the host builds its scenes and prefabs
// as Unity's editor saves them: a control's persistent calls (the calls that the editor's inspector sets).
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        /// <summary>The event calls the method of the call's target (a Unity object) as its persistent call.</summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistentListener(call);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.AddPersistentListener(call);
    }
}
