using System.Linq;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using UnityEngine.StandIn;
using Engine = UnityEngine.StandIn.Engine;
using VehicleDynamics;
using Xunit;
using Event = TellaDor.Services.Audio.AudioConstants.Event;
using Parameters = TellaDor.Services.Audio.AudioConstants.Parameters;
using static Program.Tests.Keys;

namespace Program.Tests
{
    public class AudioTests : System.IDisposable
    {
        [Fact]
        public void TheDebuggersAudioWindowShowsTheProductsBankAndTheExercisesManagersAndPlaysItsTestSound()
        {
            BehindTheChecks.LoadExercise("FreePractice");
            var onGui = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");
            onGui.SetButtonValue("ProfilingWindow", true);
            Engine.Run(2);
            onGui.SetButtonValue("ProfilingWindow", false);
            foreach (var click in new[] { "Services", "Audio", "Find Managers", "Play Sound" })
            {
                IMGUIPass.Click(click);
                Engine.Run(2);
            }

            Assert.Contains("Current Bank: Simulator", IMGUIPass.Drawn);
            Assert.Contains("TruckIgnitionAudioManager", IMGUIPass.Drawn);
            Assert.Contains("HornAudioManager", IMGUIPass.Drawn);
            var window = Object.FindObjectOfType<FENVENIA.PerformanceDebugger.Windows.AudioWindow>();
            Assert.Contains(Event.Test_On.Id, Playing(window.gameObject));
        }

        [Fact]
        public void TheExercisesManagersStartWhenItLoadsARespawnStopsTheirSoundsAndTheEndFinishesThem()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var truck = player.Container.Resolve<IVehicleService>().MainVehicle;
            var sounds = Object.FindObjectOfType<SceneAudioService>().transform.Find("Actros");
            Assert.NotNull(sounds.GetComponentInChildren<TruckIgnitionAudioManager>());
            Assert.True(Object.FindObjectOfType<EnvironmentAudioManager>().transform.IsChildOf(truck.Model3D.transform));
            TurnTheKey();
            Assert.Equal(1, Count(truck.Model3D, Event.Motor_On));

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Assert.Equal(0, Count(truck.Model3D, Event.Motor_On));
            Tap(KeyCode.K);
            TurnTheKey();
            Assert.Equal(1, Count(truck.Model3D, Event.Motor_On));

            player.Orchestrator.InvokeEndExercise();
            Engine.Run(2);
            Assert.Empty(Playing(truck.Model3D));
            Tap(KeyCode.H);
            Assert.Empty(Playing(truck.Model3D));
        }

        [Fact]
        public void TheTrucksEngineSoundsFollowItsKeyItsRpmItsGearsAndItsReverse()
        {
            var truck = BehindTheChecks.LoadExercise("FreePractice").Container.Resolve<IVehicleService>().MainVehicle;
            var engine = truck.Dynamics.GetInteriorComponent<IEngine>();
            TurnTheKey();
            Assert.Contains(Event.Motor_On.Id, Playing(truck.Model3D));
            Assert.Contains(Event.Retarder_On.Id, Playing(truck.Model3D));
            var idle = Parameter(Parameters.Rpm);
            Assert.Equal((engine.Rpm() - 600f) / 1500f * 100f, idle, 1);

            Input.SetKey(KeyCode.W, true);
            Engine.Run(20);
            Assert.Equal((engine.Rpm() - 600f) / 1500f * 100f, Parameter(Parameters.Rpm), 1);
            Assert.True(Parameter(Parameters.Rpm) > idle + 10f);
            Input.SetKey(KeyCode.W, false);

            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.Alpha1);
            Assert.Equal(1, Count(truck.Model3D, Event.Marcha_In));
            Tap(KeyCode.R);
            Assert.Contains(Event.Reverse_On.Id, Playing(truck.Model3D));

            Tap(KeyCode.K);
            Assert.DoesNotContain(Event.Motor_On.Id, Playing(truck.Model3D));
            Assert.Contains(Event.Motor_Off.Id, Playing(truck.Model3D));
            Assert.Contains(Event.Reverse_Off.Id, Playing(truck.Model3D));
        }

        [Fact]
        public void TheTrucksRoadSoundsFollowItsSpeedAndItsBrakesAndABlowOutBangs()
        {
            var truck = BehindTheChecks.LoadExercise("FreePractice").Container.Resolve<IVehicleService>().MainVehicle;
            DriveOffInFirstGearAtFullThrottle();
            Engine.Run(60);
            Input.SetKey(KeyCode.W, false);

            var speed = truck.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();
            Assert.True(speed > 3f);
            Assert.Equal(speed, Parameter(Parameters.Velocidad), 1);
            Assert.Equal(speed / 130f, Parameter(Parameters.Velocity, truck.Model3D), 2);
            Assert.Contains(Event.Movement.Id, Playing(truck.Model3D));

            Input.SetKey(KeyCode.S, true);
            Engine.Run(3);
            Assert.DoesNotContain(Event.Air_Brake.Id, Playing(truck.Model3D));
            Input.SetKey(KeyCode.S, false);
            Engine.Run(3);
            Assert.Contains(Event.Air_Brake.Id, Playing(truck.Model3D));

            Tap(KeyCode.F13);
            Assert.Contains(Event.Blowout.Id, Playing(truck.Model3D));
            Tap(KeyCode.F12);
            Assert.Contains(Event.Blowout_Off.Id, Playing(truck.Model3D));
        }

        [Fact]
        public void TheCarsHardBrakingLocksItsWheelsAndSkidsUntilItStops()
        {
            var car = BehindTheChecks.LoadExercise("CarPractice").Container.Resolve<IVehicleService>().MainVehicle;
            DriveOffInFirstGearAtFullThrottle();
            Engine.Run(60);
            Input.SetKey(KeyCode.W, false);
            var skid = GameObject.Find("Skid Sound Position");
            Assert.DoesNotContain(Event.Skid_On.Id, Playing(skid));

            Input.SetKey(KeyCode.S, true);
            Engine.Run(3);
            Assert.Contains(Event.Skid_On.Id, Playing(skid));
            Assert.True(Engine.RunUntil(() => Playing(skid).Contains(Event.Skid_Off.Id), 120));
            Assert.True(car.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() < 7f);
        }

        [Fact]
        public void TheCarHittingABrokenDownCarSoundsAtTheContactByTheImpactsSpeedAndMaterial()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            var car = player.Container.Resolve<IVehicleService>().MainVehicle;
            player.Container.Resolve<ITrafficService>().SpawnBrokenCarByDistance(10f);
            CollisionData hit = null;
            car.Dynamics.VehicleRigidbody.OnVehicleCollision += data => hit = data;

            // Driven off in first gear at full throttle into the broken car, 10 m ahead on its lane.
            DriveOffInFirstGearAtFullThrottle();
            Assert.True(Engine.RunUntil(() => hit != null, 150));
            Assert.Equal("BrokenCar(Clone)", hit.LastContactedCollider.name);
            Assert.InRange(hit.SpeedInKmPerHour, 20f, 40f);

            // The sound of a mid-speed impact on metal, where the car's front met the broken car's rear (z = 7.75).
            var pivot = GameObject.Find("Collision Sound Pivot");
            Assert.Equal(hit.ContactPoint, pivot.transform.position);
            Assert.InRange(pivot.transform.position.z, 7.75f, 8.25f);
            Assert.Contains(Event.Collision_Mid.Id, Playing(pivot));
            Assert.Equal(AudioConstants.Switch.Collisions_Materials_Metal.Id, Switch(AudioConstants.Switch.Collisions_Materials_Metal, pivot));
        }

        [Fact]
        public void TheWheelLoadersArmAndBucketSoundWhileTheyMove()
        {
            var loader = BehindTheChecks.LoadExercise("WheelLoaderPractice").Container.Resolve<IVehicleService>().MainVehicle;
            TurnTheKey();
            Input.SetKey(KeyCode.Keypad8, true);
            Engine.Run(2);
            Assert.Contains(Event.Arm_Pull_On.Id, Playing(loader.Model3D));
            Input.SetKey(KeyCode.Keypad8, false);
            Input.SetKey(KeyCode.Keypad1, true);
            Engine.Run(2);
            Assert.DoesNotContain(Event.Arm_Pull_On.Id, Playing(loader.Model3D));
            Assert.Contains(Event.Sholve_On_Push.Id, Playing(loader.Model3D));

            Tap(KeyCode.K);
            Assert.Contains(Event.SholveArm_Stop.Id, Playing(loader.Model3D));
        }

        [Fact]
        public void TheCarsHornBlinkersAndWarningsSoundFromItsControlsAndItsFailures()
        {
            var car = BehindTheChecks.LoadExercise("CarPractice").Container.Resolve<IVehicleService>().MainVehicle;
            TurnTheKey();
            Input.SetKey(KeyCode.H, true);
            Engine.Run(2);
            Assert.Contains(Event.Horn_On.Id, Playing(car.Model3D));
            Input.SetKey(KeyCode.H, false);
            Engine.Run(2);
            Assert.Contains(Event.Horn_Off.Id, Playing(car.Model3D));

            int offs = Count(car.Model3D, Event.Indicadores_Off);
            Tap(KeyCode.Z);
            Assert.Equal(1, Count(car.Model3D, Event.Indicadores_On));
            Assert.Equal(offs, Count(car.Model3D, Event.Indicadores_Off));
            Tap(KeyCode.Z);
            Assert.Equal(offs + 1, Count(car.Model3D, Event.Indicadores_Off));

            Tap(KeyCode.F7);
            Assert.Contains(Event.Piloto_Error.Id, Playing(car.Model3D));

            Tap(KeyCode.F12);
            Tap(KeyCode.K);
            TurnTheKey();
            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.R);
            Assert.Contains(Event.Reverse_On.Id, Playing(Object.FindObjectOfType<ParkingSensorAudioManager>().gameObject));
        }

        [Fact]
        public void TheWeatherAndTheCabinHaveTheirAmbienceAndTheMineItsOwn()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            var car = player.Container.Resolve<IVehicleService>().MainVehicle;
            var weather = Object.FindObjectOfType<EnvironmentAudioManager>().gameObject;
            Engine.Run(1);
            Assert.Contains(Event.Weather_Off.Id, Playing(weather));
            Assert.Contains(Event.Interior_Off.Id, Playing(Object.FindObjectOfType<VehicleInteriorAudioManager>().gameObject));
            player.Container.Resolve<IEnvironmentService>().SetModifier(EnvironmentParams.TWeather.RAINY);
            Engine.Run(1);
            Assert.Contains(Event.Weather_On.Id, Playing(weather));
            Assert.Equal(AudioConstants.Switch.Weather_Rain_Low.Id, Switch(AudioConstants.Switch.Weather_Rain_Low, weather));
            TurnTheKey();
            Assert.Contains(Event.Interior_On.Id, Playing(car.Model3D));

            var excavator = BehindTheChecks.LoadExercise("ExcavatorPractice").Container.Resolve<IVehicleService>().MainVehicle;
            Engine.Run(1);
            Assert.Contains(Event.Amb_On.Id, Playing(excavator.Model3D));
        }

        [Fact]
        public void TheSnowPloughsBladeSoundsWhileItIsDownAndDragsAlongTheRoad()
        {
            var truck = BehindTheChecks.LoadExercise("SnowPlowPractice").Container.Resolve<IVehicleService>().MainVehicle;
            DriveOffInFirstGearAtFullThrottle();
            Engine.Run(30);
            Assert.DoesNotContain(Event.Snowplough_On.Id, Playing(truck.Model3D));

            Input.SetKey(KeyCode.PageDown, true);
            Assert.True(Engine.RunUntil(() => Playing(truck.Model3D).Contains(Event.Snowplough_On.Id), 120));
        }

        [Fact]
        public void TheBusSoundsItsPassengersByItsLoadAndItsRampAsItMoves()
        {
            BehindTheChecks.LoadExerciseWith("BusPractice", ("WEIGHT_CHARGE", "0.50"));
            var bus = Object.FindObjectOfType<BusAudioManager>().gameObject;
            Engine.Run(1);
            Assert.Contains(Event.Crowd_Bus_In.Id, Playing(bus));
            Assert.Equal(0.5f, Parameter(Parameters.Crowd_Intensity_Bus_In));

            TurnTheKey();
            Hold(KeyCode.RightAlt, 125);
            Assert.Contains(Event.Entrance_Ramp.Id, Playing(bus));
        }

        public void Dispose()
        {
            foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
            {
                Input.SetKey(key, false);
            }
        }

        /// <summary>The key turned, first gear in with the clutch down, then the clutch let out with the throttle floored.</summary>
        private static void DriveOffInFirstGearAtFullThrottle()
        {
            TurnTheKey();
            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.Alpha1);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.LeftShift, false);
        }

        /// <summary>The events playing on the game object, as the sound engine tells them.</summary>
        internal static uint[] Playing(GameObject gameObject)
        {
            uint count = 256;
            var ids = new uint[count];
            AkSoundEngine.GetPlayingIDsFromGameObject(gameObject, ref count, ids);
            return ids.Take((int)count).Select(AkSoundEngine.GetEventIDFromPlayingID).ToArray();
        }

        private static int Count(GameObject gameObject, AudioID sound)
        {
            return Playing(gameObject).Count(id => id == sound.Id);
        }

        /// <summary>The switch of the group that the game object has.</summary>
        private static uint Switch(AudioGroupID group, GameObject gameObject)
        {
            uint state;
            AkSoundEngine.GetSwitch(group.GroupName, gameObject, out state);
            return state;
        }

        /// <summary>The value of the game parameter on the game object (the global one when null or unset there).</summary>
        private static float Parameter(AudioID parameter, GameObject gameObject = null)
        {
            int type = gameObject == null ? 1 : 2;
            float value;
            Assert.Equal(AKRESULT.AK_Success, AkSoundEngine.GetRTPCValue(parameter.Name, gameObject, 0, out value, ref type));
            return value;
        }
    }
}
