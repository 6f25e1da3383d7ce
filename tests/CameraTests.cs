using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.CullingSystem;
using Rewired;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.VR;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;
using Engine = UnityEngine.StandIn.Engine;
using IMGUIPass = UnityEngine.StandIn.IMGUIPass;
using static Program.Tests.Keys;

namespace Program.Tests
{
    public class CameraTests
    {
        [Fact]
        public void TheDrivingCameraHangsFromTheDriversHeadOverThreeScreensAndFollowsTheVehicle()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var cameras = player.Container.Resolve<IAWSCameraService>();
            var vehicles = player.Container.Resolve<IVehicleService>();
            var head = vehicles.MainVehicle.GetComponentsInVehicle<CameraPivotDescritor>().Single(d => !(d is PICameraPivotDescritor)).transform.GetChild(0);
            var camera = cameras.MainLogicCamera;

            Assert.Same(head.gameObject, cameras.CurrentPivot);
            Assert.Same(head, camera.CameraGameObject.transform.parent);
            Assert.Equal("SIM_DRIVER", camera.CameraGameObject.GetComponent<PlayMakerFSM>().ActiveStateName);
            Assert.Equal(new[] { 1, 0, 2 }, camera.EnvironmentCameras.Select(c => c.targetDisplay));

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(2);
            Assert.Equal(head.position, camera.CameraGameObject.transform.position);
            Assert.True(Vector3.Distance(new Vector3(200f, 0f, 50f), head.position) < 5f);
        }

        [Fact]
        public void TheCameraKeysSwitchBetweenTheExternalPivotsAndTheDriversView()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var cameras = player.Container.Resolve<IAWSCameraService>();
            var camera = cameras.MainLogicCamera;
            var fsm = camera.CameraGameObject.GetComponent<PlayMakerFSM>();

            Tap(KeyCode.Tab);
            Assert.Equal("ExternalBehind", cameras.CurrentPivot.name);
            Assert.Equal("PARENT", fsm.ActiveStateName);
            Assert.Equal(0, Assert.Single(Active(camera.EnvironmentCameras)).targetDisplay);
            Tap(KeyCode.Tab);
            Assert.Equal("ExternalAhead", cameras.CurrentPivot.name);
            Assert.Same(cameras.CurrentPivot.transform, camera.CameraGameObject.transform.parent);

            Tap(KeyCode.C);
            Assert.Equal("ActrosCameraPivotHead", cameras.CurrentPivot.name);
            Assert.Equal("SIM_DRIVER", fsm.ActiveStateName);
            Assert.Equal(3, Active(camera.EnvironmentCameras).Count());
        }

        [Fact]
        public void TheNumberedCameraKeysShowTheVehiclesEightExternalPivotsAndTheConfiguratorListsThem()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var cameras = player.Container.Resolve<IAWSCameraService>();
            var keys = new[] { KeyCode.Exclaim, KeyCode.At, KeyCode.Hash, KeyCode.Dollar, KeyCode.Percent, KeyCode.Caret, KeyCode.Ampersand, KeyCode.Asterisk };
            var shown = keys.Select(key =>
            {
                Tap(key);
                Assert.Same(cameras.CurrentPivot.transform, cameras.MainLogicCamera.CameraGameObject.transform.parent);
                return cameras.CurrentPivot.name;
            }).ToList();
            Assert.Equal(new[] { "Behind", "Ahead", "Left", "Right", "BehindLeft", "BehindRight", "AheadLeft", "AheadRight" }.Select(n => "External" + n), shown);

            var logged = CoreTests.Logged(() =>
            {
                foreach (var key in new[] { KeyCode.Print, KeyCode.ScrollLock, KeyCode.Pause, KeyCode.SysReq })
                {
                    Tap(key);
                }
            });
            Assert.Contains(logged, l => l.EndsWith("He pulsado OnTraffic"));
            Assert.Contains(logged, l => l.EndsWith("He pulsado OnScene"));
            Assert.Contains(logged, l => l.EndsWith("He pulsado OnCinematic"));
            Assert.Contains("Camera pivots", IMGUIPass.Drawn);
            Assert.Contains(IMGUIPass.Drawn, d => d.Contains("ExternalAheadRight EXTERNAL"));
        }

        [Fact]
        public void TheExercisesBreathalyzerLevelSwaysTheDrivingCamera()
        {
            var player = BehindTheChecks.LoadExerciseWith("FreePractice", ("BREATHALYZER_LEVEL", "HIGH"));
            var centre = player.Container.Resolve<IAWSCameraService>().MainLogicCamera.EnvironmentCameras.Single(c => c.targetDisplay == 0).transform;

            AssertSways(centre, 5);
        }

        [Fact]
        public void TheInstructorsBreathalyzerLevelSwaysTheDrivingCameraOfARoadExercise()
        {
            var player = BehindTheChecks.LoadExercise("PickupPractice");
            var centre = player.Container.Resolve<IAWSCameraService>().MainLogicCamera.EnvironmentCameras.Single(c => c.targetDisplay == 0).transform;
            player.Container.Resolve<INetworkMessageService>().ServerSendMessageToAll(NetMessageType.PI_EVENT, new PIEventNetMessage(RewiredActions.User_BreathalyzerHighLevel));

            AssertSways(centre, 3);
        }

        [Fact]
        public void EachMirrorRendersFromItsPivotIntoItsGlassAndTheTraineeAdjustsTheOneHePicks()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var rearviews = player.Container.Resolve<IRearviewService>();
            var vehicle = player.Container.Resolve<IVehicleService>().MainVehicle;
            var glasses = vehicle.GetComponentInVehicle<VehicleRearviewsDescriptor>();
            var mirrors = rearviews.GetRearviewCameras();

            Assert.Equal(2, mirrors.Count);
            foreach (var mirror in mirrors)
            {
                var descriptor = mirror.GetComponentInParent<RearviewDescriptor>();
                Assert.Equal(descriptor.transform.position, mirror.transform.position);
                Assert.Contains(mirror.targetTexture, glasses.rearviews);
                Assert.Equal(30f, mirror.fieldOfView);
            }

            var left = mirrors.Single(m => m.GetComponentInParent<RearviewDescriptor>().name == "RearviewLeft");
            var rest = left.transform.localRotation;
            Tap(KeyCode.M);
            Input.SetKey(KeyCode.RightArrow, true);
            Engine.Run(30);
            Assert.False(player.Container.Resolve<IInputService>().GetButton(RewiredActions.Camera_HeadRight));
            Input.SetKey(KeyCode.RightArrow, false);
            Assert.NotEqual(rest, left.transform.localRotation);

            bool? switchedOn = null;
            rearviews.OnLeftSwitched += on => switchedOn = on;
            rearviews.SwitchLeftRearviews(false);
            Assert.False(switchedOn);
            Assert.Equal(1f, vehicle.GetComponentInVehicle<SelectionRearviewsDescriptor>().rearviewsObjects[0].sharedMaterial.GetFloat("_State"));
        }

        [Fact]
        public void TheMirrorsRenderEveryThirdFrameOnTheirOwnDisplaysWhileTheDrivingCamerasRenderEveryFrame()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var mirrors = player.Container.Resolve<IRearviewService>().GetRearviewCameras();
            var driving = player.Container.Resolve<IAWSCameraService>().MainLogicCamera.EnvironmentCameras[1];
            var renders = new Dictionary<Camera, int>();
            Camera.CameraCallback count = c => renders[c] = renders.TryGetValue(c, out var n) ? n + 1 : 1;
            Engine.Run(6);
            Camera.onPostRender += count;
            try
            {
                Engine.Run(6);
            }
            finally
            {
                Camera.onPostRender -= count;
            }

            Assert.Equal(new[] { 1, 2 }, mirrors.Select(m => m.targetDisplay).OrderBy(d => d));
            Assert.All(mirrors, m => Assert.Equal(2, renders[m]));
            Assert.Equal(6, renders[driving]);
        }

        [Fact]
        public void InTheRainTheRainDepthCameraKeepsAboveTheDrivingCameraAndSplashesOnlyUntilItReadsItsFarDepth()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            player.Container.Resolve<TellaDor.Services.EnvironmentService.IEnvironmentService>().SetModifier(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY);
            var camera = player.Container.Resolve<IAWSCameraService>().MainLogicCamera.CameraGameObject.transform;
            var rain = Object.FindObjectOfType<RainDepthCamera>();
            Engine.Run(1);
            Assert.Equal(camera.position + rain.Offset, rain.transform.position);

            // Its texture is blank (depth 0) until its first read: splashes; the read brings the camera's far depth (1): none.
            Assert.True(rain.m_Splash_PSystem.particleCount > 0);
            Assert.True(Engine.RunUntil(() => rain.m_Texture.GetPixel(0, 0).r == 1f, 90));
            Assert.All(rain.m_Texture.GetPixels32(), p => Assert.Equal(255, p.r));
            int splashes = rain.m_Splash_PSystem.particleCount;

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(2);
            Assert.True(Vector3.Distance(new Vector3(200f, 0f, 50f) + rain.Offset, rain.transform.position) < 5f);
            Assert.Equal(camera.position + rain.Offset, rain.transform.position);
            Assert.Equal(splashes, rain.m_Splash_PSystem.particleCount);
        }

        [Fact]
        public void TheBlindSpotWarningLightsInTheMirrorOfTheSideWhereAVehicleIsAndBlinksRedWithThatBlinker()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var truck = player.Container.Resolve<IVehicleService>().MainVehicle;
            var bus = player.Container.Resolve<IDataBusService>();
            var panels = Object.FindObjectsOfType<IG_RearviewPanelHandler>();
            var left = panels.Single(p => !p.isRightRearview);
            var right = panels.Single(p => p.isRightRearview);
            Assert.False(left.BlindSpotImage.gameObject.activeSelf);

            // The trainee starts the engine (K, then Return) and, with a car beside, signals to the left (Z).
            using (new Host.KeyboardLines(new System.IO.StringReader("press K\nwait 2\nrelease K\npress Return\nwait 3\nrelease Return\n")))
            {
                Engine.Run(10);
            }

            Assert.True(left.BlindSpotImage.gameObject.activeSelf);
            Assert.Equal(HUDDefaultConstants.GreenColor, left.BlindSpotImage.color);

            var car = new GameObject("Car").AddComponent<BoxCollider>();
            car.size = new Vector3(1.8f, 1.5f, 4.5f);
            car.transform.position = truck.Transform.position - truck.Transform.right * 3f + Vector3.up;
            Engine.Run(2);
            Assert.Equal(HUDDefaultConstants.OrangeColor, left.BlindSpotImage.color);
            Assert.Equal(HUDDefaultConstants.GreenColor, right.BlindSpotImage.color);

            using (new Host.KeyboardLines(new System.IO.StringReader("press Z\nwait 2\nrelease Z\n")))
            {
                Engine.Run(5);
            }

            Assert.Equal(HUDDefaultConstants.RedColor, left.BlindSpotImage.color);
        }

        [Fact]
        public void TheCullingSpheresSwitchTheirObjectsWithTheDistanceToTheCameraAndOffOutOfItsView()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var camera = player.Container.Resolve<IAWSCameraService>().MainLogicCamera;
            var near = GameObject.Find("TestlandLamppostNear");
            var far = GameObject.Find("TestlandLamppostFar");
            Engine.Run(3);

            Assert.All(camera.EnvironmentCameras, c => Assert.Equal(CullingCamera.OverrideDistance.Scriptable, c.GetComponent<CullingCamera>().overrideMode));
            Assert.Equal(LodLevel.Near, near.GetComponent<CullingSphere>().CurrentCullingStatus.lodLevel);
            Assert.True(near.GetComponent<MeshRenderer>().enabled);
            Assert.Equal(LodLevel.MidFar, far.GetComponent<CullingSphere>().CurrentCullingStatus.lodLevel);
            Assert.False(far.GetComponent<MeshRenderer>().enabled);

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(3);
            Assert.False(near.GetComponent<CullingSphere>().CurrentCullingStatus.isFrustumVisible);
            Assert.False(near.GetComponent<MeshRenderer>().enabled);
        }

        [Fact]
        public void TheTreesAndTheSnowAreCulledForTheDrivingCamerasOnceTheyHaveSettledOnTheirPivot()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var legacy = player.Container.Resolve<Legacy.Culling.CullingManager>();
            var snow = Object.FindObjectOfType<DeformableSurface>();
            Engine.Run(80);

            Assert.True(GameObject.Find("TestlandTreeAhead").GetComponent<MeshRenderer>().enabled);
            Assert.False(GameObject.Find("TestlandTreeBehind").GetComponent<MeshRenderer>().enabled);
            Assert.Contains(snow, legacy.CurrentDeformableSurfaces());

            // At spawn point 2 the snow is too far, and the tree behind is in the view of the right mirror.
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(80);
            Assert.True(GameObject.Find("TestlandTreeBehind").GetComponent<MeshRenderer>().enabled);
            Assert.False(snow.gameObject.activeSelf);
            Assert.DoesNotContain(snow, legacy.CurrentDeformableSurfaces());
        }

        [Fact]
        public void TheCameraGoesUnderTheRoofAtTheTunnelsMouthAndOutWhenTheVehicleRespawns()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var spawner = player.Container.Resolve<IVehicleSpawnerService>();
            var camera = (LogicCamera)player.Container.Resolve<IAWSCameraService>().MainLogicCamera;
            var mouth = GameObject.Find("TestlandTunnelEntrance").transform.position;
            var heading = Quaternion.Euler(0f, 90f, 0f);
            var before = new Vector3(200f, 0f, 50f);
            spawner.RequestSpawnAt(before, heading);
            Engine.Run(1);
            var head = camera.transform.position;
            spawner.RequestSpawnAt(before + new Vector3(mouth.x - head.x, 0f, mouth.z - head.z), heading);
            Engine.Run(3);
            Assert.True(camera.PerceptionController.IsRoofed);

            spawner.RequestSpawnAt(1);
            Engine.Run(3);
            Assert.False(camera.PerceptionController.IsRoofed);
        }

        [Fact]
        public void WithoutAHeadsetTheCalibrationWindowFindsNoControllerAndSavesTheCockpitPiecesWhereTheyAre()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var vr = player.Container.Resolve<IGlobalVRService>();
            var wheel = player.Container.Resolve<IVehicleService>().MainVehicle.GetComponentInVehicle<CalibrableObject>();
            var calibration = Path.Combine(Application.dataPath, "..", "Temp", "calibration.vrc");
            Assert.False(vr.IsVR());
            Assert.False(((LogicCamera)player.Container.Resolve<IAWSCameraService>().MainLogicCamera).VRHudCamera.enabled);
            Assert.False(Object.FindObjectsOfType<Transform>(true).Single(t => t.name == "TrackedDevices(Clone)").gameObject.activeSelf);

            var onGui = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");
            onGui.SetButtonValue("ProfilingWindow", true);
            Engine.Run(2);
            onGui.SetButtonValue("ProfilingWindow", false);
            Directory.CreateDirectory(Path.GetDirectoryName(calibration));
            try
            {
                foreach (var click in new[] { "Others", "VRCalibration", "Calibrate Wheel" })
                {
                    IMGUIPass.Click(click);
                    Engine.Run(2);
                }

                Assert.Contains("Error: There are 0 controllers connected. There must be only one.", IMGUIPass.Drawn);
                IMGUIPass.Click("Stop Calibration");
                Engine.Run(2);
                wheel.transform.localPosition += Vector3.up * 0.1f;
                IMGUIPass.Click("Save Current Calibration");
                Engine.Run(2);
                vr.LoadCalibration();
                Assert.Equal(wheel.transform.localPosition, vr.GetCalibratedPosition(CalibrableObject.CalibrablePiece.Wheel));
            }
            finally
            {
                File.Delete(calibration);
            }
        }

        [Fact]
        public void EachTrafficCarsWheelTakesTheWheelModelInOneLookPickedAtRandom()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            var car = player.Container.Resolve<ITrafficService>().TrafficSpawner.TrafficCars.First(c => c.GetComponent<JALTALORTrafficSimpleCar>() != null);
            var wheels = car.GetComponentInChildren<WheelsPivotDescriptor>(true);

            var looks = wheels.FrontWheels.Concat(wheels.BackWheels).Select(pivot =>
            {
                var block = new MaterialPropertyBlock();
                pivot.GetChild(0).GetComponent<Renderer>().GetPropertyBlock(block);
                Assert.Equal(WheelsPivotDescriptor.OffsetTextures.OffsetY, block.GetVector("_Offset"));
                return block.GetVector("_RandomValue");
            }).ToList();
            var look = Assert.Single(looks.Distinct());
            Assert.Equal(1f, look.x);
            Assert.InRange(look.y, 0f, 3f);
        }

        /// <summary>The camera looks a new way every 10 frames, each time off the straight view, within 5 degrees.</summary>
        private static void AssertSways(Transform camera, int views)
        {
            var seen = Enumerable.Range(0, views).Select(_ =>
            {
                Engine.Run(10);
                return camera.localRotation;
            }).ToList();
            Assert.Equal(views, seen.Distinct().Count());
            Assert.All(seen, view => Assert.InRange(Quaternion.Angle(Quaternion.identity, view), 0.01f, 5f));
        }

        private static IEnumerable<Camera> Active(Camera[] cameras)
        {
            return cameras.Where(c => c.gameObject.activeInHierarchy);
        }
    }
}
