using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Host;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.Registry;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    public class CoreTests
    {
        [Fact]
        public void TheDebuggerOpensFromItsKeyAndShowsTheWindowsPickedInIt()
        {
            BehindTheChecks.LoadExercise();
            Engine.Run(2);
            Assert.DoesNotContain("Debugger Manager", IMGUIPass.Drawn);

            Keys.Tap(KeyCode.Break);
            Assert.Contains("Debugger Manager", IMGUIPass.Drawn);
            foreach (var click in new[] { "System", "FPS", "Services", "Environment", "Debug", "Scenes", "PostProcessV2", "Others", "VehicleDynamics" })
            {
                IMGUIPass.Click(click);
                Engine.Run(1);
            }

            Engine.Run(40);
            Assert.Contains("FPS: 60", IMGUIPass.Drawn);
            Assert.Contains("Weather: SUNNY", IMGUIPass.Drawn);
            Assert.Contains("Testland", IMGUIPass.Drawn);
            Assert.Contains("Bloom", IMGUIPass.Drawn);
            var body = UnityEngine.Object.FindObjectOfType<VehiclePhysics.VehicleBase>().cachedRigidbody;
            body.inertiaTensor = new Vector3(3f, 4f, 5f);
            IMGUIPass.Click("Reset Inertia Tensor");
            Engine.Run(1);
            Assert.Equal(Vector3.one, body.inertiaTensor);
        }

        [Fact]
        public void ThePostProcessingWindowSwitchesTheVolumesBloomOffAndMovesItsIntensity()
        {
            BehindTheChecks.Boot();
            var onGui = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");
            onGui.SetButtonValue("ProfilingWindow", true);
            Engine.Run(2);
            onGui.SetButtonValue("ProfilingWindow", false);
            foreach (var click in new[] { "Debug", "PostProcessV2", "Bloom" })
            {
                IMGUIPass.Click(click);
                Engine.Run(1);
            }

            var bloom = UnityEngine.Object.FindObjectOfType<UnityEngine.Rendering.PostProcessing.PostProcessVolume>().profile.GetSetting<UnityEngine.Rendering.PostProcessing.Bloom>();
            IMGUIPass.Click("Enabled");
            IMGUIPass.Slide(0, 2.5f);
            Engine.Run(1);
            Assert.False(bloom.enabled.value);
            Assert.Equal(2.5f, bloom.intensity.value);
        }

        [Fact]
        public void TheFingerprintReaderWithoutADeviceAnswersThatItDoesNotWork()
        {
            var reader = BehindTheChecks.LoadExercise().Container.Resolve<IFingerprintService>();
            bool? working = null;
            reader.IsWorkingAnswerReceived += answer => working = answer;

            var logged = Logged(() =>
            {
                reader.CheckIsWorking();
                Assert.True(RunUntil(() => working.HasValue));
            });

            Assert.False(working.Value);
            Assert.DoesNotContain(logged, line => line.StartsWith("Error"));
        }

        [Fact]
        public void TheLoginReadsTheTraineesFingerAndWithNoFingerReadLogsInWithTheCpfAlone()
        {
            var player = BehindTheChecks.Boot();
            var student = player.Container.Resolve<IContextService>().CurrentStudent;

            var logged = Logged(() =>
            {
                BehindTheChecks.EnterCpf(player, BehindTheChecks.FreeTrainee);
                BehindTheChecks.RunTo(player, "ReadFingerprint", 2);
                Assert.True(RunUntil(() => player.SimulatorFsm.ActiveStateName != "ReadFingerprint"));
                BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            });

            Assert.Contains(logged, line => line.StartsWith("Error") && line.Contains("Fingerprint Reading Failed"));
            Assert.True(string.IsNullOrEmpty(student.FingerprintTextFIR));
            Assert.Equal("Ana Free", student.Name);
        }

        [Fact]
        public void TheRegistryOfTheResourcesPrefabFindsWhatIsRegisteredByGuidInItsList()
        {
            var registry = BehindTheChecks.LoadExercise().Container.Resolve<IRegistryService>();
            var cone = new GameObject("Cone");
            cone.AddComponent<RegistrableIdentity>().GUID = "cone-guid";

            Assert.True(((RegistryService)registry).Add(cone, RegistryType.TrainingManager));

            Assert.Same(cone, registry.GetGameObjectByGUID("cone-guid", RegistryType.TrainingManager));
            Assert.Null(registry.GetGameObjectByGUID("cone-guid", RegistryType.Network));
            ((RegistryService)registry).Remove(cone, RegistryType.TrainingManager);
            Assert.Null(registry.GetGameObjectByGUID("cone-guid", RegistryType.TrainingManager));
        }

        /// <summary>The lines logged while the action runs, each after its log type.</summary>
        internal static List<string> Logged(Action action)
        {
            var logged = new List<string>();
            Application.LogCallback log = (message, stack, type) => logged.Add(type + " " + message);
            Application.logMessageReceived += log;
            try
            {
                action();
            }
            finally
            {
                Application.logMessageReceived -= log;
            }

            return logged;
        }

        /// <summary>Frames, in real time, until the condition holds (an outside program answers): at most 10 s.</summary>
        private static bool RunUntil(Func<bool> condition)
        {
            return Engine.RunUntil(() => { Thread.Sleep(10); return condition(); }, 1000);
        }
    }
}
