// Stand-in for Unity's editor API UnityEditor.Events.UnityEventTools, with which the host builds its scenes and prefabs
// as Unity's editor saves them: a control's persistent calls.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        /// <summary>The event calls the method of the call's target (a Unity object) as its persistent call.</summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(new PersistentCall { m_Target = (Object)call.Target, m_MethodName = call.Method.Name });
        }
    }
}
