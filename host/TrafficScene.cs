using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Perception;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Passengers;
using TellaDor.Services.Passengers.FSM;
using TellaDor.Services.SceneryService;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using VehicleFactory;
using StandInEngine = UnityEngine.StandIn.Engine;
using static Host.Fields;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// The traffic and the passengers of the exercises, in their plainest working form: the traffic cars' piece collections
    /// (a car and an ambulance: the root with its AI, navigator and simple car with its lights; the physics with its
    /// wheels and collider; the model with its chassis renderer, whose shader properties are the lights and, for the car,
    /// the body's colour picked from its colour mask; and a pedestrian,
    /// whose model's descriptor makes its body) in the prefab of the traffic vehicle factory service; the scenery presets' traffic (which cars and in which proportions); the
    /// passengers' bodies (with their hair and shirt pieces), the wheelchair and the passenger's logic (whose FSM walks it
    /// into and out of the bus) in the prefab of the passenger factory service; the exercise's bus stop FSM (from the
    /// bus-passengers actions); and what Testland holds: its traffic network (one lane each way, a traffic light half way,
    /// turning at both ends, and a pavement), its spawner with the entities it spawns on request, and a bus stop at spawn point 1.
    /// </summary>
    public static class TrafficScene
    {
        /// <summary>The FSM of the exercise's bus stops.</summary>
        public const string PassengersFsm = "Passengers";

        /// <summary>The shader properties of the traffic car's chassis that light its lamps (8 on, 0 off).</summary>
        public const string DipLightsProperty = "_DipLights";
        public const string BrakeLightsProperty = "_BrakeLights";

        /// <summary>The entities that the traffic service spawns on the network at the instructor's request.</summary>
        private static GameObject crash, brokenCar;

        /// <summary>The entities that cross the road ahead of the trainee's vehicle, one of each kind: a pedestrian, an animal, a bike.</summary>
        private static List<GameObject> crossingEntities;

        public static void Build(ScenesData scenesData)
        {
            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                // The accident's vehicles are its children (what ReplayTrafficCrashRecorder records); its name is the one that recorder takes
                crash = NetEntity("TrafficCrash");
                Body(Part(crash, "Vehicle"), new Vector3(3.6f, 1.5f, 4.5f));
                brokenCar = NetEntity("BrokenCar");
                Body(brokenCar, new Vector3(1.8f, 1.5f, 4.5f));
                crossingEntities = new List<GameObject>
                {
                    CrossingEntity("CrossingPedestrian", TCrossingEntityType.pedestrian, 5f),
                    CrossingEntity("CrossingAnimal", TCrossingEntityType.animal, 8f),
                    CrossingEntity("CrossingBike", TCrossingEntityType.bike, 15f),
                };
                var factory = Resources.CreatePrefab("Traffic/TrafficVehicleFactoryService").AddComponent<TrafficVehicleFactoryService>();
                Set(factory, "_trafficvehicles", new List<TrafficVehiclePieceCollection>
                {
                    TrafficVehicle(TrafficVehicleInfo.Id.Car, "TrafficCar", 50f, false),
                    TrafficVehicle(TrafficVehicleInfo.Id.Ambulance, "TrafficAmbulance", 70f, true),
                    Dumper(),
                    TrafficPedestrian(),
                });
                BuildPassengerFactory();
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }

            var traffic = scenesData.GetSetting<TrafficSetting>("DEFAULT", "DEFAULT");
            if (traffic == null)
            {
                traffic = ScriptableObject.CreateInstance<TrafficSetting>();
                Set(scenesData.Data[0], "_trafficSetting", traffic);
            }

            traffic.VehiclesIds.Add(new TrafficSetting.AIVehicleProportion { Id = TrafficVehicleInfo.Id.Car, Proportion = 75 });
            traffic.VehiclesIds.Add(new TrafficSetting.AIVehicleProportion { Id = TrafficVehicleInfo.Id.Pedestrian, Proportion = 25 });

            // The project's physics layer of the obstacles the vehicles perceive (the bus stops' areas).
            LayerMask.SetLayerName(9, "P_Obstacle");
            SceneManager.sceneLoaded -= AddTraffic;
            SceneManager.sceneLoaded += AddTraffic;
        }

        #region Traffic vehicles

        /// <summary>A traffic vehicle: its root (AI, navigator, simple car with its lights), physics and 3D model.</summary>
        private static TrafficVehiclePieceCollection TrafficVehicle(TrafficVehicleInfo.Id id, string name, float maxSpeed, bool emergency)
        {
            var root = new GameObject(name);
            var ai = root.AddComponent<SMKTrafficAI>();
            ai.MaxCarSpeed = maxSpeed;
            ai.frontWheels = new Transform[2];
            root.AddComponent<SMKTrafficNavigator>();
            var car = root.AddComponent<JALTALORTrafficSimpleCar>();
            car.FrontWheels = new WheelCollider[2];
            car.BackWheels = new WheelCollider[2];
            car.DipLights.ShaderPropertyName = DipLightsProperty;
            car.BeamLights.ShaderPropertyName = "_BeamLights";
            car.BrakeLights.ShaderPropertyName = BrakeLightsProperty;
            car.AntifogLights.ShaderPropertyName = "_AntifogLights";
            car.LeftBlinkerLights.ShaderPropertyName = "_LeftBlinker";
            car.RightBlinkerLights.ShaderPropertyName = "_RightBlinker";
            root.AddComponent<TrafficParticleEmmiter>();

            var physics = new GameObject(name + "Physics");
            var body = physics.AddComponent<BoxCollider>();
            body.size = new Vector3(1.8f, 1.5f, 4.5f);
            body.center = new Vector3(0f, 0.75f, 0f);
            var descriptor = physics.AddComponent<SMKTrafficVehiclePhysicsDescriptor>();
            Set(descriptor, "_collider", body);
            Set(descriptor, "_frontWheels", new List<WheelCollider> { Wheel(physics, "FrontLeft", -0.8f, 1.4f), Wheel(physics, "FrontRight", 0.8f, 1.4f) });
            Set(descriptor, "_backWheels", new List<WheelCollider> { Wheel(physics, "BackLeft", -0.8f, -1.4f), Wheel(physics, "BackRight", 0.8f, -1.4f) });

            var model = new GameObject(name + "Model");
            var graphics = model.AddComponent<SMKTrafficVehicleGraphicsDescriptor>();
            graphics.ChasisRenderer = Part(model, "Chassis").AddComponent<MeshRenderer>();
            graphics.VehicleAnimator = model.AddComponent<Animator>();
            graphics.MinimapIconPivot = Part(model, "MinimapIconPivot").transform;
            graphics.MinimapIcon = new GameObject(name + "MinimapIcon");
            graphics.DustParticleSystemPivot = Part(model, "DustPivot").transform;
            graphics.DustParticleSystem = new GameObject(name + "Dust").AddComponent<ParticleSystem>();
            graphics.DipLightPivot = Part(model, "DipLightPivot").transform;
            graphics.DipLight = new GameObject(name + "DipLight").AddComponent<Light>();
            var wheels = model.AddComponent<WheelsPivotDescriptor>();
            Set(wheels, "_frontWheels", new List<Transform> { Part(model, "FrontLeftWheel").transform, Part(model, "FrontRightWheel").transform });
            Set(wheels, "_backWheels", new List<Transform> { Part(model, "BackLeftWheel").transform, Part(model, "BackRightWheel").transform });
            // Each visible wheel is a pivot of the wheel model, whose look (the atlas row) its creator picks at random.
            var wheel = new GameObject(name + "Wheel");
            wheel.AddComponent<MeshRenderer>();
            wheels.GosToInstiantate.Add(wheel);
            foreach (var pivot in wheels.FrontWheels.Concat(wheels.BackWheels))
            {
                wheels.TransformPivots.Add(new WheelsPivotDescriptor.TransformPivotItem { TransformPivot = pivot, RandomPositionEnable = true });
            }
            if (!emergency)
            {
                var paint = graphics.ChasisRenderer.gameObject.AddComponent<TellaDor.Graphics.MaterialDescriptor>();
                paint.Renderer = graphics.ChasisRenderer;
                paint.RandomColor = true;
                paint.RChannel.ChannelEnabled = true;
                paint.RChannel.ColorMask = BodyColours.ToList();
            }
            else
            {
                model.AddComponent<EmergencyCarLightsController>();
                root.AddComponent<MultiTag>().AddTag(Tags.Emergency);
            }

            // Each car's model is spawned on the network, where the instructor's station sees it drive and builds its
            // graphics with the dust that the simulator's car raises.
            Networked(model);
            model.AddComponent<NetworkTransform>();
            VehiclePrefabs.NetSyncs(model, typeof(TellaDor.Services.Replay.JALTALORTrafficVehicleGraphicsSync));

            var collection = new TrafficVehiclePieceCollection();
            Set(collection, "_id", id);
            Set(collection, "_rootPrefab", Piece(root));
            Set(collection, "_physicsPrefab", Piece(physics));
            Set(collection, "_model3DPrefab", Piece(model));
            return collection;
        }

        /// <summary>The AI dumper that a mine's loading zone calls (DeformableMeshesOperationsService pools three): a
        /// traffic vehicle whose root has the body that waits kinematic while it is loaded, and no dust emitter (the
        /// pool waits switched off).</summary>
        private static TrafficVehiclePieceCollection Dumper()
        {
            var dumper = TrafficVehicle(TrafficVehicleInfo.Id.Dumper, "TrafficDumper", 30f, false);
            var root = dumper.RootPrefab.prefab;
            Object.DestroyImmediate(root.GetComponent<TrafficParticleEmmiter>());
            root.AddComponent<Rigidbody>();
            return dumper;
        }

        /// <summary>A pedestrian of the pavements: its root walks the pedestrians' lanes; its model's descriptor makes its
        /// body, one of its meshes taken at random.</summary>
        private static TrafficVehiclePieceCollection TrafficPedestrian()
        {
            var root = new GameObject("TrafficPedestrian");
            var ai = root.AddComponent<SMKTrafficAI>();
            ai.myVehicleType = TSLaneInfo.VehicleType.Pedestrians;
            ai.MaxCarSpeed = 5f;
            ai.acceleration = 5f;
            root.AddComponent<SMKTrafficNavigator>();
            var physics = new GameObject("TrafficPedestrianPhysics");
            physics.AddComponent<CapsuleCollider>();
            var model = new GameObject("TrafficPedestrianModel");
            var mesh = new GameObject("PedestrianMesh");
            Networked(mesh);
            mesh.AddComponent<Animator>();
            Set(model.AddComponent<SMKTrafficPedestrianGraphicsDescriptor>(), "_pedestrianMeshes", new List<GameObject> { mesh });

            var collection = new TrafficVehiclePieceCollection();
            Set(collection, "_id", TrafficVehicleInfo.Id.Pedestrian);
            Set(collection, "_rootPrefab", Piece(root));
            Set(collection, "_physicsPrefab", Piece(physics));
            Set(collection, "_model3DPrefab", Piece(model));
            return collection;
        }

        private static WheelCollider Wheel(GameObject physics, string name, float x, float z)
        {
            var wheel = Part(physics, name);
            wheel.transform.localPosition = new Vector3(x, 0.35f, z);
            var collider = wheel.AddComponent<WheelCollider>();
            wheel.AddComponent<SMKTrafficSimpleCar_Wheel>();
            return collider;
        }

        private static VehiclePiece Piece(GameObject prefab)
        {
            return new VehiclePiece { prefab = prefab, instantiateFrom = VehiclePiece.InstantiateFrom.Prefab };
        }

        #endregion

        #region Passengers

        /// <summary>
        /// The pool's originals: a man and a woman, each with a hair and a shirt of their gender, the wheelchair, and the
        /// passengers' logic (common and handicapped).
        /// </summary>
        private static void BuildPassengerFactory()
        {
            var factory = Resources.CreatePrefab("Passengers/PassengerFactoryService").AddComponent<PassengerFactoryService>();
            factory._passengers = new List<PassengerDescriptor> { Body("PassengerMan", GenderType.Male), Body("PassengerWoman", GenderType.Female) };
            factory._wheelChair = new GameObject("Wheelchair");
            Networked(factory._wheelChair);
            Set(factory, "commonLogic", PassengerLogic("CommonPassenger"));
            Set(factory, "handicappedLogic", PassengerLogic("HandicappedPassenger"));
        }

        private static PassengerDescriptor Body(string name, GenderType gender)
        {
            var body = new GameObject(name);
            Networked(body);
            Part(body, "Skeleton").AddComponent<Animator>();
            var descriptor = body.AddComponent<PassengerDescriptor>();
            descriptor._genderType = gender;
            descriptor._walkTypes = 2;
            descriptor._hairs = new[] { PassengerPiece(name + "Hair", PieceType.Hair, gender) };
            descriptor._shirts = new[] { PassengerPiece(name + "Shirt", PieceType.Shirt, gender) };
            body.AddComponent<PassengerAnimationController>();
            return descriptor;
        }

        private static PieceDescriptor PassengerPiece(string name, PieceType type, GenderType gender)
        {
            var piece = new GameObject(name);
            Networked(piece);
            piece.AddComponent<MeshRenderer>();
            var descriptor = piece.AddComponent<PieceDescriptor>();
            descriptor._pieceType = type;
            descriptor._genderType = gender;
            return descriptor;
        }

        /// <summary>
        /// A passenger's logic, whose FSM walks it: on "BOARD" it takes the best free place of the bus, holds it, walks to
        /// it and sits down; on "ALIGHT" it stands up, gives the place up and walks to the spot where it gets off.
        /// </summary>
        private static Passenger PassengerLogic(string name)
        {
            var logic = new GameObject(name);
            var passenger = logic.AddComponent<Passenger>();
            var fsm = logic.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "Passenger";
            var self = new FsmObject(PassengersService.PassengerVariable);
            var animator = new FsmObject(PassengersService.AnimatorVariable);
            var place = new FsmObject("place");
            var target = new FsmVector3(PassengersService.TargetVariable);
            fsm.AddState("Waiting");
            fsm.AddState("Boarding",
                new GetPlace { origin = self, placeManager = new FsmObject(PassengersService.PlaceManagerVariable), place = place, pose = new FsmEnum("pose"), targetPosition = target, targetRotation = new FsmQuaternion("targetRotation") },
                new ReservePlace { passenger = self, place = place, reserve = true },
                Animate(animator, PassengerAnimationController.PassengerParameter.Speed, 1f),
                Walk(target));
            fsm.AddState(PassengersService.OnBoardState, Animate(animator, PassengerAnimationController.PassengerParameter.Speed, 0f), Animate(animator, PassengerAnimationController.PassengerParameter.Sitting, true));
            fsm.AddState("Alighting",
                Animate(animator, PassengerAnimationController.PassengerParameter.Sitting, false),
                new ReservePlace { passenger = self, place = place, reserve = false },
                Animate(animator, PassengerAnimationController.PassengerParameter.Speed, 1f),
                Walk(target));
            fsm.AddState(PassengersService.AlightedState, Animate(animator, PassengerAnimationController.PassengerParameter.Speed, 0f));
            fsm.AddTransition("Waiting", PassengersService.BoardEvent, "Boarding");
            fsm.AddTransition("Boarding", "ARRIVED", PassengersService.OnBoardState);
            fsm.AddTransition(PassengersService.OnBoardState, PassengersService.AlightEvent, "Alighting");
            fsm.AddTransition("Alighting", "ARRIVED", PassengersService.AlightedState);
            logic.AddComponent<FsmInjector>();
            return passenger;
        }

        private static SetPassengerAnimatorFloat Animate(FsmObject animator, PassengerAnimationController.PassengerParameter parameter, float value)
        {
            return new SetPassengerAnimatorFloat { animatorController = animator, parameter = parameter, value = value };
        }

        private static SetPassengerAnimatorBool Animate(FsmObject animator, PassengerAnimationController.PassengerParameter parameter, bool value)
        {
            return new SetPassengerAnimatorBool { animatorController = animator, parameter = parameter, value = value };
        }

        /// <summary>Walks the passenger to the target at a walking pace.</summary>
        private static MoveTowards Walk(FsmVector3 target)
        {
            return new MoveTowards { gameObject = new FsmOwnerDefault(), targetPosition = target, maxSpeed = 1.4f, finishDistance = 0.05f, finishEvent = FsmEvent.GetFsmEvent("ARRIVED") };
        }

        /// <summary>
        /// The exercise's bus stop FSM (a child of the exercise FSM's prefab), from the bus-passengers actions: a passenger
        /// request leads from Idle to Requested; entering the chosen stop leads to AtStop (leaving it, back); the boarding
        /// or unboarding flow's start leads to Boarding or Unboarding, which end back in Idle (or in Moving when the bus
        /// moves during the flow); withdrawn requests lead back to Idle.
        /// </summary>
        public static void AddPassengersFsm(GameObject exercisePrefab)
        {
            var child = new GameObject(PassengersFsm);
            child.transform.SetParent(exercisePrefab.transform);
            var fsm = child.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = PassengersFsm;
            var busStop = new FsmObject("busStop");
            fsm.AddState("Idle", new AnyPassengerRequest { TransitionEvent = Event("REQUEST") });
            fsm.AddState("Requested",
                new BusStopSelected { isBusStopSelected = new FsmBool("busStopSelected"), everyFrame = true },
                new EnterBusStop { EnterBusStopEvent = Event("ENTER_STOP"), BusStopSelected = busStop },
                new ClearPassengerRequests { ClearRequestsEvent = Event("CLEARED") },
                FlowStart(PassengerEvent.BoardingRequest, "BOARDING"),
                FlowStart(PassengerEvent.StopRequest, "UNBOARDING"));
            fsm.AddState("AtStop",
                new BusStopRequieresRamp { requieresRamp = new FsmBool("rampRequired"), everyFrame = true },
                new ExitBusStop { ExitBusStopEvent = Event("EXIT_STOP"), BusStopSelected = busStop },
                FlowStart(PassengerEvent.BoardingRequest, "BOARDING"),
                FlowStart(PassengerEvent.StopRequest, "UNBOARDING"));
            fsm.AddState("Boarding", new CheckStopPosition { IncorrectEvent = Event("WRONG_POSITION") }, FlowEnd(PassengerEvent.BoardingRequest));
            fsm.AddState("Unboarding", new CheckStopPosition { IncorrectEvent = Event("WRONG_POSITION") }, FlowEnd(PassengerEvent.StopRequest));
            fsm.AddState("WrongPosition", new PassengerRequests { passengerEvent = PassengerEvent.StopRequest, TransitionEvent = Event("REQUEST") });
            fsm.AddState("Moving", new AnyPassengerRequest { TransitionEvent = Event("REQUEST") });
            fsm.AddTransition("Idle", "REQUEST", "Requested");
            fsm.AddTransition("Requested", "ENTER_STOP", "AtStop");
            fsm.AddTransition("Requested", "CLEARED", "Idle");
            fsm.AddTransition("AtStop", "EXIT_STOP", "Requested");
            foreach (var state in new[] { "Requested", "AtStop" })
            {
                fsm.AddTransition(state, "BOARDING", "Boarding");
                fsm.AddTransition(state, "UNBOARDING", "Unboarding");
            }

            foreach (var state in new[] { "Boarding", "Unboarding" })
            {
                fsm.AddTransition(state, "DONE", "Idle");
                fsm.AddTransition(state, "MOVING", "Moving");
                fsm.AddTransition(state, "WRONG_POSITION", "WrongPosition");
            }

            fsm.AddTransition("WrongPosition", "REQUEST", "Requested");
            fsm.AddTransition("Moving", "REQUEST", "Requested");
            child.AddComponent<FsmInjector>();
        }

        /// <summary>
        /// The traffic infractions of the "infractions" prefab, from the traffic-infraction actions: a red or yellow light
        /// ahead that the driver has not yet gone through leads to AtRedLight; going through it while still red or yellow
        /// is the infraction, declared once; waiting for the green, or no light ahead any more, leads back to Watch.
        /// A stop ahead leads to AtStop; going through it without having stopped is the infraction. The vehicle's speed
        /// (m/s) is read from its body (tagged "Player") with PlayMaker's GetSpeed.
        /// </summary>
        public static void AddTrafficInfractions(GameObject infractionsPrefab)
        {
            var redLight = new GameObject("RedTrafficLight");
            redLight.transform.SetParent(infractionsPrefab.transform);
            var detector = redLight.AddComponent<DiscreteInfraction>();
            Set(detector, "id", InfractionId.RedTrafficLight);
            Set(detector, "category", Category.Infraction);
            var fsm = redLight.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "RedTrafficLight";
            fsm.AddState("Watch", new HasRedTrafficLight { sendEvent = Event("RED"), everyFrame = true });
            fsm.AddState("AtRedLight", new FindGameObject { withTag = "Player", store = new FsmGameObject("Vehicle") }, Speed(),
                new DoStopAtTrafficLight { sendInfractionEvent = Event("PASSED"), sendContinueEvent = Event("CONTINUE"), speed = new FsmFloat("Speed"), everyFrame = true });
            fsm.AddState("Passed", new TellaDor.PlayMaker.Actions.Infraction { isInfraction = new FsmBool("Passed") { Value = true } });
            fsm.AddTransition("Watch", "RED", "AtRedLight");
            fsm.AddTransition("AtRedLight", "CONTINUE", "Watch");
            fsm.AddTransition("AtRedLight", "PASSED", "Passed");
            fsm.AddTransition("Passed", FsmEvent.Finished.Name, "Watch");
            redLight.AddComponent<FsmInjector>();

            var stop = new GameObject("StopSign");
            stop.transform.SetParent(infractionsPrefab.transform);
            detector = stop.AddComponent<DiscreteInfraction>();
            Set(detector, "id", InfractionId.StopSign);
            Set(detector, "category", Category.Infraction);
            fsm = stop.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "StopSign";
            fsm.AddState("Watch", new HasStop { sendEvent = Event("STOP"), everyFrame = true });
            fsm.AddState("AtStop", new FindGameObject { withTag = "Player", store = new FsmGameObject("Vehicle") }, Speed(),
                new DoStop { sendInfractionEvent = Event("PASSED"), sendContinueEvent = Event("CONTINUE"), speed = new FsmFloat("Speed"), everyFrame = true });
            fsm.AddState("Passed", new TellaDor.PlayMaker.Actions.Infraction { isInfraction = new FsmBool("Passed") { Value = true } });
            fsm.AddTransition("Watch", "STOP", "AtStop");
            fsm.AddTransition("AtStop", "CONTINUE", "Watch");
            fsm.AddTransition("AtStop", "PASSED", "Passed");
            fsm.AddTransition("Passed", FsmEvent.Finished.Name, "Watch");
            stop.AddComponent<FsmInjector>();
        }

        private static GetSpeed Speed()
        {
            var vehicle = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject("Vehicle") };
            return new GetSpeed { gameObject = vehicle, storeResult = new FsmFloat("Speed"), everyFrame = true };
        }

        private static PassengersFlowStart FlowStart(PassengerEvent passengerEvent, string flowEvent)
        {
            return new PassengersFlowStart { passengerEvent = passengerEvent, passengerType = PassengerType.Common, FlowStartedEvent = Event(flowEvent), ResetRequestEvent = Event("CLEARED") };
        }

        private static PassengersFlowEnd FlowEnd(PassengerEvent passengerEvent)
        {
            return new PassengersFlowEnd { passengerEvent = passengerEvent, passengerType = PassengerType.Common, FlowFinishedEvent = Event("DONE"), InfractionEvent = Event("MOVING") };
        }

        private static FsmEvent Event(string name)
        {
            return FsmEvent.GetFsmEvent(name);
        }

        #endregion

        #region Testland

        /// <summary>
        /// What a scenery holds for the traffic on its SceneryData: Testland its traffic network and spawner, the traffic
        /// light of the network's junction and the bus stop around spawn point 1; a scenery without traffic a spawner of
        /// no lanes and no cars.
        /// </summary>
        private static void AddTraffic(Scene scene, LoadSceneMode mode)
        {
            var data = Object.FindObjectOfType<SceneryData>();
            if (scene.name == "Testland")
            {
                if (data == null)
                {
                    data = new GameObject("SceneryData").AddComponent<SceneryData>();
                    data.allowedGrounds = new[] { new PhysicMaterial("Asphalt") };
                }

                var manager = TrafficNetwork();
                data.trafficSpawner = Spawner(manager, 4);
                TrafficLight(manager, 0, new Vector3(2f, 0f, 50f));
                BusStop(new Vector3(2f, -1f, 3f));
            }
            else if (data != null && data.trafficSpawner == null)
            {
                data.trafficSpawner = Spawner(new GameObject("TrafficNetwork").AddComponent<TSMainManager>(), 0);
            }
        }

        /// <summary>The spawner of the network's cars (amount of them), with the entities it spawns on request.</summary>
        private static SMKTrafficSpawner Spawner(TSMainManager manager, int amount)
        {
            var spawner = new GameObject("TrafficSpawner").AddComponent<SMKTrafficSpawner>();
            spawner.manager = manager;
            spawner.amount = amount;
            spawner.totalAmountOfCars = amount;
            spawner.CrashPrefab = crash;
            spawner.BrokenCarPrefab = brokenCar;
            spawner.CrossingEntities = crossingEntities;
            return spawner;
        }

        /// <summary>
        /// The main road: lane 0 north (x = 0, the lane of spawn point 1) to the junction at z = 50, lane 1 north on from
        /// it, lane 2 south (x = -4); each end of the road turns into the other way. Lane 3 is the east pavement, for
        /// pedestrians. Lanes 4 to 6: the course road of spawn point 3 (x = -200, north, no traffic on it), with a stop
        /// at z = 60 and another at z = 150. Points every 5 m; those between the ends of a lane (or connector) are the
        /// middle points it is drawn with (the Training Manager editor's overlay).
        /// </summary>
        private static TSMainManager TrafficNetwork()
        {
            var manager = new GameObject("TrafficNetwork").AddComponent<TSMainManager>();
            manager.lanes = new[]
            {
                Lane(new Vector3(0f, 0f, -200f), new Vector3(0f, 0f, 50f), Connector(1, TSLaneConnector.Direction.Straight, new Vector3(0f, 0f, 50f), new Vector3(0f, 0f, 52.5f), new Vector3(0f, 0f, 55f))),
                Lane(new Vector3(0f, 0f, 55f), new Vector3(0f, 0f, 200f), Connector(2, TSLaneConnector.Direction.Left, new Vector3(0f, 0f, 200f), new Vector3(-2f, 0f, 202f), new Vector3(-4f, 0f, 200f))),
                Lane(new Vector3(-4f, 0f, 200f), new Vector3(-4f, 0f, -200f), Connector(0, TSLaneConnector.Direction.Left, new Vector3(-4f, 0f, -200f), new Vector3(-2f, 0f, -202f), new Vector3(0f, 0f, -200f))),
                Lane(new Vector3(6f, 0f, -200f), new Vector3(6f, 0f, 200f)),
                Lane(new Vector3(-200f, 0f, -20f), new Vector3(-200f, 0f, 60f), Stop(5, new Vector3(-200f, 0f, 60f))),
                Lane(new Vector3(-200f, 0f, 65f), new Vector3(-200f, 0f, 150f), Stop(6, new Vector3(-200f, 0f, 150f))),
                Lane(new Vector3(-200f, 0f, 155f), new Vector3(-200f, 0f, 200f)),
            };
            manager.lanes[3].vehicleType = (TSLaneInfo.VehicleType)(1 << (int)TSLaneInfo.VehicleType.Pedestrians);
            manager.lanes[3].maxSpeed = 5f;
            for (int lane = 4; lane < manager.lanes.Length; lane++)
            {
                manager.lanes[lane].vehicleType = 0;
            }
            return manager;
        }

        /// <summary>The colours a traffic car's body may have (the red channel of its colour mask).</summary>
        public static readonly Color[] BodyColours = { Color.white, Color.red, Color.blue, Color.black };

        private static TSLaneInfo Lane(Vector3 from, Vector3 to, params TSLaneConnector[] connectors)
        {
            int count = Mathf.RoundToInt(Vector3.Distance(from, to) / 5f);
            var lane = new TSLaneInfo { conectorA = from, conectorB = to, laneWidth = 3.5f, maxSpeed = 50f, connectors = connectors };
            lane.points = Enumerable.Range(0, count + 1).Select(i => new TSPoints(Vector3.Lerp(from, to, (float)i / count))).ToArray();
            lane.middlePoints = lane.points.Skip(1).Take(count - 1).Select(point => point.point).ToList();
            lane.UpdateDistances();
            return lane;
        }

        /// <summary>A stop at the given end of a lane: its straight connector to the next lane, 5 m on.</summary>
        private static TSLaneConnector Stop(int nextLane, Vector3 at)
        {
            var connector = Connector(nextLane, TSLaneConnector.Direction.Straight, at, at + new Vector3(0f, 0f, 2.5f), at + new Vector3(0f, 0f, 5f));
            connector.userForcedStop = true;
            return connector;
        }

        private static TSLaneConnector Connector(int nextLane, TSLaneConnector.Direction direction, params Vector3[] points)
        {
            var connector = new TSLaneConnector { nextLane = nextLane, direction = direction, conectorA = points[0], conectorB = points[points.Length - 1] };
            connector.points = points.Select(point => new TSPoints(point)).ToArray();
            connector.middlePoints = points.Skip(1).Take(points.Length - 2).ToList();
            for (int i = 0; i < connector.points.Length - 1; i++)
            {
                connector.points[i].distanceToNextPoint = Vector3.Distance(points[i], points[i + 1]);
            }

            return connector;
        }

        /// <summary>
        /// A traffic light at the end of the lane, ruling its connector: the network's light, its model (the halo with its
        /// red, yellow and green lamps) and the logic that ties them, with its barrier.
        /// </summary>
        private static void TrafficLight(TSMainManager manager, int lane, Vector3 position)
        {
            var light = new GameObject("TrafficLight");
            light.transform.position = position;
            var network = light.AddComponent<TSTrafficLight>();
            network.manager = manager;
            network.lanesConnectors.Add(new TSTrafficLight.TSLaneConnectorRef { lane = lane, connector = 0 });
            manager.lanes[lane].trafficLight = network;
            var graphic = light.AddComponent<GraphicTrafficLight>();
            graphic._id = 1;
            graphic._Halo = Part(light, "Halo");
            foreach (var lamp in new[] { "Red", "Yellow", "Green" })
            {
                Part(graphic._Halo, lamp).AddComponent<Light>();
            }

            var logic = light.AddComponent<LogicTrafficLight>();
            logic._id = 1;
            logic.tsTrafficLight = network;
            logic.barrier = Part(light, "Barrier");
        }

        /// <summary>
        /// A bus stop whose area (sized by the bus stop manager to the bus) holds a bus standing at spawn point 1: the
        /// passengers who board wait on the pavement beside its front half, those who get off go beside its back half.
        /// </summary>
        private static void BusStop(Vector3 areaCorner)
        {
            var stop = new GameObject("BusStop").AddComponent<BusStopPassengersDescriptor>();
            stop.marginBusStopArea = new Vector3(1.5f, 2f, 6f);
            stop.busStopCollider = Part(Part(stop.gameObject, "Area"), "Collider").transform;
            stop.busStopCollider.position = areaCorner;
            for (int i = 0; i < 3; i++)
            {
                Spot(stop.boardPassengers, stop, "Board" + i, new Vector3(3f, 0f, -1f - 2f * i));
                Spot(stop.unboardPassengers, stop, "Unboard" + i, new Vector3(3f, 0f, -7f - 2f * i));
            }
        }

        private static void Spot(List<Transform> spots, BusStopPassengersDescriptor stop, string name, Vector3 position)
        {
            var spot = Part(stop.gameObject, name).transform;
            spot.position = position;
            spots.Add(spot);
        }

        /// <summary>The body of an entity that stands on the road (the cars of an accident, a broken car): a vehicle
        /// that drives into it collides with it.</summary>
        private static void Body(GameObject entity, Vector3 size)
        {
            var body = entity.AddComponent<BoxCollider>();
            body.size = size;
            body.center = new Vector3(0f, size.y * 0.5f, 0f);
        }

        /// <summary>An entity that crosses the road at its speed (km/h), its body animated.</summary>
        private static GameObject CrossingEntity(string name, TCrossingEntityType type, float kmhSpeed)
        {
            var entity = NetEntity(name);
            Part(entity, "Body").AddComponent<Animator>();
            var crossing = entity.AddComponent<CrossingEntityMovement>();
            crossing.Type = type;
            crossing.kmhSpeed = kmhSpeed;
            return entity;
        }

        private static GameObject NetEntity(string name)
        {
            var entity = new GameObject(name);
            Networked(entity);
            return entity;
        }

        /// <summary>An object that the simulator spawns on the network: registered, as the traffic cars' models are, so
        /// that the instructor's station builds it too.</summary>
        private static void Networked(GameObject prefab)
        {
            prefab.AddComponent<NetworkIdentity>();
            Resources.Load<GameObject>("NetworkManager").GetComponent<NetworkManager>().spawnPrefabs.Add(prefab);
        }

        #endregion

    }
}
