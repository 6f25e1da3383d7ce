/*
 * A traffic car component that replaces its base class's automatic setup with an explicit
 * Initialize call and drives its lamps through shader floats on the chassis renderer, using 8 for
 * on and 0 for off. Zenject injection creates the shared MaterialPropertyBlock, subscribes to
 * environment changes and starts the brake-light coroutine through the coroutine service. Dip
 * lights are forced on by night, a fog modifier or certain weather. Otherwise they follow tunnel
 * detection, which comes from an upward raycast or SetOnTunnel. Blinkers are coroutines that AI
 * turn events start, and they stop when the shared blinking flag is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using Object = UnityEngine.Object;
using Shader = UnityEngine.Shader;



/// <summary>
/// The base-class fields it fills (body, bodies, trafficAI, audioSource, wheel arrays) are set in
/// Initialize rather than Awake, so nothing from the base works until Initialize has run.
/// </summary>
public class JALTALORTrafficSimpleCar : TSSimpleCar
{
    #region Private fields

    /// <summary>
    /// Each light group holds objects shown when on, objects shown when off, Light components and a
    /// shader float name. Dip lights use all four, while brake and blinker groups use only the
    /// shader name. In this class, beam and antifog groups are only cleared in OnDestroy.
    /// </summary>
    [SerializeField]
    private TrafficAILightsInfo _beamLights = new TrafficAILightsInfo();
    [SerializeField]
    private TrafficAILightsInfo _dipLights = new TrafficAILightsInfo();
    [SerializeField]
    private TrafficAILightsInfo _brakeLights = new TrafficAILightsInfo();
    [SerializeField]
    private TrafficAILightsInfo _antifogLights = new TrafficAILightsInfo();
    [SerializeField]
    private TrafficAILightsInfo _leftBlinkerLights = new TrafficAILightsInfo();
    [SerializeField]
    private TrafficAILightsInfo _rightBlinkerLights = new TrafficAILightsInfo();
    [SerializeField]
    private SMKTrafficVehicleGraphicsDescriptor _graphicsDescriptor;
    [SerializeField]
    private SMKTrafficVehiclePhysicsDescriptor _physicsDescriptor;
    /// <summary>
    /// Both services are used in InitializePostInject, so they must be bound in the container
    /// before this object is injected.
    /// </summary>
    [Inject] private IEnvironmentService _environmentService;
    [Inject] private ICoroutineService _coroutineService;
    /// <summary>
    /// Set at the very end of Initialize, and it gates Update, FixedUpdate and OnEnable.
    /// </summary>
    private bool _initialized;
    private bool _initializeOnStart;
    /// <summary>
    /// Shared by every light write. Each write first reads the renderer's current block so that
    /// other shader values on the chassis are kept.
    /// </summary>
    private MaterialPropertyBlock _block;
    /// <summary>
    /// True while the car is judged to be inside a tunnel, either from the raycast in IsCeiling or
    /// from toggles by SetOnTunnel.
    /// </summary>
    private bool _isCeiling;
    /// <summary>
    /// True while the environment forces dip lights on. Tunnel changes then leave the lights
    /// untouched.
    /// </summary>
    private bool _mustEnabledLights = false;
    /// <summary>
    /// Weathers that force dip lights on even in daytime.
    /// </summary>
    private List<EnvironmentParams.TWeather> _modifiersWithLights = new List<EnvironmentParams.TWeather>
    {
        EnvironmentParams.TWeather.HAIL,
        EnvironmentParams.TWeather.RAINY,
        EnvironmentParams.TWeather.SNOW
    };
    /// <summary>
    /// Built in Initialize with only the P_Obstacle layer bit, so the tunnel raycast ignores every
    /// other layer.
    /// </summary>
    private LayerMask _layerMask;
    private RaycastHit _hit;
    /// <summary>
    /// Latest value passed to BrakeLight, sampled by Co_BrakeLight every 0.1 s.
    /// </summary>
    private float acceleration;

    #endregion

    #region public properties

    public TrafficAILightsInfo BeamLights { get => _beamLights; set => _beamLights = value; }
    public TrafficAILightsInfo DipLights { get => _dipLights; set => _dipLights = value; }
    public TrafficAILightsInfo BrakeLights { get => _brakeLights; set => _brakeLights = value; }
    public TrafficAILightsInfo AntifogLights { get => _antifogLights; set => _antifogLights = value; }
    public TrafficAILightsInfo LeftBlinkerLights { get => _leftBlinkerLights; set => _leftBlinkerLights = value; }
    public TrafficAILightsInfo RightBlinkerLights { get => _rightBlinkerLights; set => _rightBlinkerLights = value; }
    public SMKTrafficVehicleGraphicsDescriptor GraphicsDescriptor { get => _graphicsDescriptor; set => _graphicsDescriptor = value; }
    public SMKTrafficVehiclePhysicsDescriptor PhysicsDescriptor { get => _physicsDescriptor; set => _physicsDescriptor = value; }
    public bool InitializeOnStart { get => _initializeOnStart; set => _initializeOnStart = value; }

    #endregion

    #region Unity lifecycle

    /// <summary>
    /// Empty overrides keep the base Awake and Start from running, so setup happens only when
    /// Initialize is called.
    /// </summary>
    public override void Awake()
    {
        // Do nothing.
    }

    public override void Start()
    {
        // Do nothing.
    }

    protected override void Update()
    {
        // Before Initialize, base logic would run with cached references such as body and
        // trafficAI still unset.
        if (!_initialized) return;
        base.Update();
    }

    protected override void FixedUpdate()
    {
        if (!_initialized) return;
        base.FixedUpdate();
    }

    /// <summary>
    /// Coroutines started through the coroutine service, including the brake-light loop, are
    /// stopped there by owner. Otherwise the loop would keep writing to the renderer of a destroyed
    /// object. The light lists are then emptied and dropped.
    /// </summary>
    public void OnDestroy()
    {
        if (_environmentService != null) _environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        StopAllCoroutines();
        _coroutineService.StopAllCoroutines(this);
        frontWheels = null;
        rearWheels = null;
        bodies = null;
        _beamLights.LightGameObjectsOff.Clear();
        _beamLights.LightGameObjectsOff = null;
        _beamLights.LightGameObjectsOn.Clear();
        _beamLights.LightGameObjectsOn = null;
        _beamLights.LightsComponents.Clear();
        _beamLights.LightsComponents = null;
        _beamLights = null;
        _dipLights.LightGameObjectsOff.Clear();
        _dipLights.LightGameObjectsOff = null;
        _dipLights.LightGameObjectsOn.Clear();
        _dipLights.LightGameObjectsOn = null;
        _dipLights.LightsComponents.Clear();
        _dipLights.LightsComponents = null;
        _dipLights = null;
        _brakeLights.LightGameObjectsOff.Clear();
        _brakeLights.LightGameObjectsOff = null;
        _brakeLights.LightGameObjectsOn.Clear();
        _brakeLights.LightGameObjectsOn = null;
        _brakeLights.LightsComponents.Clear();
        _brakeLights.LightsComponents = null;
        _brakeLights = null;
        _antifogLights.LightGameObjectsOff.Clear();
        _antifogLights.LightGameObjectsOff = null;
        _antifogLights.LightGameObjectsOn.Clear();
        _antifogLights.LightGameObjectsOn = null;
        _antifogLights.LightsComponents.Clear();
        _antifogLights.LightsComponents = null;
        _antifogLights = null;
        _leftBlinkerLights.LightGameObjectsOff.Clear();
        _leftBlinkerLights.LightGameObjectsOff = null;
        _leftBlinkerLights.LightGameObjectsOn.Clear();
        _leftBlinkerLights.LightGameObjectsOn = null;
        _leftBlinkerLights.LightsComponents.Clear();
        _leftBlinkerLights.LightsComponents = null;
        _leftBlinkerLights = null;
        _rightBlinkerLights.LightGameObjectsOff.Clear();
        _rightBlinkerLights.LightGameObjectsOff = null;
        _rightBlinkerLights.LightGameObjectsOn.Clear();
        _rightBlinkerLights.LightGameObjectsOn = null;
        _rightBlinkerLights.LightsComponents.Clear();
        _rightBlinkerLights.LightsComponents = null;
        _rightBlinkerLights = null;
    }

    #endregion

    /// <summary>
    /// Only records the value, and the brake lamp decision is made later with a delay in
    /// Co_BrakeLight.
    /// </summary>
    public override void BrakeLight(float myAccel)
    {
        acceleration = myAccel;
    }

    /// <summary>
    /// Runs for the object's whole life, ticking every 0.1 s. While acceleration stays at or below
    /// 3, time grows by 0.1, and any tick above 3 resets it to 0. For example, acceleration 2 for
    /// 0.5 s then 5 gives time 0.5 and then 0, so the lamp never lights. Roughly eight low ticks in
    /// a row (0.8 s) are needed to turn it on.
    /// </summary>
    IEnumerator<float> Co_BrakeLight()
    {
        float time = 0f;
        while (true)
        {
            yield return CoroutineUtils.WaitForSeconds(0.1f);

            if (acceleration <= 3f)
            {
                time += 0.1f;
            }
            else
                time = 0;


            if (time >= 0.8f)
            {
                // The block is null until injection has run, and until then the tick changes
                // nothing.
                if (_block != null)
                {
                    GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                    _block.SetFloat(_brakeLights.ShaderPropertyName, 8f);
                    GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);

                }
            }
            else
            {
                if (_block != null)
                {
                    GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
                    _block.SetFloat(_brakeLights.ShaderPropertyName, 0f);
                    GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);

                }
            }
        }
    }


    #region Methods

    /// <summary>
    /// Must be called from outside once the object is placed. It caches components, subscribes to
    /// AI events (adding another subscription on each call), hides the turn-light objects, finds
    /// the brake shader if none is assigned and sets up the physics.
    /// </summary>
    public void Initialize()
    {
        _layerMask = (1 << LayerMask.NameToLayer("P_Obstacle"));
        _hit = new RaycastHit();
        myTransform = transform;
        body = GetComponent<Rigidbody>();
        bodies = GetComponentsInChildren<Rigidbody>();
        trafficAI = GetComponent<TSTrafficAI>();
        audioSource = GetComponent<AudioSource>();

        if (audioSource == null)
        {
            engineAudioEnabled = false;
        }

        if (trafficAI != null)
        {
            trafficAI.OnUpdateAI += OnAIUpdate;
            trafficAI.UpdateCarSpeed += UpdateCarSpeed;
            trafficAI.OnTurnLeft += OnTurnLeft;
            trafficAI.OnTurnRight += OnTurnRight;
        }

        if (turnLeftLight != null)
        {
            turnLeftLight.SetActive(false);
        }

        if (turnRightLight != null)
        {
            turnRightLight.SetActive(false);
        }

        if (brakeLightsShader == null)
        {
            brakeLightsShader = Shader.Find("Car/LightsEmmissive");
        }

        // In the simple physics mode, the wheel components are disabled and only their transforms
        // are kept. Every body's center of mass is dropped to y = -2, and the first body takes x
        // and z from CoM when CoM exists. For example, a CoM at local (0.1, 0.5, 0.3) gives (0.1,
        // -2, 0.3).
        if (superSimplePhysics)
        {
            // Initialize wheels matrics.
            frontWheels = new Transform[FrontWheels.Length];
            rearWheels = new Transform[BackWheels.Length];

            for (int i = 0; i < FrontWheels.Length; i++)
            {
                frontWheels[i] = FrontWheels[i].transform;
                FrontWheels[i].enabled = false;
            }

            for (int i = 0; i < BackWheels.Length; i++)
            {
                rearWheels[i] = BackWheels[i].transform;
                BackWheels[i].enabled = false;
            }

            // Change center of mass values.
            for (int i = 0; i < bodies.Length; i++)
            {
                if (CoM != null && i == 0)
                {
                    bodies[i].centerOfMass = new Vector3(CoM.localPosition.x, -2f, CoM.localPosition.z);
                }
                else
                {
                    bodies[i].centerOfMass = new Vector3(bodies[i].centerOfMass.x, -2f, bodies[i].centerOfMass.z);
                }
            }
        }
        else
        {
            // Change center of mass values.
            if (CoM != null)
            {
                // The CoM position is scaled component-wise by the car's local scale and applied
                // to the first body and to body. For example, CoM (0, 0.5, 1) with scale (2, 2, 2)
                // gives (0, 1, 2).
                for (int i = 0; i < bodies.Length; i++)
                {
                    if (i == 0)
                    {
                        bodies[i].centerOfMass = new Vector3(CoM.localPosition.x * transform.localScale.x, CoM.localPosition.y * transform.localScale.y, CoM.localPosition.z * transform.localScale.z);
                    }
                }

                body.centerOfMass = new Vector3(CoM.localPosition.x * transform.localScale.x, CoM.localPosition.y * transform.localScale.y, CoM.localPosition.z * transform.localScale.z);
            }
        }




        if (CoM != null && !superSimplePhysics)
        {
            for (int i = 0; i < bodies.Length; i++)
            {
                if (i == 0)
                {
                    bodies[i].centerOfMass = new Vector3(CoM.localPosition.x * transform.localScale.x, CoM.localPosition.y * transform.localScale.y, CoM.localPosition.z * transform.localScale.z);
                }
            }

            body.centerOfMass = new Vector3(CoM.localPosition.x * transform.localScale.x, CoM.localPosition.y * transform.localScale.y, CoM.localPosition.z * transform.localScale.z);
        }

        // The subscription in InitializePostInject only sees later changes, so the current
        // configuration is applied here if the service is already ready.
        if ((_environmentService.IsNotNull()) && _environmentService.IsServiceReady)
        {
            OnEnvConfiguration(_environmentService.EnvironmentConfig);
        }

        // Set last so that Update, FixedUpdate and OnEnable never act on a half-built state.
        _initialized = true;
    }

    /// <summary>
    /// While the shared blinking flag is true, it flips the chosen side's shader float between 0
    /// and 8 every blinkingTiming seconds, so 0.5 gives one full on–off cycle per second. Clearing
    /// the flag stops any running blinker after its current wait, and the loop then writes 0 so the
    /// lamp ends off.
    /// </summary>
    IEnumerator<float> ActiveBlinker(bool leftblinker, float blinkingTiming)
    {
        GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);

        blinking = true;
        string shaderpropertyname = leftblinker ? _leftBlinkerLights.ShaderPropertyName : _rightBlinkerLights.ShaderPropertyName;

        while (blinking)
        {
            GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
            _block.SetFloat(shaderpropertyname,
                                Mathf.Approximately(_block.GetFloat(shaderpropertyname), 8) ? 0 : 8);
            if (GraphicsDescriptor.ChasisRenderer != null) GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
            yield return CoroutineUtils.WaitForSeconds(blinkingTiming);
        }

        GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
        _block.SetFloat(shaderpropertyname, 0);
        if (GraphicsDescriptor.ChasisRenderer != null)
        {
            GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
            _block.SetFloat(shaderpropertyname, 0);
            GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
        }
    }


    /// <summary>
    /// On-objects, Light components' GameObjects and the shader float follow enabled, while
    /// off-objects take the opposite state. The shader write is skipped while the block is null.
    /// </summary>
    void EnableDipLights(bool enabled)
    {
        for (int i = 0; i < _dipLights.LightGameObjectsOn.Count; ++i)
        {
            _dipLights.LightGameObjectsOn[i].SetActive(enabled);
        }

        for (int i = 0; i < _dipLights.LightGameObjectsOff.Count; ++i)
        {
            _dipLights.LightGameObjectsOff[i].SetActive(!enabled);
        }

        for (int i = 0; i < _dipLights.LightsComponents.Count; ++i)
        {
            _dipLights.LightsComponents[i].gameObject.SetActive(enabled);
        }

        if (_block != null)
        {
            GraphicsDescriptor.ChasisRenderer.GetPropertyBlock(_block);
            _block.SetFloat(_dipLights.ShaderPropertyName, enabled ? 8 : 0);
            GraphicsDescriptor.ChasisRenderer.SetPropertyBlock(_block);
        }
    }

    /// <summary>
    /// Zenject calls this after injection. The brake coroutine is started through the service with
    /// this object as owner, which is what lets OnDestroy stop it.
    /// </summary>
    [Inject]
    private void InitializePostInject()
    {
        _block = new MaterialPropertyBlock();
        _environmentService.OnEnvConfiguration += OnEnvConfiguration;
        _coroutineService.StartCoroutine(this, Co_BrakeLight());
    }
    /// <summary>
    /// Checks run in a fixed order: non-day first, then a fog modifier, then listed weather. The
    /// first match forces dip lights on and returns with _mustEnabledLights set. With no match, the
    /// flag is cleared and the lights are turned off unless the car is in a tunnel.
    /// </summary>
    private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        _mustEnabledLights = true;

        if (environmentConfiguration.CurrentDaytime != EnvironmentParams.TDaytime.DAY)
        {
            EnableDipLights(true);
            return;
        }
        // The fog check reads the service's current configuration rather than the argument passed
        // in.
        for (int i = 0; i < _environmentService.EnvironmentConfig.ModifiersApplied.Count; i++)
        {
            if (_environmentService.EnvironmentConfig.ModifiersApplied[i].ModifierType == EnvironmentParams.TModifiers.FOG)
            {
                EnableDipLights(true);
                return;
            }
        }
        if (_modifiersWithLights.Contains(environmentConfiguration.CurrentWeather))
        {
            EnableDipLights(true);
            return;
        }

        _mustEnabledLights = false;

        if (!_isCeiling)
        {
            EnableDipLights(false);
        }
    }

    #region Event handlers

    /// <summary>
    /// Starts the right blinker at 0.5 s and sets the animator's TurningCoef to 1. When the turn
    /// ends, it clears the shared flag and resets the coefficient to 0. The left side does the same
    /// with -1.
    /// </summary>
    protected override void OnTurnRight(bool isTurning)
    {
        Animator animator = GraphicsDescriptor.VehicleAnimator;
        if (isTurning)
        {
            _coroutineService.StartCoroutine(this, ActiveBlinker(false, 0.5f));
            if (animator != null) animator.SetFloat("TurningCoef", 1f);
        }
        else
        {
            blinking = false;
            if (animator != null) animator.SetFloat("TurningCoef", 0f);
        }
    }

    protected override void OnTurnLeft(bool isTurning)
    {
        Animator animator = GraphicsDescriptor.VehicleAnimator;
        if (isTurning)
        {
            if (_coroutineService != null) _coroutineService.StartCoroutine(this, ActiveBlinker(true, 0.5f));
            if (animator != null) animator.SetFloat("TurningCoef", -1f);
        }
        else
        {
            blinking = false;
            if (animator != null) animator.SetFloat("TurningCoef", 0f);
        }
    }

    #endregion

    /// <summary>
    /// Does nothing before Initialize. Afterwards it zeroes the blinker values, runs the base
    /// OnEnable and checks again for a tunnel at the new position.
    /// </summary>
    protected override void OnEnable()
    {
        if (_initialized)
        {
            ResetBlinkersAndLights();
            base.OnEnable();
            IsCeiling();
        }
    }

    /// <summary>
    /// Only the cached block is changed here, and nothing is sent to the renderer.
    /// </summary>
    private void ResetBlinkersAndLights()
    {
        if (_block.IsNull())
        {
            _block = new MaterialPropertyBlock();
        }
        _block.SetFloat(_leftBlinkerLights.ShaderPropertyName, 0);
        _block.SetFloat(_rightBlinkerLights.ShaderPropertyName, 0);
    }
    private void IsCeiling()
    {
        _isCeiling = false;
        // Casts upward from 2 units above the car for up to 30 units, hitting only P_Obstacle
        // colliders. The car counts as in a tunnel only when the hit collider carries the T_Tunel
        // tag.
        if (Physics.Raycast(transform.position + (Vector3.up * 2), Vector3.up, out _hit, 30, _layerMask))
        {
            _isCeiling = _hit.collider.CompareTag("T_Tunel");
        }

        if (_mustEnabledLights)
        {
            return;
        }

        EnableDipLights(_isCeiling);
    }

    /// <summary>
    /// Flips the state instead of setting it, so each call must pair an entry with an exit. A
    /// missed call leaves the lights inverted until IsCeiling runs again.
    /// </summary>
    public void SetOnTunnel()
    {
        _isCeiling = !_isCeiling;

        if (_mustEnabledLights)
        {
            return;
        }

        EnableDipLights(_isCeiling);
    }
    #endregion

    #region Other things

    /// <summary>
    /// Serializable so that each light group can be filled in the inspector.
    /// </summary>
    [Serializable]
    public class TrafficAILightsInfo
    {
        public List<Light> LightsComponents { get => _lightsComponents; set => _lightsComponents = value; }
        public List<GameObject> LightGameObjectsOn { get => _lightGameObjectsOn; set => _lightGameObjectsOn = value; }
        public List<GameObject> LightGameObjectsOff { get => _lightGameObjectsOff; set => _lightGameObjectsOff = value; }
        public string ShaderPropertyName { get => _shaderPropertyName; set => _shaderPropertyName = value; }

        [SerializeField]
        private List<Light> _lightsComponents = new List<Light>();
        [SerializeField]
        private List<GameObject> _lightGameObjectsOn = new List<GameObject>();
        [SerializeField]
        private List<GameObject> _lightGameObjectsOff = new List<GameObject>();
        [SerializeField]
        private string _shaderPropertyName;
    }

    #endregion

}
