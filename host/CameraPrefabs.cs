using System;
using System.Linq;
using Core.CullingSystem;
using Core.CullingSystem.Behaviours;
using HutongGames.PlayMaker;
using Perception;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VehicleFactory;
using StandInEngine = UnityEngine.StandIn.Engine;
using static Host.Fields;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// The cameras' Unity assets in their plainest working form: the screens of the product (three screens, the centre
    /// one on the main display, the HUD on the centre one; one for both eyes in VR), the trainee's logic camera (its
    /// behaviours' FSM: the camera hangs from its pivot, or flies free in 3D or 2D; the rain's splash camera), the cameras of its environment and
    /// global layers, the instructor's screen of camera buttons, the logic camera settings (driving: three cameras over the three screens; external and VR: one)
    /// and camera behaviours, the mirrors' camera and their configurations (Resources/RearviewsConfigurations), the VR
    /// tracked devices (Resources/TrackedDevices); on the vehicles the head of the driving camera pivot (its Pivot), the
    /// external camera pivots, the two side mirrors with their glasses, selection meshes and blind spot panel, the
    /// blind spot sensor points and the steering wheel that the VR calibration places; in Testland the scenery's data, a
    /// tunnel, lampposts with culling spheres, trees and a snow surface.
    /// </summary>
    public static class CameraPrefabs
    {
        /// <summary>The project's layer of the trees (the legacy tree culling looks for it).</summary>
        public const int VegetationLayer = 20;

        private const string UnlitShader = "CustomShaders/DefaultUnlit";

        public static void Build(SimulatorInstaller installer, VehiclePiecesCollection vehicles)
        {
            LayerMask.SetLayerName(VegetationLayer, "G_Vegetation");
            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                installer.EnvironmentCameraPrefab = LayerCamera("EnvironmentCamera", true);
                installer.GlobalCameraPrefab = LayerCamera("GlobalCamera", false);
                installer.LogicCameraPrefab = LogicCamera();
                installer.CameraSettings = Settings();
                installer.CameraBehaviours = Enum.GetValues(typeof(CAMERA_BEHAVIOUR)).Cast<CAMERA_BEHAVIOUR>().Select(Behaviour).ToArray();
                installer.RearviewCameraPrefab = RearviewCamera();
                Resources.Register("RearviewsConfigurations", RearviewsConfiguration());
                TrackedDevices();
                InstructorScreen();

                var canvas = RearviewCanvas();
                foreach (var motor in vehicles.MotorVehicles)
                {
                    DrivingPivot(motor);
                    PIDrivingPivot(motor);
                    Mirrors(motor, canvas);
                    BlindSpotPoints(motor.perceptionPrefab.prefab, Size(motor));
                    ParkingPoints(motor.perceptionPrefab.prefab, Size(motor));
                    SteeringWheel(motor.model3DPrefab.prefab, Size(motor));
                    Networked(motor.model3DPrefab.prefab);
                }

                foreach (var user in vehicles.UserVehicles)
                {
                    ExternalPivots(user.externalCameraPivotsPrefab.prefab, Size(vehicles.MotorVehicles.First(m => m.id == user.id)));
                }
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }

            SceneManager.sceneLoaded -= AddScenery;
            SceneManager.sceneLoaded += AddScenery;
        }

        /// <summary>
        /// The screens of the product (ProductModel.ScreenConfigurations and its VR one) and the screens the HUD spreads
        /// over (HudPositionConfiguration and its VR one).
        /// </summary>
        public static void BuildScreens(IConfiguration configuration)
        {
            var screens = ScriptableObject.CreateInstance<ScreensConfiguration>();
            screens.screens.Add(Screen(ScreenConfiguration.ScreenPosition.Left, 1));
            screens.screens.Add(Screen(ScreenConfiguration.ScreenPosition.Center, 0));
            screens.screens.Add(Screen(ScreenConfiguration.ScreenPosition.Right, 2));
            Resources.Register(configuration.ProductModel.ScreenConfigurations, screens);
            var vrScreens = ScriptableObject.CreateInstance<ScreensConfiguration>();
            vrScreens.screens.Add(Screen(ScreenConfiguration.ScreenPosition.Eyes, 0));
            Resources.Register(configuration.ProductModel.ScreenConfigurationsVR, vrScreens);

            var hud = ScriptableObject.CreateInstance<HudScreenConfiguration>();
            hud.hudPositions.Add(ScreenConfiguration.ScreenPosition.Center);
            Resources.Register(configuration.ProductModel.HudPositionConfiguration, hud);
            var vrHud = ScriptableObject.CreateInstance<HudScreenConfiguration>();
            vrHud.hudPositions.Add(ScreenConfiguration.ScreenPosition.Eyes);
            Resources.Register(configuration.ProductModel.HudPositionConfigurationVR, vrHud);
        }

        private static ScreenConfiguration Screen(ScreenConfiguration.ScreenPosition position, int display)
        {
            return new ScreenConfiguration { screenPosition = position, displayIndex = display, resolution = new Vector2(1920, 1080) };
        }

        #region Logic camera

        /// <summary>
        /// The logic camera: its FSM has a state for each behaviour, entered on the event of the behaviour's name; the
        /// camera system hangs the camera from the behaviour's pivot, so that the states of the pivot behaviours (driver,
        /// parent, follow...) only hold it there; FREE flies it in 3D, and the 2D mode signal flies it in 2D.
        /// </summary>
        private static GameObject LogicCamera()
        {
            var camera = new GameObject("LogicCamera");
            var fsm = camera.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "LogicCamera";
            fsm.Variables.Add(new FsmGameObject("BehaviourTarget"));
            fsm.Variables.Add(new FsmGameObject("BehaviourPivot"));
            fsm.Variables.Add(new FsmObject("BehaviourData"));
            fsm.Variables.Add(new FsmBool("EnableInputs") { Value = true });
            fsm.Variables.Add(new FsmBool("EnableBehaviours") { Value = true });
            fsm.AddState("Idle");
            foreach (CAMERA_BEHAVIOUR behaviour in Enum.GetValues(typeof(CAMERA_BEHAVIOUR)))
            {
                if (behaviour == CAMERA_BEHAVIOUR.FREE)
                {
                    fsm.AddState(behaviour.ToString(), new Fly3DCameraAction { To2DStateEvent = FsmEvent.GetFsmEvent("TO_2D") });
                }
                else
                {
                    fsm.AddState(behaviour.ToString());
                }

                fsm.AddGlobalTransition(behaviour.ToString(), behaviour.ToString());
            }

            fsm.AddState("FREE_2D", new Fly2DCameraAction { To3DStateEvent = FsmEvent.GetFsmEvent("TO_3D") });
            fsm.AddTransition(CAMERA_BEHAVIOUR.FREE.ToString(), "TO_2D", "FREE_2D");
            fsm.AddTransition("FREE_2D", "TO_3D", CAMERA_BEHAVIOUR.FREE.ToString());
            camera.AddComponent<FsmInjector>();

            var body = camera.AddComponent<SphereCollider>();
            body.radius = 0.2f;
            body.isTrigger = true;
            camera.AddComponent<CameraPerceptionController>();
            new GameObject("Cameras").transform.SetParent(camera.transform, false);
            new GameObject("Canvas").AddComponent<Canvas>().transform.SetParent(camera.transform, false);
            var vrHud = new GameObject("VRHudCamera").AddComponent<Camera>();
            vrHud.cullingMask = LayerMask.GetMask("UI");
            vrHud.transform.SetParent(camera.transform, false);
            new GameObject("HudPivot").transform.SetParent(vrHud.transform, false);
            Set(camera.AddComponent<LogicCamera>(), "_VRHudCameraForBothEyes", vrHud);
            RainSplashes(camera);
            return camera;
        }

        /// <summary>
        /// The rain's splashes around the view (RainDepthCamera): a camera looking down from its offset over the logic
        /// camera, which it keeps to, renders the depth below into its render texture (cleared to far depth); the
        /// splashes are emitted where that depth meets something.
        /// </summary>
        private static void RainSplashes(GameObject logicCamera)
        {
            var rain = Part(logicCamera, "RainDepthCamera");
            rain.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            var depth = new RenderTexture(64, 64, 24, RenderTextureFormat.RFloat) { name = "RainDepth" };
            var camera = rain.AddComponent<Camera>();
            camera.targetTexture = depth;
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.white;
            camera.cullingMask = LayerMask.GetMask("Default");
            camera.farClipPlane = 20f;
            var splashes = Part(rain, "RainSplashes").AddComponent<ParticleSystem>();
            splashes.simulationSpace = ParticleSystemSimulationSpace.World;
            splashes.startSize = 0.1f;
            splashes.startSpeed = 1f;
            splashes.startLifetime = 0.3f;
            var effect = rain.AddComponent<RainDepthCamera>();
            effect.m_RTexture = depth;
            effect.m_Splash_PSystem = splashes;
            effect.m_FollowObject = logicCamera.transform;
            effect.Offset = new Vector3(0f, 10f, 0f);
            effect.RandomColor1 = new Color(0.8f, 0.85f, 0.9f, 0.6f);
            effect.RandomColor2 = new Color(0.7f, 0.75f, 0.8f, 0.4f);
        }

        private static GameObject LayerCamera(string name, bool environment)
        {
            var camera = new GameObject(name);
            camera.AddComponent<Camera>();
            if (environment)
            {
                camera.AddComponent<UserBehavior>().enabled = false;
            }

            return camera;
        }

        /// <summary>
        /// The driving setting (three cameras, left to right, over the three screens, the sound listener on the centre
        /// one), the external one and the VR one (one camera each); each has the environment and the global layer.
        /// </summary>
        private static LogicCameraSetting[] Settings()
        {
            var distances = ScriptableObject.CreateInstance<CullingDistance>();
            distances.name = "DrivingCullingDistances";
            distances.cullingDistances = new[] { 10f, 25f, 50f, 100f, 200f, 400f, 800f };
            var environment = Layer("Environment", LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT, ~LayerMask.GetMask("UI"), 0.3f, 1000f, CameraClearFlags.Skybox);
            var global = Layer("Global", LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL, LayerMask.GetMask("UI"), 0.01f, 10f, CameraClearFlags.Depth);
            var all = new[] { ScreenConfiguration.ScreenPosition.Left, ScreenConfiguration.ScreenPosition.Center, ScreenConfiguration.ScreenPosition.Right };
            var center = new[] { ScreenConfiguration.ScreenPosition.Center };
            return new[]
            {
                Setting("Main", LOGIC_CAMERAS.MAIN, 180, all, distances, environment, global),
                Setting("External", LOGIC_CAMERAS.EXTERNAL, 60, center, distances, environment, global),
                Setting("VR", LOGIC_CAMERAS.VR, 110, new[] { ScreenConfiguration.ScreenPosition.Eyes }, distances, environment, global),
            };
        }

        private static LogicCameraSetting Setting(string id, LOGIC_CAMERAS type, int fieldOfView, ScreenConfiguration.ScreenPosition[] positions, CullingDistance distances, params LogicCameraLayer[] layers)
        {
            var setting = ScriptableObject.CreateInstance<LogicCameraSetting>();
            setting.name = id + "CameraSetting";
            setting.Id = id;
            setting.CameraType = type;
            setting.FieldOfView = fieldOfView;
            setting.NumberOfCameras = positions.Length;
            setting.IncludeAudioSource = true;
            setting.AudioSourcePosition = positions[positions.Length / 2];
            setting.PositionsToUse.AddRange(positions);
            setting.DistancesToUse.Add(distances);
            foreach (var layer in layers)
            {
                setting.CameraLayersWithNumber.Add(new LogicCameraSetting.CameraLayerNumberCameras
                {
                    layer = layer, numberOfCameras = positions.Length, positionsToOverride = new System.Collections.Generic.List<ScreenConfiguration.ScreenPosition>(), tag = string.Empty,
                });
            }

            return setting;
        }

        private static LogicCameraLayer Layer(string id, LOGIC_CAMERA_LAYER_TYPE type, int mask, float near, float far, CameraClearFlags clearFlags)
        {
            var layer = ScriptableObject.CreateInstance<LogicCameraLayer>();
            layer.name = id + "Layer";
            layer.Id = id;
            layer.LayerType = type;
            layer.LayersToRender = mask;
            layer.Near = near;
            layer.Far = far;
            layer.LowVisibilityFar = far / 4f;
            layer.ClearFlags = clearFlags;
            layer.RenderingPath = RenderingPath.UsePlayerSettings;
            layer.CullDistances = ScriptableObject.CreateInstance<LogicCameraLayerCullDistanceScriptable>();
            layer.LowVisibilityCullDistances = ScriptableObject.CreateInstance<LogicCameraLayerCullDistanceScriptable>();
            layer.LowVisibilityCullDistances.cullDistances[VegetationLayer] = far / 4f;
            return layer;
        }

        private static AbstractCameraBehaviourData Behaviour(CAMERA_BEHAVIOUR behaviour)
        {
            var data = ScriptableObject.CreateInstance<FollowTransformBehaviourData>();
            data.name = behaviour + "BehaviourData";
            data.Behaviour = behaviour;
            return data;
        }

        #endregion

        #region Instructor

        /// <summary>
        /// The instructor's in-game screen (InGamePIScreen): its camera buttons show on the instructor's panel (PI) the
        /// trainee's driving or next external camera, the instructor's own next external camera or the free camera, one
        /// shows the trainee's driving camera on the second monitor (PO), and a toggle clones the view on both.
        /// </summary>
        private static void InstructorScreen()
        {
            var screen = Resources.CreatePrefab("InGamePIScreen");
            screen.AddComponent<RectTransform>();
            screen.AddComponent<CanvasGroup>();
            screen.AddComponent<HSCR_InGamePIScreen>();
            CameraButton(screen, "StudentDrivingCamera", CAMERA_TYPES.DRIVING_CAMERA, true, APPLY_ON_CAMERA.PI_CAMERA);
            CameraButton(screen, "StudentExternalCamera", CAMERA_TYPES.EXTERNAL_CAMERA, true, APPLY_ON_CAMERA.PI_CAMERA);
            CameraButton(screen, "InstructorExternalCamera", CAMERA_TYPES.EXTERNAL_CAMERA, false, APPLY_ON_CAMERA.PI_CAMERA);
            CameraButton(screen, "FreeCamera", CAMERA_TYPES.FREE_CAMERA, false, APPLY_ON_CAMERA.PI_CAMERA);
            CameraButton(screen, "StudentDrivingCameraOnPO", CAMERA_TYPES.DRIVING_CAMERA, true, APPLY_ON_CAMERA.PO_CAMERA);
            var clone = CameraButton(screen, "CloneView", CAMERA_TYPES.DRIVING_CAMERA, false, APPLY_ON_CAMERA.BOTH);
            clone.IsCloneButton = true;
            UnityEngine.Object.DestroyImmediate(clone.GetComponent<Button>());
            clone.gameObject.AddComponent<Toggle>();
        }

        private static HDES_PI_CameraButton CameraButton(GameObject screen, string name, CAMERA_TYPES type, bool student, APPLY_ON_CAMERA applyOn)
        {
            var button = Child(screen, name, Vector3.zero).gameObject;
            button.AddComponent<RectTransform>();
            button.AddComponent<Button>();
            var descriptor = button.AddComponent<HDES_PI_CameraButton>();
            descriptor.CameraButtonType = type;
            descriptor.ShowStudentCamera = student;
            descriptor.ApplyOnCamera = applyOn;
            return descriptor;
        }

        #endregion

        #region Mirrors

        /// <summary>
        /// A mirror's camera: rendered by hand (the frame rate service), so not by the player loop.
        /// </summary>
        private static GameObject RearviewCamera()
        {
            var rearview = new GameObject("RearviewCamera");
            rearview.AddComponent<Camera>().enabled = false;
            rearview.AddComponent<RearviewCameras>();
            rearview.AddComponent<RearviewToFrameRateSubscriber>();
            return rearview;
        }

        /// <summary>
        /// The configuration of the side mirrors: what they render (all but the UI), their field of view, planes and frame rates.
        /// </summary>
        private static RearviewConfiguration RearviewsConfiguration()
        {
            var configuration = ScriptableObject.CreateInstance<RearviewConfiguration>();
            var side = new RearviewConfiguration.Sets();
            Set(side, "_configurationId", "Side");
            Set(side, "_cullingMask", (LayerMask)(~LayerMask.GetMask("UI")));
            Set(side, "_FOV", 30);
            Set(side, "_near", 0.3f);
            Set(side, "_far", 300f);
            Set(side, "_minFPSRequired", 18);
            Set(side, "_maxFPSRequired", 30);
            Set(side, "_cullDistances", new LogicCameraLayerCullDistances());
            Set(side, "_lowVisibilitycullDistances", new LogicCameraLayerCullDistances());
            configuration.SetsRearviews.Add(side);
            return configuration;
        }

        /// <summary>
        /// The panel a side mirror shows: the blind spot warning (and the lane one).
        /// </summary>
        private static GameObject RearviewCanvas()
        {
            var canvas = new GameObject("RearviewCanvas");
            canvas.AddComponent<Canvas>();
            var panel = new GameObject("RearviewPanel");
            panel.transform.SetParent(canvas.transform, false);
            var handler = panel.AddComponent<IG_RearviewPanelHandler>();
            handler.BlindSpotImage = Child(panel, "BlindSpotImage", Vector3.zero).gameObject.AddComponent<Image>();
            handler.LaneImage = Child(panel, "LaneImage", Vector3.zero).gameObject.AddComponent<Image>();
            return canvas;
        }

        /// <summary>
        /// The two side mirrors of a motor vehicle: their pivots (looking back beside the cab, each with its render
        /// texture and blind spot panel) and, on the model, their glasses showing those textures, their meshes (unlit,
        /// switched by side) and their selection highlights.
        /// </summary>
        private static void Mirrors(MotorVehiclePieceCollection motor, GameObject canvas)
        {
            Vector3 size = Size(motor);
            var pivots = new GameObject(motor.name + "RearviewPivots");
            var model = motor.model3DPrefab.prefab;
            var textures = model.AddComponent<VehicleRearviewsDescriptor>();
            var meshes = model.AddComponent<SelectionRearviewsDescriptor>();
            foreach (var right in new[] { false, true })
            {
                string side = right ? "Right" : "Left";
                var position = new Vector3((right ? 1f : -1f) * (size.x * 0.5f + 0.2f), size.y * 0.6f, size.z * 0.35f);
                var texture = new RenderTexture(512, 256, 16) { name = "RV_" + side };

                var descriptor = Child(pivots, "Rearview" + side, position).gameObject.AddComponent<RearviewDescriptor>();
                descriptor.transform.localRotation = Quaternion.Euler(0f, right ? 170f : 190f, 0f);
                Set(descriptor, "descriptionKey", "rearview_" + side.ToLowerInvariant());
                Set(descriptor, "idConfig", "Side");
                Set(descriptor, "idOrder", right ? 1 : 0);
                Set(descriptor, "hasCanvas", true);
                Set(descriptor, "canvasPrefab", canvas);
                Set(descriptor, "isRightRearview", right);
                descriptor.targetRenderTexture = new RenderTexture(512, 256, 16) { name = texture.name };

                textures.rearviews.Add(texture);
                var glass = Child(model, side + "MirrorGlass", position).gameObject.AddComponent<MeshRenderer>();
                glass.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = texture.name + "_Glass", mainTexture = texture } };
                textures.rearviewsRenderers.Add(glass);

                var mirror = Child(model, side + "Mirror", position).gameObject.AddComponent<SkinnedMeshRenderer>();
                mirror.sharedMaterials = new[] { new Material(Shader.Find(UnlitShader)) { name = side + "MirrorUnlit" } };
                meshes.rearviewsObjects.Add(mirror);
                var selection = Child(model, "Selection_Rearview" + side, position).gameObject;
                selection.AddComponent<SkinnedMeshRenderer>();
                selection.SetActive(false);
                meshes.selectionRearviews.Add(selection.GetComponent<SkinnedMeshRenderer>());
            }

            motor.rearviewPivotsPrefab = new VehiclePiece { prefab = pivots, instantiateFrom = VehiclePiece.InstantiateFrom.Prefab };
        }

        /// <summary>
        /// The blind spot sensor's points: one on each side of the vehicle, at the cab and behind it.
        /// </summary>
        private static void BlindSpotPoints(GameObject perception, Vector3 size)
        {
            var left = new Transform[2];
            var right = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                float z = size.z * (i == 0 ? 0.25f : -0.25f);
                left[i] = Child(perception, "LeftBlindSpot" + i, new Vector3(-size.x * 0.5f - 0.05f, 1f, z));
                right[i] = Child(perception, "RightBlindSpot" + i, new Vector3(size.x * 0.5f + 0.05f, 1f, z));
            }

            Set(perception.GetComponent<VehiclePerceptionController>(), "leftBlindSpotPoints", left);
            Set(perception.GetComponent<VehiclePerceptionController>(), "rightBlindSpotPoints", right);
        }

        /// <summary>The parking sensor's points: at the back of the vehicle, left and right, looking backwards.</summary>
        private static void ParkingPoints(GameObject perception, Vector3 size)
        {
            foreach (var side in new[] { "left", "right" })
            {
                var point = Child(perception, side + "ParkingPoint", new Vector3(size.x * (side == "left" ? -0.25f : 0.25f), 0.5f, -size.z * 0.5f - 0.05f));
                point.localRotation = Quaternion.Euler(0f, 180f, 0f);
                Set(perception.GetComponent<VehiclePerceptionController>(), side + "ParkingPoint", point);
            }
        }

        #endregion

        #region Pivots

        /// <summary>
        /// The head of the driving camera pivot (its first child, which the replay records) is where the driver's eyes
        /// are: the driving pivot, on the left of the cab, forward and high. A pivot the vehicle already has is kept.
        /// </summary>
        private static void DrivingPivot(MotorVehiclePieceCollection motor)
        {
            var pivot = motor.cameraPivotPrefab.prefab;
            if (pivot == null || pivot.GetComponentInChildren<Pivot>(true) != null)
            {
                return;
            }

            Transform head = pivot.transform.childCount > 0 ? pivot.transform.GetChild(0) : Child(pivot, pivot.name + "Head", Vector3.zero);
            Vector3 size = Size(motor);
            head.localPosition = new Vector3(-size.x * 0.2f, size.y * 0.8f, size.z * 0.3f);
            head.gameObject.AddComponent<Pivot>().Pivots.Add(new PivotTypeIsUsed(PIVOT_TYPE.DRIVING, true));
        }

        /// <summary>
        /// The instructor's view of the driver (PICameraPivotDescritor): on the networked model, so that the instructor's
        /// copy of the model carries it, its head where the driving pivot's head is.
        /// </summary>
        private static void PIDrivingPivot(MotorVehiclePieceCollection motor)
        {
            var driving = motor.cameraPivotPrefab.prefab == null ? null : motor.cameraPivotPrefab.prefab.GetComponentInChildren<Pivot>(true);
            var model = motor.model3DPrefab.prefab;
            if (driving == null || model.GetComponentInChildren<PICameraPivotDescritor>(true) != null)
            {
                return;
            }

            var pivot = Child(model, model.name + "PIDrivingCameraPivot", Vector3.zero).gameObject;
            pivot.AddComponent<PICameraPivotDescritor>();
            var head = Child(pivot, pivot.name + "Head", driving.transform.localPosition);
            head.localRotation = driving.transform.localRotation;
            head.gameObject.AddComponent<Pivot>().Pivots.Add(new PivotTypeIsUsed(PIVOT_TYPE.DRIVING, true));
        }

        /// <summary>
        /// The external cameras 1-8 (Camera_ExternalCam1-8): behind, ahead, on each side and at each corner of the
        /// vehicle, looking at it; shared over the network.
        /// </summary>
        private static void ExternalPivots(GameObject pivots, Vector3 size)
        {
            float back = size.z * 0.5f + 8f;
            float up = size.y + 2f;
            float corner = back * 0.7f;
            var places = new[]
            {
                ("Behind", new Vector3(0f, up, -back), 0f),
                ("Ahead", new Vector3(0f, up, back), 180f),
                ("Left", new Vector3(-back, up, 0f), 90f),
                ("Right", new Vector3(back, up, 0f), -90f),
                ("BehindLeft", new Vector3(-corner, up, -corner), 45f),
                ("BehindRight", new Vector3(corner, up, -corner), -45f),
                ("AheadLeft", new Vector3(-corner, up, corner), 135f),
                ("AheadRight", new Vector3(corner, up, corner), -135f),
            };
            foreach (var (name, position, heading) in places)
            {
                var external = Child(pivots, "External" + name, position);
                external.localRotation = Quaternion.Euler(10f, heading, 0f);
                external.gameObject.AddComponent<Pivot>().Pivots.Add(new PivotTypeIsUsed(PIVOT_TYPE.EXTERNAL, true));
            }

            Networked(pivots);
        }

        /// <summary>A networked object that follows its vehicle, one of the network manager's spawnable prefabs.</summary>
        private static void Networked(GameObject shared)
        {
            if (shared.GetComponent<NetworkIdentity>() == null)
            {
                shared.AddComponent<NetworkIdentity>();
            }

            if (shared.GetComponent<NetworkTransform>() == null)
            {
                shared.AddComponent<NetworkTransform>();
            }

            var spawnable = Resources.Load<GameObject>("NetworkManager").GetComponent<NetworkManager>().spawnPrefabs;
            if (!spawnable.Contains(shared))
            {
                spawnable.Add(shared);
            }
        }

        /// <summary>The size of the vehicle's body (its physics' box).</summary>
        private static Vector3 Size(MotorVehiclePieceCollection motor)
        {
            var body = motor.physicsPrefab.prefab.GetComponentInChildren<BoxCollider>(true);
            return body == null ? new Vector3(2f, 1.5f, 4f) : body.size;
        }

        #endregion

        #region VR

        /// <summary>
        /// The steering wheel before the driver: a cockpit piece that the VR calibration lines up with the real one.
        /// </summary>
        private static void SteeringWheel(GameObject model, Vector3 size)
        {
            Child(model, "SteeringWheel", new Vector3(-size.x * 0.2f, size.y * 0.6f, size.z * 0.38f)).gameObject.AddComponent<CalibrableObject>().piece = CalibrableObject.CalibrablePiece.Wheel;
        }

        /// <summary>
        /// The tracked devices of the VR rig: the two base stations, which the VR service shows for debugging.
        /// </summary>
        private static void TrackedDevices()
        {
            var devices = Resources.CreatePrefab("TrackedDevices");
            Child(devices, "BaseStationA", new Vector3(-2f, 2.5f, 2f));
            Child(devices, "BaseStationB", new Vector3(2f, 2.5f, -2f));
        }

        #endregion

        #region Testland

        /// <summary>
        /// What Testland holds for the cameras: its scenery data (the cameras it overrides: none), a tunnel on the road
        /// ahead of spawn point 2, lampposts that the culling spheres switch off with the distance, two trees and a snow surface
        /// with its light.
        /// </summary>
        private static void AddScenery(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "Testland")
            {
                return;
            }

            if (UnityEngine.Object.FindObjectOfType<SceneryData>() == null)
            {
                new GameObject("TestlandSceneryData").AddComponent<SceneryData>();
            }

            TunnelMouth("TestlandTunnelEntrance", new Vector3(240f, 3f, 50f));
            TunnelMouth("TestlandTunnelExit", new Vector3(300f, 3f, 50f));

            Lamppost("TestlandLamppostNear", new Vector3(3f, 0f, 15f));
            Lamppost("TestlandLamppostFar", new Vector3(3f, 0f, 150f));
            Tree("TestlandTreeAhead", new Vector3(-8f, 0f, 40f));
            Tree("TestlandTreeBehind", new Vector3(-60f, 0f, -60f));

            var snow = new GameObject("TestlandSnow");
            snow.transform.position = new Vector3(-200f, 0f, 30f);
            snow.AddComponent<DeformableSurface>();
            Mesh(snow, new Vector3(20f, 0.2f, 20f));
            // Its light, on only by a sunny day (DeformableSurfaceLight, injected with the scene).
            var light = Child(snow, "TestlandSnowLight", new Vector3(0f, 5f, 0f)).gameObject;
            light.AddComponent<Light>();
            light.AddComponent<DeformableSurfaceLight>();
            light.AddComponent<MultiTag>().AddTag(Tags.SceneInjectable);
        }

        /// <summary>
        /// A mouth of the tunnel: passing it takes the camera in or out of the tunnel.
        /// </summary>
        private static void TunnelMouth(string name, Vector3 position)
        {
            var mouth = new GameObject(name);
            mouth.transform.position = position;
            var box = mouth.AddComponent<BoxCollider>();
            box.size = new Vector3(1f, 6f, 10f);
            box.isTrigger = true;
            mouth.AddComponent<TunnelTrigger>();
            mouth.AddComponent<MultiTag>().AddTag(Tags.SceneInjectable);
        }

        private static void Lamppost(string name, Vector3 position)
        {
            var lamppost = new GameObject(name);
            lamppost.transform.position = position;
            Mesh(lamppost, new Vector3(0.3f, 6f, 0.3f));
            lamppost.AddComponent<CullingSphere>().radius = 3f;
            lamppost.AddComponent<RendererCullingBehaviour>().maxVisibleDistance = LodLevel.Mid;
        }

        private static void Tree(string name, Vector3 position)
        {
            var tree = new GameObject(name) { layer = VegetationLayer };
            tree.transform.position = position;
            Mesh(tree, new Vector3(3f, 8f, 3f));
        }

        private static void Mesh(GameObject go, Vector3 size)
        {
            var mesh = new Mesh { bounds = new Bounds(new Vector3(0f, size.y * 0.5f, 0f), size) };
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>();
        }

        #endregion

    }
}
