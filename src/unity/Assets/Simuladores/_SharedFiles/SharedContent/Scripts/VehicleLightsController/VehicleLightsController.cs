/*
 * Drives the lights of the main vehicle and its trailers from player input and vehicle state.
 * Injection registers the component with the orchestrator. The orchestrator's InitializeInScene
 * call waits for the vehicle service, then instantiates a lights descriptor per vehicle, builds
 * one VehicleLight per LightID in _lights, reparents the rotating lights and subscribes the rotary
 * button to the animator. Each VehicleLight reads its state through a delegate (a button, braking
 * or reverse gear) and applies it through a setter method chosen here. Update calls
 * DoSetMethod(false) on every light each frame, while blinkers and hazards run coroutines kept in
 * blinkCoroutines. IsReady and OnReady signal that setup has finished, whether or not any lights
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Log;

public class VehicleLightsController : MonoBehaviour, IVehicleLightsController, IInitializable, IInitializeInScene
{
    [Inject] private VehicleFactory.IVehicleFactoryService vehicleFactoryService;
    [Inject] private ICoroutineService coroutineService;
    [Inject] private VehicleDynamics.IVehicleService vehicleService;
    [Inject] private IInputService inputService;

    private readonly string logTag = "VehicleLightsController";
    protected static IExtendedLogger logger = LogManager.Instance.GetLogger();

    /// <summary>
    /// Dynamics of the main vehicle, set once the vehicle service is ready and used to find its
    /// input and gearbox.
    /// </summary>
    private VehicleDynamics.IVehicle vehicleQuery;
    /// <summary>
    /// Dynamics of the last trailer only; its input is the single trailer input added to
    /// vehicleInputs.
    /// </summary>
    private VehicleDynamics.IVehicle trailerQuery;
    private VehicleDynamics.IGearbox gearboxMainVehicle;
    /// <summary>
    /// Inputs checked by IsBraking: the main vehicle's and, if present, the last trailer's.
    /// </summary>
    private List<VehicleDynamics.IVehicleInput> vehicleInputs = new List<VehicleDynamics.IVehicleInput>();

    /// <summary>
    /// Descriptor of the main vehicle; when it is null no lights are built, _lights stays empty and
    /// Update does nothing.
    /// </summary>
    private VehicleLightsDescriptor _vehicleLights;
    /// <summary>
    /// Main vehicle descriptor first, then trailer descriptors in order; index 0 supplies the blink
    /// time, and renderers are loaded in this same order.
    /// </summary>
    private List<VehicleLightsDescriptor> _descriptors = new List<VehicleLightsDescriptor>();
    private Dictionary<LightID, VehicleLight> _lights = new Dictionary<LightID, VehicleLight>();
    /// <summary>
    /// Running blink coroutines keyed by light; an entry exists only while its light is blinking,
    /// and StopBlink removes it.
    /// </summary>
    private Dictionary<LightID, IEnumerator<float>> blinkCoroutines = new Dictionary<LightID, IEnumerator<float>>();

    public bool IsReady { get; private set; }
    public event Action OnReady;

    private const string AnimationBoolName = "Rotate";
    private const string AnimationLayerName = "RotateLights";
    private Animator _animator;
    /// <summary>
    /// Same action number as LightID.Rotary, so the rotary button is read by the Rotary
    /// VehicleLight and also drives the animator on press and release.
    /// </summary>
    private const int RotaryActionName = 385;

    public void Initialize()
    {
    }

    /// <summary>
    /// Zenject calls this injection method, registering the component so the orchestrator later
    /// calls InitializeInScene.
    /// </summary>
    [Inject]
    private void Init(IOrchestrator o)
    {
        SubscribeToFlow(o);
    }

    private void SubscribeToInput()
    {
        inputService.SubscribeButtonPressed(OnRotaryInputPressed, RotaryActionName);
        inputService.SubscribeButtonReleased(OnRotaryInputReleased, RotaryActionName);
    }

    private void OnRotaryInputPressed(InputEventData obj) => AnimateRotatingLights(true);

    private void OnRotaryInputReleased(InputEventData obj) => AnimateRotatingLights(false);

    /// <summary>
    /// Runs once, either directly with a null service or from OnServiceReady; in the event case it
    /// unsubscribes itself so a later ready event does not rebuild the lights.
    /// </summary>
    private void InitializeLights(IService service)
    {
        if (ObjectUtil.IsNotNull(service))
        {
            vehicleService.OnServiceReady -= InitializeLights;
        }
        // Re-applies the rotary animation after each completed spawn.
        vehicleService.OnCompletedSpawn += OnSpawn;

        vehicleQuery = vehicleService.MainVehicle.Dynamics;
        VehicleDynamics.IVehicleInput mainVehicleInput = vehicleQuery.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
        if (mainVehicleInput != null)
        {
            vehicleInputs.Add(mainVehicleInput);
        }
        gearboxMainVehicle = vehicleQuery.GetInteriorComponent<VehicleDynamics.IGearbox>();
        // Descriptors must exist before InitLights, which reads them to collect renderers and
        // lights.
        InstantiateLightsPrefabs();
        // Without a main descriptor no lights, rotary positioning or input subscription are set
        // up, but the component still reports ready.
        if (_vehicleLights != null)
        {
            InitLights();
            PositionRotatingLights();
            SubscribeToInput();
        }
        IsReady = true;
        OnReady?.Invoke();
    }

    private void OnSpawn() => CheckInputAndRotatingLightStatus();

    private void InstantiateLightsPrefabs()
    {
        // Rebuilt from scratch with the main descriptor first, so later code can treat index 0 as
        // the main vehicle.
        _descriptors = new List<VehicleLightsDescriptor>();
        _vehicleLights = vehicleFactoryService.MotorVehicleFactory.InstantiateLights();
        if (_vehicleLights != null)
        {
            vehicleService.MainVehicle.AddChild(_vehicleLights.transform);
            _descriptors.Add(_vehicleLights);
            int trailerCount = vehicleService.Trailers.Length;
            if (trailerCount < 1)
            {
                return;
            }
            // Trailer factories are indexed in step with vehicleService.Trailers; a trailer whose
            // factory returns no lights is skipped, so _descriptors may hold fewer entries than
            // trailers plus one.
            for (int i = 0; i < vehicleService.Trailers.Length; i++)
            {
                VehicleLightsDescriptor trailerLights = vehicleFactoryService.TrailerFactories[i].InstantiateLights();
                if (ObjectUtil.IsNotNull(trailerLights))
                {
                    vehicleService.Trailers[i].AddChild(trailerLights.transform);
                    _descriptors.Add(trailerLights);
                }
            }

            // Only the last trailer's input is tracked: with two trailers, trailerCount is 2 and
            // index 1 is used.
            trailerQuery = vehicleService.Trailers[trailerCount - 1].Dynamics;
            VehicleDynamics.IVehicleInput trailerVehicleInput = trailerQuery.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
            if (trailerVehicleInput != null)
            {
                vehicleInputs.Add(trailerVehicleInput);
            }
        }
    }

    private void PositionRotatingLights()
    {
        SelectionRotatingLightContainerDescriptor rotatingLightContainerDescriptor = vehicleService.MainVehicle.GetComponentInVehicle<SelectionRotatingLightContainerDescriptor>();
        // Reparents each rotating light of the main descriptor into the container with the same
        // index.
        if (ObjectUtil.IsNotNull(rotatingLightContainerDescriptor))
        {
            List<Transform> rotatingLightContainers = rotatingLightContainerDescriptor.selectionRotatingLightContainers;
            for (int i = 0; i < rotatingLightContainers.Count; i++)
            {
                if (ObjectUtil.IsNull(rotatingLightContainers[i]))
                {
                    logger.LogWarning(logTag, "Rotary container is missing: " + i);
                    continue;
                }
                // The size check sits inside the loop after the null check, so it runs at the
                // first non-null container: with 3 containers and 2 rotating lights it logs and
                // returns before any light moves, and the animator is then never looked up.
                if (rotatingLightContainers.Count != _vehicleLights.RotatingLights.Length)
                {
                    logger.LogWarning(logTag, "VehicleLightsDescriptor" + _vehicleLights.RotatingLights.Length + " lenght and SelectionRotatingLightContainerDescriptor " +
                    rotatingLightContainers.Count + " length is different.");
                    return;
                }
                _vehicleLights.RotatingLights[i].transform.SetParent(rotatingLightContainers[i]);
                // Zeroing the local position after SetParent places the light at the container's
                // origin.
                _vehicleLights.RotatingLights[i].transform.localPosition = Vector3.zero;
            }
            _animator = vehicleService.MainVehicle.GetComponentInVehicle<Animator>();
            if (_animator)
            {
                // Starts with rotation off; CheckInputAndRotatingLightStatus then sets it from the
                // current rotary light state.
                _animator.SetBool(AnimationBoolName, false);
            }
            else
            {
                logger.LogWarning(logTag, $"Animator is null in {vehicleService.MainVehicle.Id}");
            }
            CheckInputAndRotatingLightStatus();
        }
    }

    /// <summary>
    /// Matches the animator to the Rotary light's status; does nothing when no Rotary light was
    /// registered because the main descriptor had no rotating lights.
    /// </summary>
    private void CheckInputAndRotatingLightStatus()
    {
        if (_lights.ContainsKey(LightID.Rotary))
        {
            bool status = GetLightStatus(LightID.Rotary);
            AnimateRotatingLights(status);
        }
    }

    private void AnimateRotatingLights(bool status)
    {
        // _animator stays null when no container descriptor or animator was found, so rotary input
        // then has no visible effect here.
        if (_animator != null)
        {
            _animator.SetBool(AnimationBoolName, status);
        }
    }

    /// <summary>
    /// Each VehicleLight gets a shader property name, the renderers of all descriptors, a status
    /// delegate, a setter method and the matching lights gathered from every descriptor.
    /// </summary>
    private void InitLights()
    {
        List<SkinnedMeshRenderer> renderList = LoadRenderer();
        _lights.Clear();
        _lights.Add(LightID.SideLight, new VehicleLight(LightID.SideLight, "_Position", renderList, () => inputService.GetButton(LightID.SideLight.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.SideLight)));
        _lights.Add(LightID.DippedBeam, new VehicleLight(LightID.DippedBeam, "_Dips", renderList, () => inputService.GetButton(LightID.DippedBeam.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.DippedBeam)));
        _lights.Add(LightID.FullBeam, new VehicleLight(LightID.FullBeam, "_Beams", renderList, () => inputService.GetButton(LightID.FullBeam.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.FullBeam)));
        // Keyed and read as LightBurst, but built with the FullBeam id, property name and lights,
        // and applied through SetLightBurst.
        _lights.Add(LightID.LightBurst, new VehicleLight(LightID.FullBeam, "_Beams", renderList, () => inputService.GetButton(LightID.LightBurst.InputAction), SetLightBurst, AllLightsOfType(LightID.FullBeam)));
        _lights.Add(LightID.FrontFog, new VehicleLight(LightID.FrontFog, "_FFog", renderList, () => inputService.GetButton(LightID.FrontFog.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.FrontFog)));
        _lights.Add(LightID.RearFog, new VehicleLight(LightID.RearFog, "_BFog", renderList, () => inputService.GetButton(LightID.RearFog.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.RearFog)));
        _lights.Add(LightID.LeftBlinker, new VehicleLight(LightID.LeftBlinker, "_LBlinker", renderList, () => inputService.GetButton(LightID.LeftBlinker.InputAction), SetBlinker, AllLightsOfType(LightID.LeftBlinker)));
        _lights.Add(LightID.RightBlinker, new VehicleLight(LightID.RightBlinker, "_RBlinker", renderList, () => inputService.GetButton(LightID.RightBlinker.InputAction), SetBlinker, AllLightsOfType(LightID.RightBlinker)));
        // Warning has no lights of its own and an empty property name; its setter SetWarnings
        // drives the left and right blinkers instead.
        _lights.Add(LightID.Warning, new VehicleLight(LightID.Warning, "", renderList, () => inputService.GetButton(LightID.Warning.InputAction), SetWarnings, AllLightsOfType(LightID.Warning)));
        // Brake reads IsBraking instead of a button.
        _lights.Add(LightID.Brake, new VehicleLight(LightID.Brake, "_Brakes", renderList, IsBraking, SetLightsDefaultBehaviour, AllLightsOfType(LightID.Brake)));
        _lights.Add(LightID.FrontWorkLight, new VehicleLight(LightID.FrontWorkLight, "_B", renderList, () => inputService.GetButton(LightID.FrontWorkLight.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.FrontWorkLight)));
        _lights.Add(LightID.BackWorkLight, new VehicleLight(LightID.BackWorkLight, "_G", renderList, () => inputService.GetButton(LightID.BackWorkLight.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.BackWorkLight)));
        
        // Emergency and Rotary are registered only when the main descriptor has a non-empty array
        // of those lights; trailer descriptors are not checked here.
        CheckAndAdd(LightID.Emergency, new VehicleLight(LightID.Emergency, "_Emergency", renderList, () => inputService.GetButton(LightID.Emergency.InputAction), SetBlinker, AllLightsOfType(LightID.Emergency)), _vehicleLights.RearEmergencyLights);
        CheckAndAdd(LightID.Rotary, new VehicleLight(LightID.Rotary, "_R", renderList, () => inputService.GetButton(LightID.Rotary.InputAction), SetLightsDefaultBehaviour, AllLightsOfType(LightID.Rotary)), _vehicleLights.RotatingLights);

        // Reverse lights need a gearbox to evaluate IsReversing, so they are left out without one.
        if (gearboxMainVehicle != null)
        {
            _lights.Add(LightID.RearGear, new VehicleLight(LightID.RearGear, "_BackGear", renderList, IsReversing, SetLightsDefaultBehaviour, AllLightsOfType(LightID.RearGear)));
        }

        // Applies every light once with true after all are registered; setters such as SetWarnings
        // look up other entries, so this must follow the complete dictionary.
        foreach (var vehiLight in _lights.Values)
        {
            vehiLight.DoSetMethod(true);
        }
    }
    /// <summary>
    /// Manual gearbox: any negative gear means reverse, e.g. gear -1 gives true and 0 gives false;
    /// automatic gearbox: only mode R counts.
    /// </summary>
    private bool IsReversing()
    {
        if (gearboxMainVehicle.IsManual())
        {
            return gearboxMainVehicle.Gear() < 0;
        }
        return gearboxMainVehicle.GetAutomaticMode() == VehicleDynamics.GearboxAutomaticGear.R;
    }
    /// <summary>
    /// One renderer per descriptor, in _descriptors order, passed to every VehicleLight.
    /// </summary>
    private List<SkinnedMeshRenderer> LoadRenderer()
    {
        List<SkinnedMeshRenderer> renderList = new List<SkinnedMeshRenderer>();
        foreach (var descriptor in _descriptors)
        {
            renderList.Add(descriptor.Vehicle.mainSkinnedMesh);
        }
        return renderList;
    }

    /// <summary>
    /// The caller has already built the VehicleLight; a null or empty array simply drops it.
    /// </summary>
    private void CheckAndAdd(LightID lightId, VehicleLight vehicleLight, Light[] lightDescriptor)
    {
        if (ObjectUtil.IsNull(lightDescriptor) || lightDescriptor.Length == 0)
        {
            return;
        }
        _lights.Add(lightId, vehicleLight);
    }

    /// <summary>
    /// True when any tracked input brakes without its hidden-brake flag, so a hidden brake alone
    /// leaves the brake lights off.
    /// </summary>
    private bool IsBraking()
    {
        return vehicleInputs.Any(input => input.IsBraking() && !input.IsHiddenBrake());
    }

    /// <summary>
    /// Collects one type's lights from every descriptor in order; Warning has no branch and yields
    /// an empty list. Matching uses LightID.Equals, which compares input action numbers.
    /// </summary>
    private List<Light> AllLightsOfType(LightID lightType)
    {
        List<Light> lightList = new List<Light>();
        foreach (var descriptor in _descriptors)
        {
            if (lightType.Equals(LightID.SideLight))
            {
                lightList.AddRange(descriptor.PositionLights);
            }
            if (lightType.Equals(LightID.DippedBeam))
            {
                lightList.AddRange(descriptor.BeamLights);
            }
            if (lightType.Equals(LightID.FullBeam))
            {
                lightList.AddRange(descriptor.FullBeamLights);
            }
            if (lightType.Equals(LightID.FrontFog))
            {
                lightList.AddRange(descriptor.FrontFogLights);
            }
            if (lightType.Equals(LightID.RearFog))
            {
                lightList.AddRange(descriptor.RearFogLights);
            }
            if (lightType.Equals(LightID.LeftBlinker))
            {
                lightList.AddRange(descriptor.LeftBlinkerLights);
            }
            if (lightType.Equals(LightID.RightBlinker))
            {
                lightList.AddRange(descriptor.RightBlinkerLights);
            }
            if (lightType.Equals(LightID.Brake))
            {
                lightList.AddRange(descriptor.BrakeLights);
            }
            if (lightType.Equals(LightID.RearGear))
            {
                lightList.AddRange(descriptor.RearGearLights);
            }
            if (lightType.Equals(LightID.Emergency))
            {
                lightList.AddRange(descriptor.RearEmergencyLights);
            }
            if (lightType.Equals(LightID.Rotary))
            {
                lightList.AddRange(descriptor.RotatingLights);
            }
            if (lightType.Equals(LightID.FrontWorkLight))
            {
                lightList.AddRange(descriptor.FrontWorkLights);
            }
            if (lightType.Equals(LightID.BackWorkLight))
            {
                lightList.AddRange(descriptor.BackWorkLights);
            }
        }
        return lightList;
    }

    /// <summary>
    /// Each frame every light is re-evaluated with false, unlike the true used at setup and when
    /// hazards turn off.
    /// </summary>
    public void Update()
    {
        foreach (var vehiLight in _lights.Values)
        {
            vehiLight.DoSetMethod(false);
        }
    }
    /// <summary>
    /// Applies the light components and then the shader state for one registered light; unknown ids
    /// are ignored.
    /// </summary>
    private void SetLightsDefaultBehaviour(LightID id)
    {
        if (_lights.ContainsKey(id))
        {

            _lights[id].SetLights();
            _lights[id].SetShader();
        }
    }
    /// <summary>
    /// While hazards are on, individual blinker changes are ignored so the hazard blink keeps
    /// control; Emergency is exempt.
    /// </summary>
    public void SetBlinker(LightID blinker)
    {
        if (_lights.ContainsKey(LightID.Warning))
        {
            if (_lights[LightID.Warning].CurrentStatus && !blinker.Equals(LightID.Emergency))
            {
                return;
            }
        }
        // An active light gets a blink coroutine owned by this component, timed by the main
        // descriptor's BlinkTime.
        if (_lights.ContainsKey(blinker) && _lights[blinker].CurrentStatus)
        {
            blinkCoroutines.Add(blinker, coroutineService.StartCoroutine(this, _lights[blinker].Blink(_descriptors[0].BlinkTime)));
            return;
        }
        // An inactive light stops its coroutine before the default setter applies its current
        // state.
        if (blinkCoroutines.ContainsKey(blinker))
        {
            StopBlink(blinker);
        }
        SetLightsDefaultBehaviour(blinker);
    }

    public void SetLightBurst(LightID burst)
    {
        if (_lights.ContainsKey(burst))
        {
            _lights[burst].Burst();
        }
    }

    /// <summary>
    /// Both blinker coroutines are stopped first so fresh ones can be added; turning hazards off
    /// hands each blinker back to its own status through DoSetMethod(true).
    /// </summary>
    public void SetWarnings(LightID warning)
    {
        StopBlink(LightID.LeftBlinker);
        StopBlink(LightID.RightBlinker);
        if (_lights.ContainsKey(warning) && _lights[warning].CurrentStatus)
        {
            blinkCoroutines.Add(LightID.LeftBlinker, coroutineService.StartCoroutine(this, _lights[LightID.LeftBlinker].Blink(_descriptors[0].BlinkTime)));
            blinkCoroutines.Add(LightID.RightBlinker, coroutineService.StartCoroutine(this, _lights[LightID.RightBlinker].Blink(_descriptors[0].BlinkTime)));
            return;
        }
        _lights[LightID.RightBlinker].DoSetMethod(true);
        _lights[LightID.LeftBlinker].DoSetMethod(true);
    }

    /// <summary>
    /// No-op when the light is not blinking; otherwise stops the coroutine and forgets it, so a
    /// later Add for the same light can succeed.
    /// </summary>
    private void StopBlink(LightID blinker)
    {
        if (!blinkCoroutines.ContainsKey(blinker))
        {
            return;
        }
        coroutineService.StopCoroutine(this, blinkCoroutines[blinker]);
        blinkCoroutines.Remove(blinker);
    }

    /// <summary>
    /// False for lights that were never registered.
    /// </summary>
    public bool GetLightStatus(LightID lightID)
    {
        return _lights.ContainsKey(lightID) && _lights[lightID].CurrentStatus;
    }

    public void SetLightEnabled(LightID lightID, bool IsEnabled)
    {
        if (_lights.ContainsKey(lightID))
        {
            _lights[lightID].SetEnable(IsEnabled);
        }
    }

    /// <summary>
    /// Light identifiers carrying an input action number, which most lights also use as their
    /// button; the instances are the static fields below, created through the private constructor.
    /// </summary>
    public class LightID
    {
        private int inputAction;
        private LightID(int inputAction)
        {
            this.inputAction = inputAction;
        }
        public int InputAction
        {
            get => inputAction;
            set => inputAction = value;
        }

        /// <summary>
        /// Two LightIDs are equal when their input actions match, so changing InputAction through
        /// its setter also changes which ids compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is LightID))
            {
                return false;
            }
            return (obj as LightID).inputAction == inputAction;
        }

        public static LightID SideLight = new LightID(8);
        public static LightID DippedBeam = new LightID(9);
        public static LightID FullBeam = new LightID(10);
        public static LightID FrontFog = new LightID(13);
        public static LightID RearFog = new LightID(14);
        public static LightID LeftBlinker = new LightID(11);
        public static LightID RightBlinker = new LightID(12);
        public static LightID Warning = new LightID(7);
        public static LightID Brake = new LightID(0);
        public static LightID RearGear = new LightID(53);
        public static LightID Emergency = new LightID(247);
        public static LightID Rotary = new LightID(385);
        public static LightID LightBurst = new LightID(267);
        public static LightID FrontWorkLight = new LightID(386);
        public static LightID BackWorkLight = new LightID(387);
    }

    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        orchestrator.SubscribeInitializeInScene(this);
    }

    /// <summary>
    /// Called by the orchestrator; initializes now if the vehicle service is ready, otherwise waits
    /// for its OnServiceReady event.
    /// </summary>
    public void InitializeInScene()
    {
        if (vehicleService.IsServiceReady)
        {
            InitializeLights(null);
        }
        else
        {
            vehicleService.OnServiceReady += InitializeLights;
        }
    }

    private void UnSubscribeInput()
    {
        inputService.UnsubscribeButtonPressed(OnRotaryInputPressed, RotaryActionName);
        inputService.UnsubscribeButtonReleased(OnRotaryInputReleased, RotaryActionName);
        vehicleService.OnCompletedSpawn -= OnSpawn;
    }
    /// <summary>
    /// Removes the rotary input handlers and the spawn handler before clearing state.
    /// </summary>
    private void OnDestroy()
    {
        UnSubscribeInput();
        CleanResources();
    }
    /// <summary>
    /// Disposes each stored blink enumerator; the map keeps its keys with null values.
    /// </summary>
    private void CleanResources()
    {
        _descriptors.Clear();
        _descriptors = null;
        _lights.Clear();
        _lights = null;
        vehicleInputs.Clear();
        vehicleInputs = null;
        foreach (LightID id in blinkCoroutines.Keys.ToList())
        {
            blinkCoroutines[id].Dispose();
            blinkCoroutines[id] = null;
        }
    }
}
