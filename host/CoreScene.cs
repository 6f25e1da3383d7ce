using CodeStage.AdvancedFPSCounter;
using FENVENIA.PerformanceDebugger.VR;
using FENVENIA.PerformanceDebugger.Windows;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The boot scene's debugging and housekeeping objects: the performance debugger.
    /// </summary>
    public static class CoreScene
    {
        public static void Build(GameObject bootScene)
        {
            AddPerformanceDebugger(bootScene);
        }

        /// <summary>
        /// The debugger's object in the boot scene, with its FPS counter and its VR view as children; it stays hidden
        /// until the Debug_ProfilingWindow action shows it.
        /// </summary>
        private static void AddPerformanceDebugger(GameObject bootScene)
        {
            var debugger = new GameObject("PerformanceDebugger");
            debugger.transform.SetParent(bootScene.transform);
            var manager = debugger.AddComponent<PerformanceDebuggerManager>();
            manager.afps = new GameObject("AFPSCounter").AddComponent<AFPSCounter>();
            manager.afps.transform.SetParent(debugger.transform);
            manager.vrpd = new GameObject("PerformanceDebuggerVR");
            manager.vrpd.AddComponent<PerformanceDebuggerVR>();
            manager.vrpd.transform.SetParent(debugger.transform);
        }
    }
}
