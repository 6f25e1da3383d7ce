using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Core.Util;
using Perception;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.SceneManagement;
using StandInEngine = UnityEngine.StandIn.Engine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Sensor;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using static Host.Fields;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// The vehicle prefabs of the vehicle database, in their plainest working form, and the spawn points of the
    /// sceneries. Each vehicle kind has its piece collections (ids as in configuration/data/VehicleDatabase.json): a
    /// root with the user vehicle and its dynamics, the physics (Vehicle Physics Pro vehicle on a rigidbody with its
    /// wheels), the 3D model (blank meshes with the descriptors the code reads) and the pieces its kind adds (fuel
    /// tank, perception, windshield, camera pivot, joints, cargo, tools).
    /// </summary>
    public static class VehiclePrefabs
    {
        /// <summary>Fills the vehicle database's piece collections and gives the sceneries their spawn points.</summary>
        public static void Build(VehiclePiecesCollection collection)
        {
            collection.UserVehicles = new List<UserVehiclePieceCollection>();
            collection.MotorVehicles = new List<MotorVehiclePieceCollection>();
            collection.Trailers = new List<TrailerPieceCollection>();

            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                TruckWithSemiTrailer(collection, 0);
                Car(collection, 1);
                Bus(collection, 2);
                Pickup(collection, 3);
                Forklift(collection, 4);
                WheelLoader(collection, 5);
                BackhoeLoader(collection, 6);
                Excavator(collection, 7);
                Dozer(collection, 8);
                Hauler(collection, 9);
                SnowPlough(collection, 10);
                Steamroller(collection, 11);
                Motorcycle(collection, 12);
                ReachStacker(collection, 13);
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }

            // The project's physics layer of the user vehicle's colliders (VPPIntegration puts them on it).
            LayerMask.SetLayerName(8, "P_UserVehicle");
            SceneManager.sceneLoaded -= AddSpawnPoints;
            SceneManager.sceneLoaded += AddSpawnPoints;
        }

        #region Vehicle kinds

        /// <summary>MERCEDES_ACTROS_TRAILER: a two-axle tractor unit (manual 12-speed gearbox) towing a three-axle
        /// semi-trailer that carries the exercise's load.</summary>
        private static void TruckWithSemiTrailer(VehiclePiecesCollection collection, int id)
        {
            var truck = Motor<UserVehicleMotor>(collection, id, "Actros", 8000f, new Vector3(2.5f, 3.8f, 6.0f), 0.52f, 400f, 1.8f, -1.8f);
            EngineSettings(truck.Vpp, idleRpm: 600f, maxRpm: 2100f, torque: 2000f, inertia: 2.5f, idleFuelRate: 0.6f);
            Gears(truck.Vpp, 2.53f, new[] { 14.0f }, 14.9f, 11.6f, 9.0f, 7.0f, 5.4f, 4.2f, 3.3f, 2.6f, 2.0f, 1.6f, 1.27f, 1.0f);
            Brakes(truck.Vpp, 12000f, 15000f, 0.007f);
            truck.Vpp.maxSteerAngle = 40f;
            Set(truck.Root.GetComponent<MotorVehicle>(), "fifthWheel", truck.Root.AddComponent<FifthWheel>());
            truck.Pieces.behindJointPrefab = Piece(Joint("ActrosFifthWheel", JointDescriptor.Position.Behind, new Vector3(0f, 1.2f, -1.0f)));
            truck.Pieces.lightsPrefab = Piece(MotorLights("ActrosLights"));
            RoadPerception(truck.Pieces);

            var trailerPhysics = Physics("SemiTrailerPhysics", 7000f, new Vector3(2.5f, 4.0f, 13.6f), 0.5f, -3.5f, -4.8f, -6.1f);
            trailerPhysics.GetComponent<VPVehicleController>().brakes.rollingResistance = 0.007f;
            var trailer = new TrailerPieceCollection { id = id, name = "SemiTrailer" };
            trailer.rootPrefab = Piece(TrailerRoot("SemiTrailer"));
            trailer.physicsPrefab = Piece(trailerPhysics);
            trailer.model3DPrefab = Piece(Model("SemiTrailerModel", trailerPhysics, false));
            trailer.cargoPrefab = Piece(Cargo("SemiTrailerCargo", 24000f, new Vector3(0f, 2.0f, 0f), new Vector3(1.2f, 1.2f, 6.5f)));
            trailer.frontJointPrefab = Piece(Joint("SemiTrailerKingpin", JointDescriptor.Position.Front, new Vector3(0f, 1.2f, 5.5f)));
            trailer.behindJointPrefab = None();
            trailer.lightsPrefab = Piece(Lights("SemiTrailerLights"));
            trailer.serializedSettings = new SerializedSettings { CargoSettings = new CargoSettings { hasCargo = true }, hasGearbox = false };
            collection.Trailers.Add(trailer);
        }

        /// <summary>SEAT_LEON: a front-wheel-drive family car with a manual 6-speed gearbox.</summary>
        private static void Car(VehiclePiecesCollection collection, int id)
        {
            var car = Motor<UserVehicleSimpleCar>(collection, id, "Leon", 1300f, new Vector3(1.8f, 1.45f, 4.3f), 0.31f, 50f, 1.35f, -1.3f);
            EngineSettings(car.Vpp, idleRpm: 800f, maxRpm: 6200f, torque: 250f, inertia: 0.2f, idleFuelRate: 0.15f);
            Gears(car.Vpp, 3.9f, new[] { 3.4f }, 3.6f, 2.1f, 1.4f, 1.05f, 0.85f, 0.7f);
            Brakes(car.Vpp, 1500f, 1500f, 0.012f);
            car.Pieces.lightsPrefab = Piece(MotorLights("LeonLights"));
            RoadPerception(car.Pieces);
        }

        /// <summary>MERCEDES_CITARO: a city bus with an automatic gearbox, passenger doors and a wheelchair ramp.</summary>
        private static void Bus(VehiclePiecesCollection collection, int id)
        {
            var bus = Motor<UserVehicleMotor>(collection, id, "Citaro", 11000f, new Vector3(2.55f, 3.1f, 12.0f), 0.5f, 300f, 4.0f, -2.0f);
            EngineSettings(bus.Vpp, idleRpm: 600f, maxRpm: 2300f, torque: 1100f, inertia: 1.5f, idleFuelRate: 0.4f);
            Gears(bus.Vpp, 5.2f, new[] { 5.0f }, 3.4f, 1.9f, 1.4f, 1.0f, 0.75f, 0.65f);
            Brakes(bus.Vpp, 9000f, 12000f, 0.008f);
            bus.Pieces.lightsPrefab = Piece(MotorLights("CitaroLights"));
            var ramp = new GameObject("Ramp");
            ramp.transform.SetParent(bus.Physics.transform, false);
            ramp.transform.localPosition = new Vector3(1.2f, 0.35f, 0.5f);
            ramp.AddComponent<BoxCollider>().isTrigger = true;
            ramp.AddComponent<RampCollider>();
            var rampControl = bus.Root.AddComponent<RampControl>();
            rampControl.position.maxValue = 0.9f;
            rampControl.rotation.maxValue = -12f;
            var modelRamp = new GameObject("RampModel");
            modelRamp.transform.SetParent(bus.Model.transform, false);
            bus.Model.AddComponent<RampDescriptor>().ramp = modelRamp.transform;
            bus.Model.AddComponent<DoorsHandler>().doorsDescritors = new List<DoorsHandler.DoorDescriptor>
            {
                new DoorsHandler.DoorDescriptor { animator = Child(bus.Model, "FrontDoor", new Vector3(1.2f, 1.2f, 5.2f)).gameObject.AddComponent<Animator>() },
                new DoorsHandler.DoorDescriptor { animator = Child(bus.Model, "MiddleDoor", new Vector3(1.2f, 1.2f, 0.5f)).gameObject.AddComponent<Animator>() }
            };

            // The passengers' seats, and the perception's consciousness, where the bus stops it nears are perceived too.
            bus.Model.AddComponent<TellaDor.Services.Passengers.PlaceManager>();
            for (int i = 0; i < 4; i++)
            {
                var seat = Child(bus.Model, "Seat" + i, new Vector3(i % 2 == 0 ? -0.7f : 0.7f, 1.2f, 2f - 1.2f * (i / 2))).gameObject;
                Set(seat.AddComponent<TellaDor.Services.Passengers.Place>(), "pose", TellaDor.Services.Passengers.Pose.SitDown);
            }

            RoadPerception(bus.Pieces);

            // Its passengers' load (the exercise's WEIGHT_CHARGE of some 100 people), which its sounds follow.
            bus.Pieces.cargoPrefab = Piece(Cargo("CitaroCargo", 7500f, new Vector3(0f, 1.5f, 0f), new Vector3(1.1f, 0.5f, 5.5f)));
            bus.Pieces.serializedSettings = new SerializedSettings { canStall = true, CargoSettings = new CargoSettings { hasCargo = true } };
        }

        /// <summary>TOYOTA_HILUX: a 4x4 pickup (transfer case, differential lock, inclinometer) with snow chains.</summary>
        private static void Pickup(VehiclePiecesCollection collection, int id)
        {
            var pickup = Motor<UserVehiclePickup>(collection, id, "Hilux", 2100f, new Vector3(1.85f, 1.8f, 5.3f), 0.38f, 80f, 1.55f, -1.5f);
            EngineSettings(pickup.Vpp, idleRpm: 750f, maxRpm: 4200f, torque: 420f, inertia: 0.35f, idleFuelRate: 0.2f);
            Gears(pickup.Vpp, 3.9f, new[] { 4.2f }, 4.3f, 2.4f, 1.5f, 1.0f, 0.8f, 0.68f);
            Brakes(pickup.Vpp, 2200f, 2000f, 0.013f);
            pickup.Pieces.lightsPrefab = Piece(MotorLights("HiluxLights"));
            RoadPerception(pickup.Pieces);
            pickup.Root.AddComponent<Chains>();

            var chains = new GameObject("HiluxChains");
            var visuals = new List<Renderer>();
            for (int i = 0; i < 4; i++)
            {
                var chain = new GameObject("Chain" + i);
                chain.transform.SetParent(chains.transform, false);
                visuals.Add(chain.AddComponent<MeshRenderer>());
            }

            var chainsComponent = chains.AddComponent<Chains>();
            Set(chainsComponent, "visualLeft", new[] { visuals[0], visuals[2] });
            Set(chainsComponent, "visualRight", new[] { visuals[1], visuals[3] });
            pickup.Pieces.gadget0Prefab = Piece(chains);
        }

        /// <summary>LINDE_H30: a counterbalance forklift (automatic drive) whose fork carriage lifts, tilts and
        /// side-shifts.</summary>
        private static void Forklift(VehiclePiecesCollection collection, int id)
        {
            var forklift = Motor<UserVehicleForklift>(collection, id, "LindeH30", 4600f, new Vector3(1.2f, 2.2f, 2.6f), 0.33f, 60f, 0.6f, -0.8f);
            EngineSettings(forklift.Vpp, idleRpm: 800f, maxRpm: 2600f, torque: 220f, inertia: 0.3f, idleFuelRate: 0.15f);
            Gears(forklift.Vpp, 4f, new[] { 4.5f }, 4.5f);
            Brakes(forklift.Vpp, 2500f, 2500f, 0.015f);
            forklift.Vpp.maxSteerAngle = 60f;
            // Its inching pedal works the clutch; and its dead man's pedal: parts of the component-based model under the root.
            forklift.Root.AddComponent<ClutchSystemAGX>();
            forklift.Root.AddComponent<InchingPedal>();
            forklift.Root.AddComponent<DeadMan>();

            var fork = new GameObject("LindeH30Fork");
            var forks = new GameObject("Forks");
            forks.transform.SetParent(fork.transform, false);
            forks.transform.localPosition = new Vector3(0f, 0.1f, 1.6f);
            forks.AddComponent<Rigidbody>().isKinematic = true;
            // The tines ahead of the mast: a load on them is what the forks hold (MassLoaded).
            var tines = forks.AddComponent<BoxCollider>();
            tines.size = new Vector3(1f, 0.1f, 1.2f);
            tines.center = new Vector3(0f, 0f, 0.6f);
            var forkComponent = fork.AddComponent<Fork>();
            Set(forkComponent, "_forkRigidbody", forks.GetComponent<Rigidbody>());
            forklift.Pieces.gadget0Prefab = Piece(fork);

            var descriptor = forklift.Model.AddComponent<ForkliftDescriptor>();
            descriptor.Fork = Child(forklift.Model, "ForkModel", new Vector3(0f, 0.1f, 1.6f));
            descriptor.RailPiston = Child(forklift.Model, "RailPiston", new Vector3(0f, 1.0f, 1.4f));
            descriptor.MastAnimatorController = Child(forklift.Model, "Mast", new Vector3(0f, 1.2f, 1.4f)).gameObject.AddComponent<Animator>();
        }

        /// <summary>KALMAR_DRF450: a container reach stacker (automatic drive) whose spreader, its gadget, lifts and tilts on
        /// the boom's end.</summary>
        private static void ReachStacker(VehiclePiecesCollection collection, int id)
        {
            var stacker = Motor<UserVehicleReachStacker>(collection, id, "DRF450", 70000f, new Vector3(4.1f, 4.5f, 11.0f), 0.9f, 500f, 2.4f, -3.6f);
            EngineSettings(stacker.Vpp, idleRpm: 700f, maxRpm: 2200f, torque: 1800f, inertia: 2.0f, idleFuelRate: 0.5f);
            Gears(stacker.Vpp, 20f, new[] { 4.0f }, 4.0f, 2.2f, 1.2f);
            Brakes(stacker.Vpp, 30000f, 30000f, 0.02f);
            stacker.Vpp.maxSteerAngle = 50f;
            var spreader = new GameObject("DRF450Spreader");
            Set(spreader.AddComponent<Spreader>(), "spreader", Child(spreader, "Spreader", new Vector3(0f, 4.0f, 7.0f)));
            stacker.Pieces.gadget0Prefab = Piece(spreader);
            var descriptor = stacker.Model.AddComponent<ForkliftDescriptor>();
            descriptor.Fork = Child(stacker.Model, "SpreaderModel", new Vector3(0f, 4.0f, 7.0f));
            descriptor.MastAnimatorController = Child(stacker.Model, "Boom", new Vector3(0f, 3.0f, 1.0f)).gameObject.AddComponent<Animator>();
        }

        /// <summary>CAT_950M: a wheel loader (automatic powershift gearbox) whose boom and bucket move while the engine
        /// runs, with its front bucket.</summary>
        private static void WheelLoader(VehiclePiecesCollection collection, int id)
        {
            var loader = Motor<UserVehicleMachinery>(collection, id, "Cat950M", 18000f, new Vector3(2.9f, 3.4f, 8.2f), 0.8f, 300f, 1.7f, -1.7f);
            EngineSettings(loader.Vpp, idleRpm: 750f, maxRpm: 2200f, torque: 1200f, inertia: 1.5f, idleFuelRate: 0.4f);
            Gears(loader.Vpp, 20f, new[] { 4.0f, 2.0f }, 4.0f, 2.2f, 1.2f, 0.7f);
            Brakes(loader.Vpp, 12000f, 12000f, 0.03f);
            loader.Vpp.maxSteerAngle = 40f;
            var control = loader.Physics.AddComponent<WheelLoaderControl>();
            control.boomJoint = VehicleJoint(loader.Physics, "Boom", new Vector3(0f, 2.0f, 1.2f));
            control.bucketJoint = VehicleJoint(control.boomJoint.gameObject, "Bucket", new Vector3(0f, -0.5f, 3.2f));
            control.steeringJoint = VehicleJoint(loader.Physics, "Articulation", Vector3.zero);
            Behaviours(loader.Root, loader.Root.GetComponent<VehicleInZoneVehicleBehaviour>(), loader.Root.AddComponent<VehiclePartsBehaviour>(),
                loader.Root.AddComponent<WheelLoaderAnimationHandler>());
            var model = loader.Model.AddComponent<WheelLoaderDescriptor>();
            model.steeringAxis = Child(loader.Model, "FrontFrame", Vector3.zero);
            model.boomAxis = Child(model.steeringAxis.gameObject, "BoomModel", control.boomJoint.transform.localPosition);
            model.bucketAxis = Child(model.boomAxis.gameObject, "BucketModel", control.bucketJoint.transform.localPosition);
            model.boomCylinder = Cylinder(model.steeringAxis.gameObject, model.boomAxis, "Boom");
            model.bucketCylinder = Cylinder(model.boomAxis.gameObject, model.bucketAxis, "Bucket");
            model.bellcrank = Bellcrank(model.boomAxis, model.bucketAxis, "Bucket");
            model.leftSteeringCylinder = new MachineryDescriptor.Cylinder();
            model.rightSteeringCylinder = new MachineryDescriptor.Cylinder();
            // The bucket's load is its material containers' (UserCargoContainer), which its dust and load follow.
            var bucket = new GameObject("Cat950MBucket");
            MachineryEffects.Containers(bucket, 5500f, new Vector3(2.6f, 0.8f, 1.2f));
            MachineryEffects.Dust(bucket, loader.Model, (TMiningParticleSystem.DIGGER, new Vector3(0f, 0f, 1f)), (TMiningParticleSystem.THROWER, new Vector3(0f, -1f, 1f)),
                (TMiningParticleSystem.MOVEMENT, new Vector3(0f, 0f, -1.7f)));
            MachineryEffects.Load(bucket, loader.Model, SandCargoDescriptor.VisualContainerType.FrontLoaderBucket);
            loader.Pieces.gadget0Prefab = Piece(bucket);
            loader.Pieces.cargoPrefab = Piece(Cargo("Cat950MCargo", 5500f, new Vector3(0f, 0.5f, 0f), new Vector3(1.4f, 0.5f, 0.6f)));
            loader.Pieces.serializedSettings = new SerializedSettings { canStall = false, hasGearbox = true, CargoSettings = new CargoSettings { hasCargo = true } };
        }

        /// <summary>CAT_432F: a backhoe loader: a front loader and a back excavator arm, one worked from each seat,
        /// each with its bucket (and the cargo it carries moving between them).</summary>
        private static void BackhoeLoader(VehiclePiecesCollection collection, int id)
        {
            var backhoe = Motor<UserVehicleMachinery>(collection, id, "Cat432F", 8500f, new Vector3(2.35f, 3.0f, 5.9f), 0.7f, 160f, 1.1f, -1.1f);
            EngineSettings(backhoe.Vpp, idleRpm: 800f, maxRpm: 2200f, torque: 500f, inertia: 0.8f, idleFuelRate: 0.3f);
            Gears(backhoe.Vpp, 18f, new[] { 4.0f }, 4.0f, 2.4f, 1.4f, 0.8f);
            Brakes(backhoe.Vpp, 6000f, 6000f, 0.03f);
            var loader = backhoe.Physics.AddComponent<WheelLoaderControl>();
            loader.boomJoint = VehicleJoint(backhoe.Physics, "LoaderBoom", new Vector3(0f, 1.8f, 1.0f));
            loader.bucketJoint = VehicleJoint(loader.boomJoint.gameObject, "LoaderBucket", new Vector3(0f, -0.6f, 2.3f));
            var excavator = backhoe.Physics.AddComponent<ExcavatorControl>();
            ExcavatorArm(excavator, backhoe.Physics, new Vector3(0f, 1.5f, -2.8f), 180f);
            var stabilizers = backhoe.Physics.AddComponent<StabilizersControl>();
            stabilizers.leftStabilizer = new StabilizersControl.Stabilizer { joint = VehicleJoint(backhoe.Physics, "LeftStabilizer", new Vector3(-1.1f, 0.8f, -2.4f)) };
            stabilizers.rightStabilizer = new StabilizersControl.Stabilizer { joint = VehicleJoint(backhoe.Physics, "RightStabilizer", new Vector3(1.1f, 0.8f, -2.4f)) };
            Behaviours(backhoe.Root, backhoe.Root.GetComponent<VehicleInZoneVehicleBehaviour>(), backhoe.Root.AddComponent<VehiclePartsBehaviour>(),
                backhoe.Root.AddComponent<BackhoeLoaderAnimationHandler>());

            // The model of both arms: each axis where its joint is, the cylinders and bellcranks between the parts.
            var model = backhoe.Model.AddComponent<BackhoeLoaderDescriptor>();
            Transform Axis(Transform parent, VPVehicleJoint joint) => Child(parent.gameObject, joint.name + "Model", joint.transform.localPosition);
            model.ExcavatorSideshiftAxis = Axis(backhoe.Model.transform, excavator.sideshiftJoint);
            model.ExcavatorSwingAxis = Axis(model.ExcavatorSideshiftAxis, excavator.swingJoint);
            model.ExcavatorBoomAxis = Axis(model.ExcavatorSwingAxis, excavator.boomJoint);
            model.ExcavatorStickAxis = Axis(model.ExcavatorBoomAxis, excavator.stickJoint);
            model.ExcavatorBucketAxis = Axis(model.ExcavatorStickAxis, excavator.bucketJoint);
            model.LoaderBoomAxis = Axis(backhoe.Model.transform, loader.boomJoint);
            model.LoaderBucketAxis = Axis(model.LoaderBoomAxis, loader.bucketJoint);
            model.LeftStabilizerAxis = Axis(backhoe.Model.transform, stabilizers.leftStabilizer.joint);
            model.RightStabilizerAxis = Axis(backhoe.Model.transform, stabilizers.rightStabilizer.joint);
            model.ExcavatorSwingCylinder = Cylinder(model.ExcavatorSideshiftAxis.gameObject, model.ExcavatorSwingAxis, "ExcavatorSwing");
            model.ExcavatorStickCylinder = Cylinder(model.ExcavatorBoomAxis.gameObject, model.ExcavatorStickAxis, "ExcavatorStick");
            model.ExcavatorBucketCylinder = Cylinder(model.ExcavatorStickAxis.gameObject, model.ExcavatorBucketAxis, "ExcavatorBucket");
            model.ExcavatorBellcrank = Bellcrank(model.ExcavatorStickAxis, model.ExcavatorBucketAxis, "ExcavatorBucket");
            model.LoaderBoomCylinder = Cylinder(backhoe.Model, model.LoaderBoomAxis, "LoaderBoom");
            model.LoaderBucketCylinder = Cylinder(model.LoaderBoomAxis.gameObject, model.LoaderBucketAxis, "LoaderBucket");
            model.LoaderBoomBellcrank = Bellcrank(model.LoaderBoomAxis, model.LoaderBucketAxis, "LoaderBoom");
            model.LoaderShovelBellcrank = Bellcrank(model.LoaderBoomAxis, model.LoaderBucketAxis, "LoaderShovel");
            var cargo = new GameObject("Cat432FCargo");
            Set(cargo.AddComponent<CargoManager>(), "maxLoadInKg", 1500f);
            backhoe.Pieces.cargoPrefab = Piece(cargo);
            backhoe.Pieces.gadget0Prefab = Piece(Anchored("Cat432FLoaderBucket", 1500f));
            backhoe.Pieces.gadget1Prefab = Piece(Anchored("Cat432FExcavatorBucket", 300f));
            backhoe.Pieces.serializedSettings = new SerializedSettings { CargoSettings = new CargoSettings { hasCargo = true }, hasGearbox = true };
        }

        /// <summary>HITACHI_EX5500: a hydraulic mining excavator (front shovel) on tracks: its arm works from the
        /// hydraulics, the engine keeps the fast idle of the chosen power mode and the tracks go at rabbit or turtle
        /// speed.</summary>
        private static void Excavator(VehiclePiecesCollection collection, int id)
        {
            var physics = Physics<VPHydraulicTrackedVehicleController>("EX5500Physics", 500000f, new Vector3(8.6f, 8.0f, 12.0f), 1.0f, 3.5f, -3.5f);
            var vpp = physics.GetComponent<VPHydraulicTrackedVehicleController>();
            TrackedEngine(vpp.engine, idleRpm: 1000f, maxRpm: 2000f, torque: 8000f, inertia: 20f, idleFuelRate: 8f);
            vpp.trackWidth = 6.5f;
            vpp.sprocketRadius = 0.6f;
            var control = physics.AddComponent<ExcavatorLoaderControl>();
            control.swingJoint = VehicleJoint(physics, "Swing", new Vector3(0f, 4.0f, 0f));
            control.boomJoint = VehicleJoint(control.swingJoint.gameObject, "Boom", new Vector3(0f, 1.5f, 3.0f));
            control.armJoint = VehicleJoint(control.boomJoint.gameObject, "Arm", new Vector3(0f, 3.0f, 7.0f));
            control.frontBucketJoint = VehicleJoint(control.armJoint.gameObject, "FrontBucket", new Vector3(0f, -2.0f, 4.0f));
            control.rearBucketJoint = VehicleJoint(control.frontBucketJoint.gameObject, "RearBucket", new Vector3(0f, 0f, 0.5f));

            var root = MachineRoot<HydraulicTrackVehicle>("EX5500");
            root.AddComponent<TrackVehicleRabbitTurtleControl>();
            Behaviours(root, root.GetComponent<VehicleInZoneVehicleBehaviour>(), root.AddComponent<VehiclePartsBehaviour>(),
                root.AddComponent<ExcavatorLoaderAnimationHandler>(), root.AddComponent<TracksAnimationHandler>());
            var model = Model("EX5500Model", physics, true);
            var arm = model.AddComponent<ExcavatorLoaderDescriptor>();
            arm.swingAxis = Child(model, "SwingModel", control.swingJoint.transform.localPosition);
            arm.boomAxis = Child(arm.swingAxis.gameObject, "BoomModel", control.boomJoint.transform.localPosition);
            arm.armAxis = Child(arm.boomAxis.gameObject, "ArmModel", control.armJoint.transform.localPosition);
            arm.frontBucketAxis = Child(arm.armAxis.gameObject, "FrontBucketModel", control.frontBucketJoint.transform.localPosition);
            arm.rearBucketAxis = Child(arm.frontBucketAxis.gameObject, "RearBucketModel", control.rearBucketJoint.transform.localPosition);
            arm.boomToSwingCylinder = Cylinder(arm.swingAxis.gameObject, arm.boomAxis, "BoomToSwing");
            arm.boomToArmUpCylinder = Cylinder(arm.boomAxis.gameObject, arm.armAxis, "BoomToArmUp");
            arm.boomToArmDownCylinder = Cylinder(arm.boomAxis.gameObject, arm.armAxis, "BoomToArmDown");
            arm.bucketToBoomCylinder = Cylinder(arm.boomAxis.gameObject, arm.frontBucketAxis, "BucketToBoom");
            Tracks(model, 1.2f);
            var pieces = MotorCollection(id, "EX5500", root, physics, model, FuelTank("EX5500FuelTank", 12000f));
            // The shovel serves the Quarry, whose load is the particles on its floor, and the Mine, whose load is its
            // material containers': a variant for each (SceneryTool), with its dust and its load shown in the model's.
            var shovel = new GameObject("EX5500Shovel");
            var tool = shovel.AddComponent<SceneryTool>();
            tool.terrainsVariant = QuarryMachinery.Shovel("QuarryShovel", 50000f);
            tool.terrainsVariant.transform.SetParent(shovel.transform, false);
            var digging = (TMiningParticleSystem.DIGGER, new Vector3(0f, 0f, 2f));
            var throwing = (TMiningParticleSystem.THROWER, new Vector3(0f, -2f, 0f));
            MachineryEffects.Dust(tool.terrainsVariant, model, digging, throwing, (TMiningParticleSystem.MOVEMENT, new Vector3(0f, 0f, -5f)));
            MachineryEffects.Load(tool.terrainsVariant, model, SandCargoDescriptor.VisualContainerType.ExcavatorBucket);
            tool.meshesVariant = Part(shovel, "MineShovel");
            // The shovel hangs from its stick, its forward along it: with the arm crowded out (the stick less than 34 degrees
            // down) it digs, pulled in within 30 degrees of the vertical it tips.
            MachineryEffects.Containers(tool.meshesVariant, 50000f, new Vector3(4.5f, 1.2f, 2.0f), 30f, 70f, true);
            MachineryEffects.Dust(tool.meshesVariant, model, digging, throwing);
            MachineryEffects.LoadShown(tool.meshesVariant, SandCargoDescriptor.VisualContainerType.ExcavatorBucket);
            tool.terrainsVariant.SetActive(false);
            tool.meshesVariant.SetActive(false);
            pieces.gadget0Prefab = Piece(shovel);
            pieces.cargoPrefab = Piece(Cargo("EX5500Cargo", 50000f, new Vector3(0f, 1.5f, 0f), new Vector3(2.2f, 1.5f, 1.5f)));
            pieces.serializedSettings = new SerializedSettings { canStall = false, hasGearbox = false, propulsionType = PropulsionType.Track, CargoSettings = new CargoSettings { hasCargo = true } };
            collection.MotorVehicles.Add(pieces);
            collection.UserVehicles.Add(UserCollection(id, "EX5500"));
        }

        /// <summary>CAT_D6: a tracked bulldozer with its front blade and back ripper and its automatic gearbox; its engine
        /// has no engine model of its own (it follows the ignition) and its tank burns by the ignition state.</summary>
        private static void Dozer(VehiclePiecesCollection collection, int id)
        {
            var physics = Physics<VPBulldozerController>("D6Physics", 21000f, new Vector3(3.3f, 3.2f, 5.5f), 0.5f, 1.4f, -1.4f);
            var vpp = physics.GetComponent<VPBulldozerController>();
            TrackedEngine(vpp.engine, idleRpm: 800f, maxRpm: 2000f, torque: 1100f, inertia: 1.5f, idleFuelRate: 0.5f);
            vpp.maxTrackSpeed = 3.0f;
            vpp.trackWidth = 2.0f;
            foreach (var (name, z, bucketZ) in new[] { ("Blade", 2.0f, 1.0f), ("Ripper", -2.3f, -0.8f) })
            {
                var control = physics.AddComponent<WheelLoaderControl>();
                control.boomJoint = VehicleJoint(physics, name + "Lift", new Vector3(0f, 1.0f, z));
                control.bucketJoint = VehicleJoint(control.boomJoint.gameObject, name, new Vector3(0f, -0.5f, bucketZ));
            }

            var root = MachineRoot<TrackVehicle>("D6");
            // The gearbox that BulldozerInput shifts: the component-based model's, on the controller's (VPPGetter finds it).
            root.AddComponent<VPPGetter>();
            Set(root.AddComponent<VehicleDynamics.ComponentBasedModel.Gearbox>(), "gearboxController", new GearboxController());
            Behaviours(root, root.GetComponent<VehicleInZoneVehicleBehaviour>(), root.AddComponent<VehiclePartsBehaviour>(),
                root.AddComponent<MachineryBladeAnimatoinHandler>(), root.AddComponent<RipperAnimationHandler>(), root.AddComponent<TracksAnimationHandler>());
            var tank = new GameObject("D6FuelTank");
            var fuelTank = tank.AddComponent<NoEngineFuelTank>();
            Set(fuelTank, "fuel", Diesel());
            Set(fuelTank, "capacity", 450f);
            Set(fuelTank, "quantity", 450f);
            Set(fuelTank, "fineRate", 0.5f);
            Set(fuelTank, "reserveRate", 0.1f);
            // In the units of the engine's intake flow on the bus, as the tanks read it: 25 l/h working.
            Set(fuelTank, "workingFuelRate", 300f);
            Set(fuelTank, "accesoryFuelRate", 10f);
            var model = Model("D6Model", physics, true);
            var blade = model.AddComponent<MachineryBladeDescriptor>();
            blade.liftAngle = Child(model, "BladeArms", new Vector3(0f, 1.0f, 2.0f));
            blade.tiltAngle = Child(blade.liftAngle.gameObject, "BladeModel", new Vector3(0f, -0.5f, 1.0f));
            blade.liftCylinder = Cylinder(model, blade.liftAngle, "BladeLift");
            blade.tiltCylinder = Cylinder(model, blade.tiltAngle, "BladeTilt");
            var ripper = model.AddComponent<RipperDescriptor>();
            ripper.liftAngle = Child(model, "RipperArms", new Vector3(0f, 1.0f, -2.3f));
            ripper.tiltAngle = Child(ripper.liftAngle.gameObject, "RipperShank", new Vector3(0f, -0.5f, -0.8f));
            ripper.liftCylinder = Cylinder(model, ripper.liftAngle, "RipperLift");
            ripper.tiltCylinder = Cylinder(model, ripper.tiltAngle, "RipperTilt");
            Tracks(model, 0.5f);
            var pieces = MotorCollection(id, "D6", root, physics, model, tank);
            var bladeTool = MachineryEffects.Tool("D6Blade", 6000f);
            MachineryEffects.Dust(bladeTool, model, (TMiningParticleSystem.PUSHER, new Vector3(0f, 0f, 0.5f)), (TMiningParticleSystem.MOVEMENT, new Vector3(0f, 0f, -2.5f)));
            pieces.gadget0Prefab = Piece(bladeTool);
            pieces.gadget1Prefab = Piece(new GameObject("D6Ripper"));
            pieces.serializedSettings = new SerializedSettings { canStall = false, hasGearbox = false, propulsionType = PropulsionType.Track };
            collection.MotorVehicles.Add(pieces);
            collection.UserVehicles.Add(UserCollection(id, "D6"));
        }

        /// <summary>HITACHI_EH5000: a diesel-electric rigid-frame mining hauler with its dump body, auto speed modes,
        /// safety speed limits and electric braking.</summary>
        private static void Hauler(VehiclePiecesCollection collection, int id)
        {
            var physics = Physics<VPDieselElectricController>("EH5000Physics", 200000f, new Vector3(8.0f, 7.5f, 15.0f), 1.8f, 3.5f, -3.2f);
            var vpp = physics.GetComponent<VPDieselElectricController>();
            TrackedEngine(vpp.engine, idleRpm: 750f, maxRpm: 1900f, torque: 11000f, inertia: 25f, idleFuelRate: 6f);
            var dumper = physics.AddComponent<DumperControl>();
            dumper.dumpBodyJoint = VehicleJoint(physics, "DumpBody", new Vector3(0f, 4.5f, -2.0f));

            var root = MachineRoot<RigidFrameHaulerVehicle>("EH5000");
            var model = Model("EH5000Model", physics, true);
            var pieces = MotorCollection(id, "EH5000", root, physics, model, FuelTank("EH5000FuelTank", 4500f));
            var body = QuarryMachinery.DumpBody("EH5000Body", physics, 100000f, 4.5f);
            MachineryEffects.Dust(body, model, (TMiningParticleSystem.DIGGER, new Vector3(0f, 1.5f, 0f)), (TMiningParticleSystem.THROWER, new Vector3(0f, -1f, -5f)),
                (TMiningParticleSystem.MOVEMENT, new Vector3(0f, 0f, -3.2f)));
            MachineryEffects.Load(body, model, SandCargoDescriptor.VisualContainerType.DumperBucket);
            pieces.gadget0Prefab = Piece(body);
            pieces.cargoPrefab = Piece(Cargo("EH5000Cargo", 100000f, new Vector3(0f, 5.5f, -2.0f), new Vector3(3f, 1f, 4f)));
            pieces.serializedSettings = new SerializedSettings { canStall = false, hasGearbox = false, CargoSettings = new CargoSettings { hasCargo = true } };
            collection.MotorVehicles.Add(pieces);
            collection.UserVehicles.Add(UserCollection(id, "EH5000"));
        }

        /// <summary>MAN_TGS_SNOWPLOW: a snow removal truck with a two-bladed plough in front and a salt spreader
        /// behind.</summary>
        private static void SnowPlough(VehiclePiecesCollection collection, int id)
        {
            var truck = Motor<UserVehicleSnowRemoval>(collection, id, "TgsSnowPlow", 14000f, new Vector3(2.5f, 3.4f, 8.0f), 0.53f, 300f, 2.4f, -1.8f);
            EngineSettings(truck.Vpp, idleRpm: 600f, maxRpm: 2200f, torque: 1800f, inertia: 2.0f, idleFuelRate: 0.5f);
            Gears(truck.Vpp, 4.1f, new[] { 5.0f }, 5.0f, 3.2f, 2.1f, 1.4f, 1.0f, 0.8f);
            Brakes(truck.Vpp, 10000f, 12000f, 0.008f);
            RoadPerception(truck.Pieces);

            var plough = new GameObject("TgsSnowPlough");
            plough.transform.localPosition = new Vector3(0f, 0.5f, 4.6f);
            var snowPlow = plough.AddComponent<SnowPlow>();
            foreach (var (side, x) in new[] { ("leftBlade", -0.8f), ("rightBlade", 0.8f) })
            {
                var blade = Child(plough, side, new Vector3(x, 0f, 0.3f)).gameObject.AddComponent<Blade>();
                Set(blade, "turnLimits", new Vector2(-35f, 35f));
                Set(blade, "maxTurnSpeed", 20f);
                Set(snowPlow, side, blade);
            }

            // Salt: up to 40 g/m2 at full input.
            var salt = new SaltSpreader();
            Set(salt, "maxSpread", 40f);
            Set(salt, "maxSpreadInput", 1f);
            Set(snowPlow, "saltSpreader", salt);
            truck.Pieces.gadget0Prefab = Piece(plough);

            var spreader = new GameObject("TgsSaltSpreader");
            spreader.AddComponent<SaltSpreaderHandler>();
            Child(spreader, "Salt", new Vector3(0f, 0.8f, -4.2f)).gameObject.AddComponent<ParticleSystem>();
            truck.Pieces.gadget1Prefab = Piece(spreader);

            // The blades and their colliders hang from the arm, which the lift raises (its front up, Invert); the collider
            // of each mode is a dragging trigger along the blades' lower edge, which reaches the road's slab (0.4 m under
            // the ground line) while the blades are down.
            var descriptor = truck.Model.AddComponent<SnowPlowDescriptor>();
            var arm = Child(truck.Model, "PloughArm", new Vector3(0f, 0.8f, 4.2f)).gameObject;
            GameObject BladeCollider(string name)
            {
                var collider = Child(arm, name, new Vector3(0f, -0.4f, 0.7f)).gameObject;
                var box = collider.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.center = new Vector3(0f, -0.6f, 0f);
                box.size = new Vector3(3.2f, 0.5f, 0.3f);
                collider.AddComponent<BladeDraggingTrigger>();
                return collider;
            }

            descriptor.snowPlowObjects.Add(new SnowPlowDescriptor.SnowPlowObject { _floatingModeCollider = BladeCollider("BladeFloatingCollider"), _normalModeCollider = BladeCollider("BladeCollider") });
            descriptor.snowplowContainer.LiftBladeContainer.Add(new SnowPlowDescriptor.RotationContainer { Component = arm, RotationA = 0f, RotationB = 15f, Invert = true });
            descriptor.snowplowContainer.RotateLeftBladeContainer.Add(new SnowPlowDescriptor.RotationContainer { Component = Child(arm, "LeftBladeModel", new Vector3(-0.8f, -0.4f, 0.7f)).gameObject, RotationA = -30f, RotationB = 30f });
            descriptor.snowplowContainer.RotateRightBladeContainer.Add(new SnowPlowDescriptor.RotationContainer { Component = Child(arm, "RightBladeModel", new Vector3(0.8f, -0.4f, 0.7f)).gameObject, RotationA = -30f, RotationB = 30f, Invert = true });

            // Its beacons on the cab roof, turned by the model's animator, and its rear emergency lights.
            truck.Pieces.lightsPrefab = Piece(MotorLights("TgsSnowPlowLights", 2));
            var beacons = truck.Model.AddComponent<SelectionRotatingLightContainerDescriptor>();
            beacons.selectionRotatingLightContainers.Add(Child(truck.Model, "LeftBeacon", new Vector3(-0.8f, 3.4f, 2.6f)));
            beacons.selectionRotatingLightContainers.Add(Child(truck.Model, "RightBeacon", new Vector3(0.8f, 3.4f, 2.6f)));
            truck.Model.AddComponent<Animator>();
        }

        /// <summary>BOMAG_BW213: a single-drum road roller (hydrostatic drive) whose drum flattens the deformable
        /// ground it rolls over; the drum's pivot, which its VehicleSteamroller puts on the physics, holds it over the front
        /// axle.</summary>
        private static void Steamroller(VehiclePiecesCollection collection, int id)
        {
            var roller = Motor<UserVehicleMotor>(collection, id, "BW213", 12500f, new Vector3(2.3f, 3.0f, 5.8f), 0.75f, 250f, 1.6f, -1.5f);
            EngineSettings(roller.Vpp, idleRpm: 900f, maxRpm: 2300f, torque: 550f, inertia: 0.6f, idleFuelRate: 0.3f);
            Gears(roller.Vpp, 45f, new[] { 1.0f }, 1.0f);
            Brakes(roller.Vpp, 9000f, 9000f, 0.05f);
            var pivot = Child(roller.Model, "DrumPivot", Vector3.zero);
            var drum = Child(pivot.gameObject, "Drum", new Vector3(0f, 0.75f, 1.6f)).gameObject;
            drum.AddComponent<BoxCollider>().size = new Vector3(2.1f, 1.5f, 1.5f);
            drum.GetComponent<BoxCollider>().isTrigger = true;
            var steamroller = drum.AddComponent<VehicleSteamroller>();
            Set(steamroller, "steamrollFactor", 0.5f);
            Set(steamroller, "_floorRef", Child(drum, "Floor", new Vector3(0f, -0.75f, 0f)));
            Set(steamroller, "pivot", pivot);
        }

        /// <summary>HONDA_CB500: a motorbike (sequential 6-speed gearbox) that turns by leaning, with a kickstand,
        /// front and rear brakes, a push-manoeuvre force at walking pace and a rider who can fall off.</summary>
        private static void Motorcycle(VehiclePiecesCollection collection, int id)
        {
            var physics = Physics<VPTwoWheelController>("CB500Physics", 190f, new Vector3(0.8f, 1.1f, 2.1f), 0.3f);
            var vpp = physics.GetComponent<VPTwoWheelController>();
            foreach (var (name, z) in new[] { ("FrontWheel", 0.7f), ("RearWheel", -0.7f) })
            {
                var physicAxle = new VPPIntegration.AxlePhysicIntegration { axleIndex = name == "FrontWheel" ? 0 : 1 };
                Set(physicAxle, "leftWheelCollider", Wheel(physics, name, new Vector3(0f, 0.3f, z), 0.3f));
                physics.GetComponent<VPPIntegration>().axlesIntegrationList.Add(physicAxle);
            }

            EngineSettings(vpp, idleRpm: 1300f, maxRpm: 8500f, torque: 43f, inertia: 0.05f, idleFuelRate: 0.05f);
            Gears(vpp, 8.5f, new float[0], 2.7f, 1.9f, 1.5f, 1.25f, 1.1f, 0.96f);
            Brakes(vpp, 400f, 600f, 0.015f);
            var lean = physics.AddComponent<MotorcycleLeanWorkarround>();
            lean.frontWheel.maxAngle = 35f;
            lean.rearWheel.maxAngle = 5f;

            var root = new GameObject("CB500");
            root.AddComponent<VehicleDynamics.Motorcycle>();
            root.AddComponent<UserVehicleMotorcycle>();
            root.AddComponent<UserVehicleBehaviourManager>();
            root.AddComponent<BreakdownController>();
            root.AddComponent<SensorController>();
            root.AddComponent<ManeuverController>();
            root.AddComponent<FallOffGenerator>();
            root.AddComponent(typeof(VehicleDynamics.Motorcycle).Assembly.GetType("VehicleDynamics.MotorcycleForcefeedbackHardwareConnection"));

            var model = new GameObject("CB500Model");
            var body = Child(model, "Body", Vector3.zero);
            var mesh = body.gameObject.AddComponent<SkinnedMeshRenderer>();
            mesh.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "Paint" } };
            model.AddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = mesh;
            model.AddComponent<BodyLeanDescriptor>().body = body;
            model.AddComponent<HandlebarDescriptor>().handlebar = Child(body.gameObject, "Handlebar", new Vector3(0f, 1.0f, 0.5f));
            var wheels = model.AddComponent<MotorbikeWheelDescriptor>();
            wheels.axles = new[]
            {
                new WheelsDescriptor.Axle { index = 0, uniqueWheel = new WheelsDescriptor.WheelDescriptor { wheel = Child(model, "FrontWheelModel", new Vector3(0f, 0.3f, 0.7f)) } },
                new WheelsDescriptor.Axle { index = 1, uniqueWheel = new WheelsDescriptor.WheelDescriptor { wheel = Child(model, "RearWheelModel", new Vector3(0f, 0.3f, -0.7f)) } }
            };
            var suspension = model.AddComponent<AnimationSuspensionDescriptor>();
            suspension.bodyTransform = body;
            suspension.animator = body.gameObject.AddComponent<Animator>();

            var pieces = MotorCollection(id, "CB500", root, physics, model, FuelTank("CB500FuelTank", 17f));
            var cameraPivot = new GameObject("CB500CameraPivot");
            cameraPivot.AddComponent<CameraPivotDescritor>();
            Child(cameraPivot, "DrivingPivot", Vector3.zero).gameObject.AddComponent<TellaDor.Services.AWSCamera.Pivot>().Pivots
                .Add(new TellaDor.Services.AWSCamera.PivotTypeIsUsed(TellaDor.Services.AWSCamera.PIVOT_TYPE.DRIVING, true));
            pieces.cameraPivotPrefab = Piece(cameraPivot);
            pieces.serializedSettings = new SerializedSettings { canStall = true };
            collection.MotorVehicles.Add(pieces);
            collection.UserVehicles.Add(UserCollection(id, "CB500"));
        }

        #endregion

        #region Pieces

        /// <summary>The root of a machine whose dynamics is T: its user vehicle is the machinery one.</summary>
        private static GameObject MachineRoot<T>(string name) where T : Vehicle
        {
            var root = new GameObject(name);
            root.AddComponent<T>();
            root.AddComponent<UserVehicleMachinery>();
            root.AddComponent<UserVehicleBehaviourManager>();
            root.AddComponent<BreakdownController>();
            root.AddComponent<SensorController>();
            root.AddComponent<ForcefeedbackHardwareConnection>();
            root.AddComponent<BrakingAreaForce>();
            Behaviours(root, root.AddComponent<VehicleInZoneVehicleBehaviour>());
            return root;
        }

        /// <summary>A driven joint of a machine's part (arm, bucket, blade...), a child of the parent given.</summary>
        private static VPVehicleJoint VehicleJoint(GameObject parent, string name, Vector3 localPosition)
        {
            return Child(parent, name, localPosition).gameObject.AddComponent<VPVehicleJoint>();
        }

        /// <summary>An excavator arm (sideshift, swing, boom, stick and bucket joints) at the position given, facing the
        /// heading.</summary>
        private static void ExcavatorArm(ExcavatorControl control, GameObject physics, Vector3 position, float heading)
        {
            control.sideshiftJoint = VehicleJoint(physics, "Sideshift", position);
            control.sideshiftJoint.transform.localRotation = Quaternion.Euler(0f, heading, 0f);
            control.swingJoint = VehicleJoint(control.sideshiftJoint.gameObject, "Swing", Vector3.zero);
            control.boomJoint = VehicleJoint(control.swingJoint.gameObject, "Boom", new Vector3(0f, 0.3f, 0.5f));
            control.stickJoint = VehicleJoint(control.boomJoint.gameObject, "Stick", new Vector3(0f, 1.5f, 2.5f));
            control.bucketJoint = VehicleJoint(control.stickJoint.gameObject, "Bucket", new Vector3(0f, -1.8f, 0.5f));
            control.swingLimit = true;
        }

        /// <summary>A hydraulic cylinder of a machine's model: its barrel turns on the model and its rod follows the
        /// link on the moving part.</summary>
        private static MachineryDescriptor.Cylinder Cylinder(GameObject model, Transform movingPart, string name)
        {
            var axis = Child(model, name + "Barrel", movingPart.localPosition + new Vector3(0f, 0.8f, -0.6f));
            return new MachineryDescriptor.Cylinder
            {
                axis = axis,
                piston = Child(axis.gameObject, name + "Rod", new Vector3(0f, 0f, 0.5f)),
                link = Child(movingPart.gameObject, name + "Link", new Vector3(0f, 0.3f, 0f))
            };
        }

        /// <summary>A bellcrank of a machine's model: its lever turns on the part, its link on the bucket, and they meet
        /// where their lengths reach.</summary>
        private static MachineryDescriptor.Bellcrank Bellcrank(Transform part, Transform bucket, string name)
        {
            var axis = Child(part.gameObject, name + "Bellcrank", bucket.localPosition + new Vector3(0f, 0.8f, -0.8f));
            var bucketAxis = Child(bucket.gameObject, name + "BellcrankLink", new Vector3(0f, 0.5f, 0f));
            return new MachineryDescriptor.Bellcrank
            {
                axis = axis,
                front = Child(axis.gameObject, name + "BellcrankFront", new Vector3(0f, 0f, 0.8f)),
                bucketAxis = bucketAxis,
                bucketLink = Child(bucketAxis.gameObject, name + "BellcrankLinkEnd", new Vector3(0f, 0f, 0.6f)),
                bellcrankLength = 0.8f,
                bellcrankBucketLength = 0.6f
            };
        }

        /// <summary>The animated tracks of a tracked machine's model (their move clip runs a track of the sprocket's
        /// circumference).</summary>
        private static void Tracks(GameObject model, float sprocketRadius)
        {
            var tracks = model.AddComponent<TracksDescriptor>();
            tracks.leftTrack = Child(model, "LeftTrack", Vector3.zero).gameObject.AddComponent<Animator>();
            tracks.rightTrack = Child(model, "RightTrack", Vector3.zero).gameObject.AddComponent<Animator>();
            tracks.trackLength = 2f * Mathf.PI * sprocketRadius;
        }

        /// <summary>A bucket that can hold the machine's cargo (a cargo anchor).</summary>
        private static GameObject Anchored(string name, float payload)
        {
            var bucket = new GameObject(name);
            Set(bucket.AddComponent<CargoAnchorSwitcher>(), "payload", payload);
            return bucket;
        }

        private static void TrackedEngine(VehiclePhysics.Engine.Settings engine, float idleRpm, float maxRpm, float torque, float inertia, float idleFuelRate)
        {
            engine.idleRpm = idleRpm;
            engine.maxRpm = maxRpm;
            engine.peakRpmTorque = torque;
            engine.frictionTorque = torque * 0.08f;
            engine.inertia = inertia;
            engine.stallRpm = idleRpm * 0.5f;
            engine.idleFuelRate = idleFuelRate;
        }

        /// <summary>The prefabs of a motor vehicle of kind T, and its piece collections in the database.</summary>
        private class MotorPrefabs
        {
            public GameObject Root;
            public GameObject Physics;
            public GameObject Model;
            public VPVehicleController Vpp;
            public MotorVehiclePieceCollection Pieces;
        }

        /// <summary>A road vehicle's perception: its consciousness, where the stops and traffic lights of its lane, the
        /// cones and the escape lanes it nears are perceived (an escape lane brakes it), and its overlay.</summary>
        private static void RoadPerception(MotorVehiclePieceCollection pieces)
        {
            pieces.perceptionPrefab.prefab.AddComponent<ConsciousnessController>();
            pieces.perceptionPrefab.prefab.AddComponent<DebugVehiclePerceptionController>();
        }

        /// <summary>A wheeled motor vehicle of kind T: root, physics (axles at the z given, front first), model with a
        /// cab and a diesel tank of the capacity given, added to the database's collections under the id.</summary>
        private static MotorPrefabs Motor<T>(VehiclePiecesCollection collection, int id, string name, float mass, Vector3 size, float wheelRadius, float tankCapacity, params float[] axlesZ)
            where T : BaseUserVehicle
        {
            var motor = new MotorPrefabs { Root = MotorRoot<T>(name), Physics = Physics(name + "Physics", mass, size, wheelRadius, axlesZ) };
            motor.Vpp = motor.Physics.GetComponent<VPVehicleController>();
            motor.Model = Model(name + "Model", motor.Physics, true);
            motor.Pieces = MotorCollection(id, name, motor.Root, motor.Physics, motor.Model, FuelTank(name + "FuelTank", tankCapacity));
            collection.MotorVehicles.Add(motor.Pieces);
            collection.UserVehicles.Add(UserCollection(id, name));
            return motor;
        }

        private static void Gears(VPVehicleController vpp, float finalDrive, float[] reverse, params float[] forward)
        {
            vpp.gearbox.forwardGearRatios = forward;
            vpp.gearbox.reverseGearRatios = reverse;
            vpp.differential.gearRatio = finalDrive;
        }

        private static void Brakes(VPVehicleController vpp, float brakeTorque, float handbrakeTorque, float rollingResistance)
        {
            vpp.brakes.maxBrakeTorque = brakeTorque;
            vpp.brakes.handbrakeTorque = handbrakeTorque;
            vpp.brakes.rollingResistance = rollingResistance;
        }

        /// <summary>The root of a motor vehicle: its user vehicle of kind T, the motor vehicle dynamics, the behaviour
        /// manager, the breakdown controller, the sensors, the speed control device, the force feedback and the braking
        /// of an emergency vehicle's area.</summary>
        private static GameObject MotorRoot<T>(string name) where T : BaseUserVehicle
        {
            var root = new GameObject(name);
            root.AddComponent<MotorVehicle>();
            root.AddComponent<T>();
            root.AddComponent<UserVehicleBehaviourManager>();
            root.AddComponent<BreakdownController>();
            root.AddComponent<SensorController>();
            root.AddComponent<VehicleDynamics.SpeedControlDevice>();
            root.AddComponent<MotorVehicleRootValidator>();
            root.AddComponent<ForcefeedbackHardwareConnection>();
            root.AddComponent<BrakingAreaForce>();
            Behaviours(root, root.AddComponent<VehicleInZoneVehicleBehaviour>());
            return root;
        }

        /// <summary>The behaviours the root's behaviour manager runs.</summary>
        private static void Behaviours(GameObject root, params BaseUserVehicleBehaviour[] behaviours)
        {
            var container = root.GetComponent<UserVehicleBehaviourManager>().GetType()
                .GetField("container", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(root.GetComponent<UserVehicleBehaviourManager>());
            Set(container, "behavioursList", behaviours);
        }

        private static GameObject TrailerRoot(string name)
        {
            var root = new GameObject(name);
            root.AddComponent<Trailer>();
            root.AddComponent<UserVehicleTrailer>();
            root.AddComponent<UserVehicleBehaviourManager>();
            return root;
        }

        /// <summary>The physics of a wheeled vehicle: a rigidbody with its Vehicle Physics Pro controller, its body
        /// collider, the air drag and one axle of wheels at each z given (front first).</summary>
        private static GameObject Physics(string name, float mass, Vector3 size, float wheelRadius, params float[] axlesZ)
        {
            return Physics<VPVehicleController>(name, mass, size, wheelRadius, axlesZ);
        }

        private static GameObject Physics<T>(string name, float mass, Vector3 size, float wheelRadius, params float[] axlesZ) where T : VehicleBase
        {
            // The user vehicle's body is tagged "Player" (what the scenery's zones and the exercise's scripts look for).
            var physics = new GameObject(name) { tag = "Player" };
            physics.AddComponent<Rigidbody>().mass = mass;
            var vehicle = physics.AddComponent<T>();
            var body = physics.AddComponent<BoxCollider>();
            body.size = size;
            body.center = new Vector3(0f, size.y * 0.5f, 0f);
            physics.AddComponent<VehicleDragForce>();

            var integration = physics.AddComponent<VPPIntegration>();
            integration.vehicle = vehicle;
            for (int axle = 0; axle < axlesZ.Length; axle++)
            {
                var physicAxle = new VPPIntegration.AxlePhysicIntegration { axleIndex = axle };
                Set(physicAxle, "leftWheelCollider", Wheel(physics, "Wheel" + axle + "L", new Vector3(-size.x * 0.4f, wheelRadius, axlesZ[axle]), wheelRadius));
                Set(physicAxle, "rightWheelCollider", Wheel(physics, "Wheel" + axle + "R", new Vector3(size.x * 0.4f, wheelRadius, axlesZ[axle]), wheelRadius));
                integration.axlesIntegrationList.Add(physicAxle);
            }

            return physics;
        }

        private static VPWheelCollider Wheel(GameObject physics, string name, Vector3 position, float radius)
        {
            var wheel = new GameObject(name);
            wheel.transform.SetParent(physics.transform, false);
            wheel.transform.localPosition = position;
            var collider = wheel.AddComponent<VPWheelCollider>();
            collider.radius = radius;
            return collider;
        }

        private static void EngineSettings(VPVehicleController vpp, float idleRpm, float maxRpm, float torque, float inertia, float idleFuelRate)
        {
            vpp.engine.idleRpm = idleRpm;
            vpp.engine.maxRpm = maxRpm;
            vpp.engine.peakRpmTorque = torque;
            vpp.engine.frictionTorque = torque * 0.08f;
            vpp.engine.inertia = inertia;
            vpp.engine.stallRpm = idleRpm * 0.5f;
            vpp.engine.idleFuelRate = idleFuelRate;
            vpp.clutch.maxTorqueTransfer = torque * 1.5f;
        }

        /// <summary>The 3D model: the body (a skinned mesh with its paint and, for a cab, glass), a wheel model for
        /// each physic wheel, and the descriptors of the mesh, wheels, glass and plates.</summary>
        private static GameObject Model(string name, GameObject physics, bool withCab)
        {
            var model = new GameObject(name);
            var body = new GameObject("Body");
            body.transform.SetParent(model.transform, false);
            var mesh = body.AddComponent<SkinnedMeshRenderer>();
            var materials = new List<Material> { new Material(Shader.Find("Standard")) { name = "Paint" }, new Material(Shader.Find("Standard")) { name = "Lights" } };
            if (withCab)
            {
                materials.Add(new Material(Shader.Find("SMK/Vehicles/GlassInterior")) { name = "Glass" });
            }

            mesh.sharedMaterials = materials.ToArray();
            model.AddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = mesh;

            var wheels = model.AddComponent<WheelsDescriptor>();
            var axles = new List<WheelsDescriptor.Axle>();
            foreach (var physicAxle in physics.GetComponent<VPPIntegration>().axlesIntegrationList)
            {
                axles.Add(new WheelsDescriptor.Axle
                {
                    index = physicAxle.axleIndex,
                    leftWheel = WheelModel(model, physicAxle.LeftWheelCollider),
                    rightWheel = WheelModel(model, physicAxle.RightWheelCollider)
                });
            }

            wheels.axles = axles.ToArray();

            if (withCab)
            {
                model.AddComponent<GlassDescriptor>().GlassRenderTextures.Add(new RenderTexture(256, 256, 0) { name = name + "Glass" });
                var plate = new GameObject("Plate");
                var pivot = new GameObject("PlatePivot");
                pivot.transform.SetParent(model.transform, false);
                var plates = model.AddComponent<PlateDescriptor>();
                plates.PlatePrefab = plate;
                plates.PlatePivots = new[] { pivot.transform };
            }

            return model;
        }

        private static WheelsDescriptor.WheelDescriptor WheelModel(GameObject model, VPWheelCollider physicWheel)
        {
            var wheel = Child(model, physicWheel.name + "Model", physicWheel.transform.localPosition);
            Child(wheel.gameObject, "Tyre", Vector3.zero);
            return new WheelsDescriptor.WheelDescriptor { wheel = wheel };
        }

        /// <summary>The light set of a vehicle: one light of each kind, and the lights material of its body; with beacons,
        /// as many rotating lights (and rear emergency lights).</summary>
        private static GameObject Lights(string name, int beacons = 0)
        {
            var lights = new GameObject(name);
            var descriptor = lights.AddComponent<VehicleLightsDescriptor>();
            descriptor.materialNames = new[] { "Lights" };
            Light[] One(string kind) => new[] { Child(lights, kind, Vector3.zero).gameObject.AddComponent<Light>() };
            descriptor.positionLights = One("Position");
            descriptor.beamLights = One("DippedBeam");
            descriptor.fullBeamLights = One("FullBeam");
            descriptor.rearFogLights = One("RearFog");
            descriptor.frontFogLights = One("FrontFog");
            descriptor.leftBlinkerLights = One("LeftBlinker");
            descriptor.rightBlinkerLights = One("RightBlinker");
            descriptor.rearGearLights = One("Reverse");
            descriptor.brakeLights = One("Brake");
            descriptor.rearEmergencyLights = Enumerable.Range(0, beacons).SelectMany(i => One("RearEmergency" + i)).ToArray();
            descriptor.rotatingLights = Enumerable.Range(0, beacons).SelectMany(i => One("Rotating" + i)).ToArray();
            descriptor.frontWorkLights = new Light[0];
            descriptor.backWorkLights = new Light[0];
            return lights;
        }

        /// <summary>The light set of a motor vehicle: spawned on the network beside its model, whose copy on the
        /// instructor's station it joins and lights as the trainee's (VehicleLightsSync).</summary>
        private static GameObject MotorLights(string name, int beacons = 0)
        {
            var lights = Lights(name, beacons);
            lights.AddComponent<UnityEngine.Networking.NetworkIdentity>();
            NetSyncs(lights, typeof(VehicleLightsSync));
            Resources.Load<GameObject>("NetworkManager").GetComponent<UnityEngine.Networking.NetworkManager>().spawnPrefabs.Add(lights);
            return lights;
        }

        /// <summary>A diesel fuel tank of the given capacity, full.</summary>
        private static GameObject FuelTank(string name, float capacity)
        {
            var tank = new GameObject(name);
            var fuelTank = tank.AddComponent<VehicleDynamics.FuelTank>();
            Set(fuelTank, "fuel", Diesel());
            Set(fuelTank, "capacity", capacity);
            Set(fuelTank, "quantity", capacity);
            Set(fuelTank, "fineRate", 0.5f);
            Set(fuelTank, "reserveRate", 0.1f);
            return tank;
        }

        /// <summary>The Fuel asset of diesel: density (kg/l), stoichiometric air-fuel ratio and CO2 (kg/l).</summary>
        private static Fuel Diesel()
        {
            var diesel = ScriptableObject.CreateInstance<Fuel>();
            diesel.name = "Diesel";
            Set(diesel, "density", 0.832f);
            Set(diesel, "airFuelRatio", 14.5f);
            Set(diesel, "co2", 2.64f);
            return diesel;
        }

        private static GameObject Cargo(string name, float maxLoad, Vector3 center, Vector3 halfSize)
        {
            var cargo = new GameObject(name);
            var manager = cargo.AddComponent<CargoManager>();
            Set(manager, "maxLoadInKg", maxLoad);
            Set(manager, "cargoSpaceCenter", center);
            Set(manager, "cargoSpaceHalfSize", halfSize);
            return cargo;
        }

        /// <summary>A coupling point: the behind joint of a vehicle (a fifth wheel or a hitch) or the front joint of a
        /// trailer.</summary>
        private static GameObject Joint(string name, JointDescriptor.Position position, Vector3 point)
        {
            var joint = new GameObject(name);
            var pointObject = new GameObject("JointPosition");
            pointObject.transform.SetParent(joint.transform, false);
            pointObject.transform.localPosition = point;
            var descriptor = joint.AddComponent<JointDescriptor>();
            descriptor.pos = position;
            descriptor.jointPosition = pointObject.transform;
            return joint;
        }

        /// <summary>The pieces of a motor vehicle: the root, physics, model (a networked object) and fuel tank given, and
        /// the perception, windshield and driving camera pivot every motor vehicle has.</summary>
        private static MotorVehiclePieceCollection MotorCollection(int id, string name, GameObject root, GameObject physics, GameObject model, GameObject fuelTank)
        {
            var perception = new GameObject(name + "Perception");
            perception.AddComponent<VehiclePerceptionController>();
            var windshield = new GameObject(name + "Windshield");
            windshield.AddComponent<WindshieldManager>();
            var cameraPivot = new GameObject(name + "CameraPivot");
            cameraPivot.AddComponent<CameraPivotDescritor>();
            // The model is spawned on the network, where the instructor's station sees it move; its syncs copy its
            // glass and optional objects to the instructor's copy.
            model.AddComponent<UnityEngine.Networking.NetworkIdentity>();
            model.AddComponent<UnityEngine.Networking.NetworkTransform>();
            Resources.Load<GameObject>("NetworkManager").GetComponent<UnityEngine.Networking.NetworkManager>().spawnPrefabs.Add(model);
            NetSyncs(model, typeof(VehicleGlassSync), typeof(VehicleOptionalSync));

            return new MotorVehiclePieceCollection
            {
                id = id,
                name = name,
                rootPrefab = Piece(root),
                physicsPrefab = Piece(physics),
                model3DPrefab = Piece(model),
                cargoPrefab = None(),
                behindJointPrefab = None(),
                lightsPrefab = None(),
                fuelTankPrefab = fuelTank == null ? None() : Piece(fuelTank),
                perceptionPrefab = Piece(perception),
                cameraPivotPrefab = Piece(cameraPivot),
                rearviewPivotsPrefab = None(),
                windshieldPrefab = Piece(windshield),
                piDrivingCameraPivotPrefab = None(),
                gadget0Prefab = None(),
                gadget1Prefab = None(),
                serializedSettings = new SerializedSettings { canStall = true }
            };
        }

        /// <summary>The pieces shared by the whole vehicle: the pivots of the external cameras.</summary>
        private static UserVehiclePieceCollection UserCollection(int id, string name)
        {
            return new UserVehiclePieceCollection
            {
                id = id,
                name = name,
                externalCameraPivotsPrefab = Piece(new GameObject(name + "ExternalCameraPivots"))
            };
        }

        /// <summary>Adds to a networked piece each sync (NetAuthorityBehaviour) whose own check finds what it syncs there.</summary>
        internal static void NetSyncs(GameObject piece, params Type[] syncs)
        {
            foreach (var type in syncs)
            {
                var sync = piece.AddComponent(type);
                if ((bool)type.GetMethod("ShouldAddBehaviour", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, null))
                {
                    type.GetMethod("AddBehaviourToGameObject", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sync, null);
                }
                else
                {
                    UnityEngine.Object.DestroyImmediate(sync);
                }
            }
        }

        private static VehiclePiece Piece(GameObject prefab)
        {
            return new VehiclePiece { prefab = prefab, instantiateFrom = VehiclePiece.InstantiateFrom.Prefab };
        }

        private static VehiclePiece None()
        {
            return new VehiclePiece { instantiateFrom = VehiclePiece.InstantiateFrom.None };
        }

        #endregion

        #region Sceneries

        /// <summary>The spawn points of the sceneries (where an exercise's SPAWN_POINT puts the vehicle) and their
        /// movable props.</summary>
        private static void AddSpawnPoints(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "Testland")
            {
                return;
            }

            SpawnPoint(scene.name, 1, new Vector3(0f, 0f, 0f), 0f);
            SpawnPoint(scene.name, 2, new Vector3(200f, 0f, 50f), 90f);
            SpawnPoint(scene.name, 3, new Vector3(-200f, 0f, 0f), 0f);
            SpawnPoint(scene.name, 4, new Vector3(-260f, 0f, 0f), 0f);
            SpawnPoint(scene.name, 5, new Vector3(9.6f, 0f, 30f), 270f);

            // A course cone ahead of spawn point 2.
            var cone = new GameObject(scene.name + "Cone");
            cone.transform.position = new Vector3(212f, 0f, 50f);
            cone.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.7f, 0.4f);
            cone.GetComponent<BoxCollider>().center = new Vector3(0f, 0.35f, 0f);
            cone.GetComponent<BoxCollider>().isTrigger = true;
            cone.AddComponent<Rigidbody>().isKinematic = true;
            cone.AddComponent<ConeInteraction>();
            cone.AddComponent<MultiTag>().AddTag(Tags.SceneInjectable);
            cone.GetComponent<MultiTag>().AddTag(Tags.Cone);
            cone.AddComponent<RigidBodyObservable>();

            // A shed over spawn point 3: no weather particles under its roof.
            var roof = new GameObject(scene.name + "ShedRoof") { tag = "NO_WEATHER_PARTICLE_ZONE" };
            roof.transform.position = new Vector3(-200f, 6f, 0f);
            roof.AddComponent<BoxCollider>().size = new Vector3(20f, 0.5f, 30f);

            // A movable prop of the course (put back where it was when the vehicle respawns), a load that a forklift at
            // spawn point 5 faces.
            var pallet = new GameObject(scene.name + "Pallet");
            pallet.transform.position = new Vector3(6f, 0f, 30f);
            pallet.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.15f, 0.8f);
            pallet.AddComponent<Rigidbody>().mass = 25f;
            pallet.AddComponent<StatefulGODescriptor>();
        }

        private static void SpawnPoint(string scenery, int index, Vector3 position, float heading)
        {
            var point = new GameObject(scenery + "SpawnPoint" + index);
            point.transform.position = position;
            point.transform.rotation = Quaternion.Euler(0f, heading, 0f);
            point.AddComponent<SpawnPointDescriptor>().index = index;
        }

        #endregion
    }
}
