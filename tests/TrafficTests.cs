using System.Collections.Generic;
using System.Linq;
using Host;
using Rewired;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Passengers;
using UnityEngine;
using UnityEngine.StandIn;
using VehicleDynamics;
using Xunit;
using Engine = UnityEngine.StandIn.Engine;

namespace Program.Tests
{
    public class TrafficTests
    {
        [Fact]
        public void TrafficCarsDriveAlongTheScenerysLanesWithTheirLights()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            var spawner = player.Container.Resolve<ITrafficService>().TrafficSpawner;
            // Three cars and a pedestrian, with the body its model made.
            Assert.Equal(3, spawner.TrafficCars.Count(car => car.GetComponent<JALTALORTrafficSimpleCar>() != null));
            var pedestrian = spawner.TrafficCars.Single(car => car.myVehicleType == TSLaneInfo.VehicleType.Pedestrians);
            Assert.NotNull(pedestrian.GetComponentInChildren<SMKTrafficPedestrianGraphicsDescriptor>(true).transform.Find("PedestrianMesh(Clone)"));
            var cars = spawner.TrafficCars.Where(car => car.gameObject.activeInHierarchy && car != pedestrian).ToList();
            Assert.NotEmpty(cars);
            var start = cars.ToDictionary(car => car, car => car.transform.position);

            Engine.Run(90);

            // They keep to the network's lanes and go their way; a car that is not held behind another drives on.
            var points = spawner.manager.lanes.SelectMany(lane => lane.points.Concat(lane.connectors.SelectMany(connector => connector.points))).Select(point => point.point).ToList();
            Assert.All(cars, car => Assert.Contains(points, point => Vector3.Distance(point, car.transform.position) < 2.6f));
            Assert.All(cars, car => Assert.True(Vector3.Dot(car.transform.position - start[car], car.transform.forward) >= 0f));
            Assert.Contains(cars, car => car.CarSpeed > 10f && Vector3.Dot(car.transform.position - start[car], car.transform.forward) > 3f);

            // By day the cars drive with their dipped lights off; at night they switch them on.
            var chassis = cars.Select(car => car.GetComponent<JALTALORTrafficSimpleCar>().GraphicsDescriptor.ChasisRenderer).ToList();
            Assert.All(chassis, renderer => Assert.Equal(0f, Property(renderer, TrafficScene.DipLightsProperty)));
            player.Container.Resolve<IEnvironmentService>().SetModifier(EnvironmentParams.TDaytime.NIGHT);
            Assert.All(chassis, renderer => Assert.Equal(8f, Property(renderer, TrafficScene.DipLightsProperty)));

            // Each car's body shows the colour of its colour mask that it picked when it was made, its wheels the look picked for them.
            Assert.All(chassis, renderer =>
            {
                var block = new MaterialPropertyBlock();
                renderer.GetPropertyBlock(block);
                Assert.Equal(1f, block.GetFloat("_ChannelR"));
                Assert.Equal(TrafficScene.BodyColours[renderer.GetComponent<TellaDor.Graphics.MaterialDescriptor>().BlockColorElement], block.GetColor("_ColorMask0"));
                Assert.All(renderer.GetComponentInParent<WheelsPivotDescriptor>().TransformPivots, pivot =>
                {
                    pivot.TransformPivot.GetComponentsInChildren<Renderer>().Last().GetPropertyBlock(block);
                    Assert.Equal(pivot.ObjectPositionY, block.GetVector("_RandomValue").y);
                });
            });
        }

        [Fact]
        public void TheExercisesTrafficIntensityScalesTheScenerysCarsOnce()
        {
            var spawner = BehindTheChecks.LoadExerciseWith("CarPractice", ("TRAFFIC_INTENSITY", "0.66")).Container.Resolve<ITrafficService>().TrafficSpawner;
            Assert.Equal(Mathf.RoundToInt(spawner.totalAmountOfCars * 0.66f), spawner.Amount);
        }

        [Fact]
        public void TheDebugTrafficWindowSpawnsAnAmbulanceBehindAnAccidentAheadAndClearsTheTraffic()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            var spawner = player.Container.Resolve<ITrafficService>().TrafficSpawner;
            var vehicle = player.Container.Resolve<IVehicleService>().MainVehicle.Transform;
            ClickInTheDebugger("Services", "Traffic", "Emergency", "Accident");

            // The ambulance drives up behind the vehicle on its lane, its emergency lights flashing.
            var ambulance = Object.FindObjectsOfType<SMKTrafficAI>().Single(car => car.name == "Ambulance");
            Assert.True(ambulance.transform.position.z < vehicle.position.z - 40f && Mathf.Abs(ambulance.transform.position.x - vehicle.position.x) < 0.1f);
            var lights = ambulance.GetComponent<JALTALORTrafficSimpleCar>().GraphicsDescriptor.ChasisRenderer;
            var flashes = Enumerable.Range(0, 4).Select(i => { Engine.Run(24); return Property(lights, "_Emergency"); }).ToList();
            Assert.Contains(8f, flashes);
            Assert.Contains(0f, flashes);

            // The accident lies on the lane ahead of the vehicle.
            var crash = GameObject.Find("TrafficCrash(Clone)");
            Assert.True(crash.transform.position.z > vehicle.position.z + 10f && Mathf.Abs(crash.transform.position.x - vehicle.position.x) < 0.1f);

            // The exercise's event history has the vehicle spawned (113) and the obstacle (020).
            var events = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().eventHistoryLog;
            Assert.Equal(new[] { "113", "020" }, events.Where(log => log.Id == "113" || log.Id == "020").Select(log => log.Id));

            // No traffic: the cars leave the road.
            IMGUIPass.Click("Intensity: None");
            Engine.Run(1);
            Assert.DoesNotContain(spawner.TrafficCars, car => car.gameObject.activeInHierarchy);
        }

        [Theory]
        [InlineData("BusPractice")]
        [InlineData("FreePractice")]
        public void AfterARespawnOffTheLanesTheAmbulanceBehindTheBusOrTheTrucksTrailerStopsBehindItsRearAndIsToldHowFar(string exercise)
        {
            // The instructor puts the vehicle off the lanes (spawn point 2) for a second, then back on its lane (spawn point 1).
            var player = BehindTheChecks.LoadExercise(exercise);
            var net = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("Net");
            Press(net, "SpawnStudentOn2");
            Engine.Run(60);
            Press(net, "SpawnStudentOn1");
            var service = player.Container.Resolve<IVehicleService>();
            var forward = service.MainVehicle.Transform.forward;
            var bodies = service.Trailers.Concat(new[] { service.MainVehicle })
                .SelectMany(vehicle => vehicle.Transform.GetComponentsInChildren<Collider>().Where(collider => !collider.isTrigger));
            float rear = bodies.Min(body => Vector3.Dot(body.ClosestPoint(body.bounds.center - 100f * forward), forward));
            ClickInTheDebugger("Services", "Traffic", "Intensity: None", "Emergency");

            // With no other traffic, the ambulance drives up and stops with its front behind the rear; the perception is told how far it is from there.
            var ambulance = Object.FindObjectsOfType<SMKTrafficAI>().Single(car => car.name == "Ambulance");
            Assert.True(Engine.RunUntil(() => ambulance.CarSpeed > 10f, 300) && Engine.RunUntil(() => ambulance.CarSpeed == 0f, 600));
            Engine.Run(70);
            float behind = rear - Vector3.Dot(ambulance.transform.position, forward);
            Assert.True(behind > ambulance.carDepth / 2f);
            var perception = service.MainVehicle.PerceptionController;
            Assert.True(perception.HasEmergencyVehicleBehind);
            Assert.InRange(perception.EmergencyVehicleDistance, behind, behind + 5f);
        }

        [Fact]
        public void TheDebugTrafficWindowsAnimalAndBikeCrossTheRoadAheadOfTheCarAndAreRecorded()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            var vehicle = player.Container.Resolve<IVehicleService>().MainVehicle.Transform;
            var spawned = CoreTests.Logged(() => ClickInTheDebugger("Services", "Traffic", "animal", "bike"));
            Assert.DoesNotContain(spawned, line => line.Contains("inactive"));

            // Each comes from the side of the road ahead of the car and walks or rides across it, on the road's surface.
            var crossing = new[] { "CrossingAnimal(Clone)", "CrossingBike(Clone)" }.Select(name => GameObject.Find(name).transform).ToList();
            var start = crossing.Select(entity => entity.position).ToList();
            Engine.Run(30);
            float ground = GameObject.Find("Road").GetComponent<Collider>().bounds.max.y;
            Assert.All(crossing.Zip(start), pair =>
            {
                Assert.True(pair.First.position.z > vehicle.position.z + 10f);
                Assert.True(Mathf.Abs(pair.First.position.x - vehicle.position.x) < Mathf.Abs(pair.Second.x - vehicle.position.x) - 0.5f);
                Assert.Equal(ground + 0.02f, pair.First.position.y, 3);
            });

            // The exercise's event history has both crossings (021).
            var events = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().eventHistoryLog;
            Assert.Equal(new[] { "animal", "bike" }, events.Where(log => log.Id == "021").Select(log => log.Body.Split(' ').Last()));
        }

        [Fact]
        public void DrivingThroughTheTrafficLightOnRedIsAnInfractionInTheEventHistory()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            var car = player.Container.Resolve<IVehicleService>().MainVehicle;
            var infractions = player.Container.Resolve<TellaDor.Services.Infraction.IInfractionService>();
            // The light at z = 50 is set to red, as the instructor's station sets it.
            Object.FindObjectOfType<LogicTrafficLight>().SetTrafficLightOn(TSTrafficLight.LightType.Red, 0, 0);
            try
            {
                // Driven off in first gear at full throttle: the red light ahead is perceived, not yet gone through.
                DriveOffInFirstGearAtFullThrottle();
                Assert.True(Engine.RunUntil(() => car.Transform.position.z > 45f, 400));
                var perception = car.PerceptionController;
                Assert.True(perception.HasTrafficLight && perception.TrafficLightColor == TSTrafficLight.LightType.Red);
                Assert.Equal(Perception.Stimulus.PrioritySignalStimulus.IntersectionStatus.NotExecuting, perception.CurrentTrafficLightStatus);
                Assert.Equal(0, infractions.Count(TellaDor.Services.Infraction.Category.Infraction));

                // Braked too late, it stops on the junction, through the light on red: the infraction, once.
                StopWithTheClutchDown(car);
                Assert.InRange(car.Transform.position.z, 50f, 55f);
                Assert.Equal(1, infractions.Count(TellaDor.Services.Infraction.Category.Infraction));
                var history = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog;
                Assert.Single(history, entry => entry.InfractionErrorId == "006");

                // The instructor puts it back at spawn point 1, on the light's lane: the light is seen again, not yet gone
                // through, and gone through on red is the infraction again.
                Press(ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("Net"), "SpawnStudentOn1");
                Assert.True(car.Transform.position.z < 45f && Engine.RunUntil(() => car.Transform.position.z > 45f, 400));
                Assert.True(perception.HasTrafficLight && perception.TrafficLightColor == TSTrafficLight.LightType.Red);
                Assert.Equal(Perception.Stimulus.PrioritySignalStimulus.IntersectionStatus.NotExecuting, perception.CurrentTrafficLightStatus);
                Assert.True(Engine.RunUntil(() => car.Transform.position.z > 60f, 100));
                Assert.Equal(2, history.Count(entry => entry.InfractionErrorId == "006"));
            }
            finally
            {
                ReleaseTheDrivingKeys();
            }
        }

        [Fact]
        public void PassingAStopWithoutStoppingIsAnInfractionStoppingAtItIsNot()
        {
            // The trainee chooses spawn point 3: the course road, with a stop at z = 60 and another at z = 150.
            var player = BehindTheChecks.Boot();
            BehindTheChecks.EnterCpf(player, BehindTheChecks.FreeTrainee);
            BehindTheChecks.ChooseExercise(player, "CarPractice");
            var context = player.Container.Resolve<IContextService>();
            context.ValidateParameters(new Dictionary<string, string>(context.OriginalExerciseParameteres) { ["SPAWN_POINT"] = "3" });
            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            Assert.True(Engine.RunUntil(() => player.Ready || player.FailReason != null, 1800) && player.Ready, player.FailReason);
            var car = player.Container.Resolve<IVehicleService>().MainVehicle;
            var infractions = player.Container.Resolve<TellaDor.Services.Infraction.IInfractionService>();
            var history = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog;
            try
            {
                // Braked too late at the first, it stops on its junction: gone through without having stopped, the infraction.
                DriveOffInFirstGearAtFullThrottle();
                Assert.True(Engine.RunUntil(() => car.Transform.position.z > 40f, 400));
                Assert.True(car.PerceptionController.HasStop);
                Assert.True(Engine.RunUntil(() => car.Transform.position.z > 55f, 100));
                StopWithTheClutchDown(car);
                Assert.InRange(car.Transform.position.z, 60f, 65f);
                Assert.Single(history, entry => entry.InfractionErrorId == "007");

                // The instructor puts it back at spawn point 3: through the same stop without stopping, the infraction again.
                Press(ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("Net"), "SpawnStudentOn3");
                Assert.True(car.Transform.position.z < 40f && Engine.RunUntil(() => car.Transform.position.z > 70f, 400));
                Assert.Equal(2, history.Count(entry => entry.InfractionErrorId == "007"));

                // Stopped at the second (clutch down and braking), then off again through it: no infraction.
                Assert.True(Engine.RunUntil(() => car.Transform.position.z > 130f, 400));
                StopWithTheClutchDown(car);
                Assert.True(car.Transform.position.z < 150f);
                Assert.True(Engine.RunUntil(() => car.Transform.position.z > 160f, 300));
                Assert.Equal(2, infractions.Count(TellaDor.Services.Infraction.Category.Infraction));
            }
            finally
            {
                ReleaseTheDrivingKeys();
            }
        }

        /// <summary>Clutch down and braking until the vehicle stands, then off again at full throttle.</summary>
        private static void StopWithTheClutchDown(IUserVehicle car)
        {
            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.LeftShift, true);
            Input.SetKey(KeyCode.S, true);
            Assert.True(Engine.RunUntil(() => car.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() < 0.1f, 300));
            Input.SetKey(KeyCode.S, false);
            Input.SetKey(KeyCode.LeftShift, false);
            Input.SetKey(KeyCode.W, true);
        }

        [Fact]
        public void PassengersWaitAtTheStopBoardAndGetOffTheBusStandingThereWithADoorOpen()
        {
            var player = BehindTheChecks.LoadExercise("BusPractice");
            var passengers = player.Container.Resolve<IPassengersService>();
            var flow = Object.FindObjectsOfType<PlayMakerFSM>().Single(fsm => fsm.FsmName == TrafficScene.PassengersFsm);
            var instructor = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");

            // The instructor asks for passengers to board at the next stop: they wait at the stop where the bus stands.
            Press(instructor, "UploadRequestedByCommon");
            Assert.Equal("Requested", flow.ActiveStateName);
            Assert.True(Engine.RunUntil(() => passengers.GetSelectedBusStop() != null, 10));
            var stop = passengers.GetSelectedBusStop();
            Assert.All(stop.boardPassengers, spot => Assert.NotNull(spot.GetComponentInChildren<Passenger>()));

            // The driver opens the door: they board, each to a seat.
            var bus = player.Container.Resolve<IVehicleService>().MainVehicle;
            bus.Dynamics.GetInteriorComponent<IDoorCollection>().ToogleMainDoor();
            Engine.Run(2);
            Assert.Equal("Boarding", flow.ActiveStateName);
            Assert.True(Engine.RunUntil(() => flow.ActiveStateName == "Idle", 300));
            var seats = bus.GetComponentInVehicle<PlaceManager>().Places;
            Assert.Equal(3, seats.Count(seat => !seat.IsFree && seat.GetComponentInChildren<Passenger>() != null));

            // One asks to stop: at this stop, with the door open, they get off to the stop's pavement.
            Press(instructor, "StopRequestedByCommon");
            Assert.True(Engine.RunUntil(() => flow.ActiveStateName == "Unboarding", 5));
            Assert.True(Engine.RunUntil(() => flow.ActiveStateName == "Idle", 300));
            Assert.All(seats, seat => Assert.True(seat.IsFree));
            Assert.False(passengers.AnyRequest());
        }

        [Fact]
        public void AWheelchairUserAskedForWhileTheOthersFillTheStopBoardsOnceTheyHaveBoarded()
        {
            var player = BehindTheChecks.LoadExercise("BusPractice");
            var passengers = player.Container.Resolve<IPassengersService>();
            var requests = (IBusStopPassengersManager)passengers;
            var instructor = ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI");
            Press(instructor, "UploadRequestedByCommon");
            Assert.True(Engine.RunUntil(() => passengers.GetSelectedBusStop() != null, 10));
            Press(instructor, "UploadRequestedByHandicapped");

            player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<IDoorCollection>().ToogleMainDoor();
            Assert.True(Engine.RunUntil(() => !requests.IsStopRequested(PassengerType.Common), 300));
            Assert.True(Engine.RunUntil(() => !requests.IsStopRequested(PassengerType.Handicapped), 300));
        }

        private static float Property(Renderer renderer, string property)
        {
            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            return block.GetFloat(property);
        }

        /// <summary>Presses the action for a frame, as the instructor station's button does.</summary>
        /// <summary>Key contact, the starter, the clutch down into first gear, then the clutch let out with the throttle floored.</summary>
        private static void DriveOffInFirstGearAtFullThrottle()
        {
            foreach (var key in new[] { KeyCode.K, KeyCode.Return, KeyCode.LeftShift, KeyCode.Alpha1 })
            {
                Input.SetKey(key, true);
                Engine.Run(3);
            }

            Input.SetKey(KeyCode.Return, false);
            Input.SetKey(KeyCode.LeftShift, false);
            Input.SetKey(KeyCode.W, true);
        }

        private static void ReleaseTheDrivingKeys()
        {
            foreach (var key in new[] { KeyCode.K, KeyCode.Return, KeyCode.LeftShift, KeyCode.Alpha1, KeyCode.W, KeyCode.S })
            {
                Input.SetKey(key, false);
            }
        }

        /// <summary>Opens the debugger's windows (its OnGUI action) and clicks its buttons in turn, a frame each.</summary>
        private static void ClickInTheDebugger(params string[] clicks)
        {
            Press(ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI"), "ProfilingWindow");
            foreach (var click in clicks)
            {
                IMGUIPass.Click(click);
                Engine.Run(1);
            }
        }

        private static void Press(CustomController controller, string action)
        {
            controller.SetButtonValue(action, true);
            Engine.Run(1);
            controller.SetButtonValue(action, false);
            Engine.Run(1);
        }
    }
}
