using System;
using System.IO;
using CodeStage.AdvancedFPSCounter;
using FENVENIA.PerformanceDebugger.VR;
using FENVENIA.PerformanceDebugger.Windows;
using TellaDor.Services.Registry;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Host
{
    /// <summary>
    /// The boot scene's debugging and housekeeping objects and what they need from Resources and the machine: the
    /// performance debugger, the cameras' post-processing volume, the registry prefab, and the fingerprint reader's program.
    /// </summary>
    public static class CoreScene
    {
        public static void Build(GameObject bootScene)
        {
            AddPerformanceDebugger(bootScene);
            AddPostProcessVolume(bootScene);
            BuildRegistryPrefab();
            InstallFingerprintReaderProgram();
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

        /// <summary>
        /// The cameras' post-processing: a volume whose profile holds the effects, at their defaults, that the debugger's
        /// PostProcessV2 window tunes.
        /// </summary>
        private static void AddPostProcessVolume(GameObject bootScene)
        {
            var volume = new GameObject("PostProcessVolume").AddComponent<PostProcessVolume>();
            volume.transform.SetParent(bootScene.transform);
            volume.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            volume.profile.settings.AddRange(new PostProcessEffectSettings[]
            {
                ScriptableObject.CreateInstance<AmbientOcclusion>(), ScriptableObject.CreateInstance<Bloom>(),
                ScriptableObject.CreateInstance<ColorGrading>(), ScriptableObject.CreateInstance<ScreenSpaceReflections>(),
                ScriptableObject.CreateInstance<DepthOfField>(), ScriptableObject.CreateInstance<MotionBlur>()
            });
        }

        /// <summary>
        /// The Resources "RegistryService" prefab (RegistryService.GetRegistry, the installer's binding): its lists
        /// hold the project's prefabs that carry a RegistrableIdentity (the Training Manager's assets and entities, which
        /// host/TrainingManagerPrefabs.cs registers).
        /// </summary>
        private static void BuildRegistryPrefab()
        {
            Resources.CreatePrefab("RegistryService").AddComponent<RegistryService>();
        }

        /// <summary>
        /// What the reader's setup puts on the machine: NitgenProgram.exe in the application data's Fingerprint folder,
        /// where NitgenFingerprintService runs it. Here it is the stand-in of stubs/Nitgen.
        /// </summary>
        private static void InstallFingerprintReaderProgram()
        {
            var folder = Path.Combine(FileNamesPaths.GetApplicationDataPath(), "Fingerprint");
            var program = Path.Combine(folder, "NitgenProgram.exe");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(Player.FindRoot(), "stubs", "Nitgen", "NitgenProgram.exe"), program, true);
            if (!OperatingSystem.IsWindows())
            {
                File.SetUnixFileMode(program, File.GetUnixFileMode(program) | UnixFileMode.UserExecute | UnixFileMode.GroupExecute | UnixFileMode.OtherExecute);
            }
        }
    }
}
