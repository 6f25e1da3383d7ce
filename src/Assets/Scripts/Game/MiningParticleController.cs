using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using IVehicleRigidbody = VehicleDynamics.IVehicleRigidbody;

public class MiningParticleController : MonoBehaviour, IInitializeInScene, IFinalizeInScene
{
    //Partycle System containers
    private List<MiningParticleDescriptor> _throwParticleDescriptors = new List<MiningParticleDescriptor>();
    private List<MiningParticleDescriptor> _diggParticleDescriptors = new List<MiningParticleDescriptor>();
    private List<MiningParticleDescriptor> _pushParticleDescriptors = new List<MiningParticleDescriptor>();
    private List<MiningParticleDescriptor> _movementParticleDescriptors = new List<MiningParticleDescriptor>();
    public float particleOffsetTime = 2f;
    public VehicleCargoContainer _vehicleContainer;
    private IVehicleRigidbody _vehicleRigidboby;
    [SerializeField]
    private double _vehicleSpeedThreshold = 5;

    public bool isBackArm = false;

    [Inject]
    private IVehicleService _vehicleService;
    [Inject]
    private IEnvironmentService _environmentService;
    private bool movementActive = false;
    private ParticleSystemEnvironmentConfiguration particleSystemEnvironmentConfiguration = null;
    private List<ParticleSystemEnvironmentConfiguration> _environmentConfigurations = new List<ParticleSystemEnvironmentConfiguration>();
    private float _timeTillSleep;
    private float _lastTime;
    private float _lastTimeforPush;
    private ITracks _trackController;
    private bool _isTrackVehicle = false;

    #region Initialization

    [Inject]
    private void Initialize(IOrchestrator o)
    {
        SubscribeToFlow(o);
        enabled = false;
    }

    private void OnVehicleServiceReady()
    {
        MiningParticleDescriptor[] miningParticleDescriptors =
            _vehicleService.MainVehicle.GetComponentsInVehicle<MiningParticleDescriptor>();
        _trackController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ITracks>();
        _isTrackVehicle = ObjectUtil.IsNotNull(_trackController);
        
        foreach (MiningParticleDescriptor miningParticleDescriptor in miningParticleDescriptors)
        {
            if (miningParticleDescriptor.isBackArm == isBackArm)
            {
                if (miningParticleDescriptor.ParticleEmmiterType == TMiningParticleSystem.DIGGER)
                {
                    _diggParticleDescriptors.Add(miningParticleDescriptor);
                }
                else if (miningParticleDescriptor.ParticleEmmiterType == TMiningParticleSystem.THROWER)
                {
                    _throwParticleDescriptors.Add(miningParticleDescriptor);
                }
                else if (miningParticleDescriptor.ParticleEmmiterType == TMiningParticleSystem.PUSHER)
                {
                    _pushParticleDescriptors.Add(miningParticleDescriptor);
                }
                else if (miningParticleDescriptor.ParticleEmmiterType == TMiningParticleSystem.MOVEMENT)
                {
                    _movementParticleDescriptors.Add(miningParticleDescriptor);
                }
            }
        }

        _vehicleContainer.OnRatioVariation += _cargoContainer_OnRatioVariation;
        _vehicleRigidboby = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();
        enabled = true;
    }

    #endregion

    private void _cargoContainer_OnRatioVariation(float previousCargo, float newCargo)
    {
        if (_vehicleContainer.isActiveAndEnabled == (newCargo >= 0.05f))
        {
            if (previousCargo > newCargo)
            {
                foreach (var miningParticleDescriptor in _throwParticleDescriptors)
                {
                    if (!miningParticleDescriptor.ParticleEmmiter.isPlaying)
                    {
                        miningParticleDescriptor.ParticleEmmiter.Play();
                    }
                }
            }
            else
            {
                foreach (var miningParticleDescriptor in _diggParticleDescriptors)
                {
                    if (!miningParticleDescriptor.ParticleEmmiter.isPlaying)
                    {
                        miningParticleDescriptor.ParticleEmmiter.Play();
                    }
                }
            }
        }

        _lastTime = Time.timeSinceLevelLoad;
        enabled = true;
    }

    void Update()
    {
        if (Time.timeSinceLevelLoad - _lastTime > particleOffsetTime)
        {
            foreach (var miningParticleDescriptor in _throwParticleDescriptors)
            {
                miningParticleDescriptor.ParticleEmmiter.Stop();
            }
            foreach (var miningParticleDescriptor in _diggParticleDescriptors)
            {
                miningParticleDescriptor.ParticleEmmiter.Stop();
            }
        }

        if (!movementActive && (_isTrackVehicle && TracksAreMoving() || Mathf.Abs((float)_vehicleRigidboby.SpeedInKilometersPerHour()) > (float)_vehicleSpeedThreshold))
        {
            foreach (var movementParticleDescriptor in _movementParticleDescriptors)
            {
                movementParticleDescriptor.ParticleEmmiter.Play();
                movementActive = true;
            }
        }
        else if (movementActive && (_isTrackVehicle && !TracksAreMoving() || Mathf.Abs((float)_vehicleRigidboby.SpeedInKilometersPerHour()) <= (float)_vehicleSpeedThreshold))
        {
            foreach (var movementParticleDescriptor in _movementParticleDescriptors)
            {
                movementParticleDescriptor.ParticleEmmiter.Stop();
                movementActive = false;
            }
        }
    }

    private bool TracksAreMoving()
    {
        return _trackController.LeftTrack != 0 || _trackController.RightTrack != 0;
    }

    private void OnDisable()
    {
        foreach (var miningParticleDescriptor in _throwParticleDescriptors)
        {
            miningParticleDescriptor.ParticleEmmiter.Stop();
        }
        foreach (var miningParticleDescriptor in _diggParticleDescriptors)
        {
            miningParticleDescriptor.ParticleEmmiter.Stop();
        }
    }
    
    #region Flow Management
    
    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        orchestrator.SubscribeInitializeInScene(this);
    }

    public void InitializeInScene()
    {
        _vehicleService.SubscribeVehicleReady(OnVehicleServiceReady);

        if (_environmentService.IsServiceReady)
        {
            SubscribeParticlesSystems();
        }
        else
        {
            _environmentService.OnServiceReady += EnvironmentReady;
        }
    }

    public void FinalizeInScene()
    {
        foreach (var environmentConfiguration in _environmentConfigurations)
        {
            _environmentService.OnEnvConfiguration -=
                environmentConfiguration.OnEnvConfiguration;
        }
        _environmentConfigurations.Clear();
    }
    #endregion
    
    private void EnvironmentReady(IService service)
    {
        if (service != null)
        {
            _environmentService.OnServiceReady -= EnvironmentReady;
            SubscribeParticlesSystems();
        }
    }
    
    private void SubscribeToEnvironmentChange(MiningParticleDescriptor miningParticleDescriptor)
    {
        var gameObject = miningParticleDescriptor.gameObject;
        particleSystemEnvironmentConfiguration = gameObject.GetComponent<ParticleSystemEnvironmentConfiguration>();
        
        if (ObjectUtil.IsNotNull(particleSystemEnvironmentConfiguration))
        {
            particleSystemEnvironmentConfiguration.OnEnvConfiguration(_environmentService.EnvironmentConfig);

            _environmentService.OnEnvConfiguration +=
                particleSystemEnvironmentConfiguration.OnEnvConfiguration;
            _environmentConfigurations.Add(particleSystemEnvironmentConfiguration);
        }
    }

    private void SubscribeParticlesSystems()
    {
        for (int i = 0; i < _movementParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_movementParticleDescriptors[i]);
        }

        for (int i = 0; i < _diggParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_diggParticleDescriptors[i]);
        }

        for (int i = 0; i < _pushParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_pushParticleDescriptors[i]);
        }

        for (int i = 0; i < _throwParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_throwParticleDescriptors[i]);
        }
    }
}
