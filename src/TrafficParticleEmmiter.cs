/*
 * Drives a traffic car's dust particle emission from its speed, depending on ground and
 * environment. Injection subscribes the component to the orchestrator's scene initialization.
 * InitializeInScene then gets the car components and dust system, checks the ground, and
 * subscribes to environment changes. The component destroys itself when the model descriptor is
 * missing or the first allowed ground is not named Gravel. Update emits only while emission is
 * authorized and the car's speed is above 5.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;

using UnityEngine;
using Zenject;
/// <summary>
/// TrafficParticleEmmiter.
/// This script is used to control the particle effects of the traffic vehicles
/// </summary> 
///
public class TrafficParticleEmmiter : MonoBehaviour, IInitializeInScene
{
	#region class properties
	private IEnvironmentService _environmentService;
	private ITrafficService _trafficService;
	private IGlobalSceneryService _globalSceneryService;
	private ParticleSystem _dustCloud;
	private SMKTrafficAI _trafficAI;
	private JALTALORTrafficSimpleCar _simplecar;
	ParticleSystem.EmissionModule emitter;
	private float _initialSpeed;
	private bool _emissionAuthorized;
	private ParticleSystem.EmissionModule _emitter;
	#endregion

	#region inherited UNITY methods

	#endregion

	#region class methods

	[Inject]
	private void Resolve(IOrchestrator orchestrator, IEnvironmentService environmentService, IGlobalSceneryService globalSceneryService)
	{
		SubscribeToFlow(orchestrator);
		_environmentService = environmentService;
		_globalSceneryService = globalSceneryService;
	}

	public void SubscribeToFlow(IOrchestrator orchestrator)
	{
		orchestrator.SubscribeInitializeInScene(this);
	}

	public void InitializeInScene()
	{
		RetrieveCarComponents();
		CheckFloor();
		_environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;
	}


	private void RetrieveCarComponents()
	{
		_simplecar = GetComponent<JALTALORTrafficSimpleCar>();
		_trafficAI = GetComponent<SMKTrafficAI>();
		var model = GetComponentInChildren<SMKTrafficVehicleGraphicsDescriptor>();

		if (model != null)
		{
			_dustCloud = model.DustParticleClone;

			if (ObjectUtil.IsNotNull(_dustCloud))
			{
				_dustCloud.gameObject.SetActive(true);
				// The emission module is cached and starts disabled; _initialSpeed keeps the dust
				// system's start speed as the base for scaling.
				_emitter = _dustCloud.emission;
				_emitter.enabled = false;
				_initialSpeed = _dustCloud.startSpeed;
			}
		}
		else
		{
			Destroy(this);
		}
	}
	private void CheckFloor()
	{
		var groundName = _globalSceneryService.SceneryData.allowedGrounds[0].name;

		if (groundName != "Gravel")
		{
			Destroy(this);
			return;
		}

		// Applies the environment configuration in effect at start; later changes arrive through
		// OnEnvConfiguration.
		OnEnvironmentConfiguration(_environmentService.EnvironmentConfig);
	}

	public void Initialize()
	{
		enabled = true;
	}

	private void OnDestroy()
	{
		_environmentService.OnEnvConfiguration -= OnEnvironmentConfiguration;
	}

	private void Update()
	{
		if (!_emissionAuthorized || ObjectUtil.IsNull(_dustCloud)) return;

		if (_trafficAI.CarSpeed > 5)
		{
			// Start speed scales with speed over maximum: a base of 2 at speed 30 with maximum 60
			// gives 1.
			_dustCloud.startSpeed = _initialSpeed * _trafficAI.CarSpeed / _simplecar.maxSpeed;
			_emitter.enabled = true;
		}
		else
		{
			_emitter.enabled = false;
		}
	}
	#endregion


	#region private class methods
	private void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
	{
		void DisableWeatherParticleEffects()
		{
			_emissionAuthorized = false;

			if (ObjectUtil.IsNotNull(_dustCloud))
				_emitter.enabled = false;
		}

		// Emission is authorized only for daytime with sunny weather; any other combination also
		// disables the emitter at once.
		bool weatherCondition = environmentConfiguration.CurrentDaytime == EnvironmentParams.TDaytime.DAY &&
								environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.SUNNY;

		bool groundCondition = true;

		if (weatherCondition && groundCondition)
		{
			_emissionAuthorized = true;
		}
		else
		{
			DisableWeatherParticleEffects();
		}
	}
	#endregion

	#region Getters_Setters
	#endregion
}
