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
using VehicleDynamics.Sensor;
using VehicleFactory;
using VehiclePhysics;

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
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }

            SceneManager.sceneLoaded -= AddSpawnPoints;
            SceneManager.sceneLoaded += AddSpawnPoints;
        }

        #region Vehicle kinds

        /// <summary>MERCEDES_ACTROS_TRAILER: a two-axle tractor unit (manual 12-speed gearbox) towing a three-axle
        /// semi-trailer that carries the exercise's load.</summary>
        private static void TruckWithSemiTrailer(VehiclePiecesCollection collection, int id)
        {
            var physics = Physics("ActrosPhysics", 8000f, new Vector3(2.5f, 3.8f, 6.0f), 0.52f, 1.8f, -1.8f);
            var vpp = physics.GetComponent<VPVehicleController>();
            EngineSettings(vpp, idleRpm: 600f, maxRpm: 2100f, torque: 2000f, inertia: 2.5f, idleFuelRate: 0.6f);
            vpp.clutch.maxTorqueTransfer = 3000f;
            vpp.gearbox.forwardGearRatios = new[] { 14.9f, 11.6f, 9.0f, 7.0f, 5.4f, 4.2f, 3.3f, 2.6f, 2.0f, 1.6f, 1.27f, 1.0f };
            vpp.gearbox.reverseGearRatios = new[] { 14.0f };
            vpp.differential.gearRatio = 2.53f;
            vpp.brakes.maxBrakeTorque = 12000f;
            vpp.brakes.handbrakeTorque = 15000f;
            vpp.brakes.rollingResistance = 0.007f;
            vpp.maxSteerAngle = 40f;

            var root = MotorRoot<UserVehicleMotor>("Actros");
            var fifthWheel = root.AddComponent<FifthWheel>();
            Set(root.GetComponent<MotorVehicle>(), "fifthWheel", fifthWheel);

            var motor = MotorCollection(id, "Actros", root, physics, Model("ActrosModel", physics, true), FuelTank("ActrosFuelTank", 400f));
            motor.behindJointPrefab = Piece(Joint("ActrosFifthWheel", JointDescriptor.Position.Behind, new Vector3(0f, 1.2f, -1.0f)));
            collection.MotorVehicles.Add(motor);
            collection.UserVehicles.Add(UserCollection(id, "Actros"));

            var trailerPhysics = Physics("SemiTrailerPhysics", 7000f, new Vector3(2.5f, 4.0f, 13.6f), 0.5f, -3.5f, -4.8f, -6.1f);
            trailerPhysics.GetComponent<VPVehicleController>().brakes.rollingResistance = 0.007f;
            var trailer = new TrailerPieceCollection { id = id, name = "SemiTrailer" };
            trailer.rootPrefab = Piece(TrailerRoot("SemiTrailer"));
            trailer.physicsPrefab = Piece(trailerPhysics);
            trailer.model3DPrefab = Piece(Model("SemiTrailerModel", trailerPhysics, false));
            trailer.cargoPrefab = Piece(Cargo("SemiTrailerCargo", 24000f, new Vector3(0f, 2.0f, 0f), new Vector3(1.2f, 1.2f, 6.5f)));
            trailer.frontJointPrefab = Piece(Joint("SemiTrailerKingpin", JointDescriptor.Position.Front, new Vector3(0f, 1.2f, 5.5f)));
            trailer.behindJointPrefab = None();
            trailer.lightsPrefab = None();
            trailer.serializedSettings = new SerializedSettings { CargoSettings = new CargoSettings { hasCargo = true }, hasGearbox = false };
            collection.Trailers.Add(trailer);
        }

        #endregion

        #region Pieces

        /// <summary>The root of a motor vehicle: its user vehicle of kind T, the motor vehicle dynamics, the behaviour
        /// manager, the breakdown controller, the sensors and the speed control device.</summary>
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
            return root;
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
            var physics = new GameObject(name);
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
            var materials = new List<Material> { new Material(Shader.Find("Standard")) { name = "Paint" } };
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
            var wheel = new GameObject(physicWheel.name + "Model");
            wheel.transform.SetParent(model.transform, false);
            wheel.transform.localPosition = physicWheel.transform.localPosition;
            return new WheelsDescriptor.WheelDescriptor { wheel = wheel.transform };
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

        /// <summary>The pieces of a motor vehicle: the root, physics, model and fuel tank given, and the perception,
        /// windshield and driving camera pivot every motor vehicle has.</summary>
        private static MotorVehiclePieceCollection MotorCollection(int id, string name, GameObject root, GameObject physics, GameObject model, GameObject fuelTank)
        {
            var perception = new GameObject(name + "Perception");
            perception.AddComponent<VehiclePerceptionController>();
            var windshield = new GameObject(name + "Windshield");
            windshield.AddComponent<WindshieldManager>();
            var cameraPivot = new GameObject(name + "CameraPivot");
            cameraPivot.AddComponent<CameraPivotDescritor>();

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

        /// <summary>The spawn points of the sceneries: where an exercise's SPAWN_POINT puts the vehicle.</summary>
        private static void AddSpawnPoints(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "Testland")
            {
                return;
            }

            SpawnPoint(scene.name, 1, new Vector3(0f, 0f, 0f), 0f);
            SpawnPoint(scene.name, 2, new Vector3(200f, 0f, 50f), 90f);
        }

        private static void SpawnPoint(string scenery, int index, Vector3 position, float heading)
        {
            var point = new GameObject(scenery + "SpawnPoint" + index);
            point.transform.position = position;
            point.transform.rotation = Quaternion.Euler(0f, heading, 0f);
            point.AddComponent<SpawnPointDescriptor>().index = index;
        }

        #endregion

        private static void Set(object target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }

            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
