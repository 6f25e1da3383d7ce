/*
 * Holds the pooled appearance data for one passenger body: its type, gender, hair and shirt
 * choices, walk variant count and optional rain extras and wheelchair. Init sets the passenger
 * type and subscribes to environment modifier changes and the vehicle's spawn completion. It
 * removes each handler before adding it, so a body reused from a pool never has a handler
 * registered twice. OnDestroy removes both handlers.
 */
using VehicleDynamics;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Passengers
{
	public class PassengerDescriptor : MonoBehaviour {
		
		[SerializeField]
		public PassengerType _passengerType;
		
		[SerializeField]
		public LocalizationType _localizationType;
		
		[SerializeField]
		public GenderType _genderType;

		[SerializeField]
		public GameObject _rainExtras;

		[SerializeField]
		public PieceDescriptor[] _hairs;
		
		[SerializeField]
		public PieceDescriptor[] _shirts;

		[SerializeField] 
		public int _walkTypes; 
		
		/// <summary>
		/// Set by PassengerAnimationController.Init.
		/// </summary>
		public PassengerAnimationController Animation { get; set; }

		[Inject]
		private TellaDor.Services.EnvironmentService.IEnvironmentService environmentService;

		[Inject]
		private IVehicleService _vehicleService;
		
		/// <summary>
		/// Assigned by PassengerFactory.Create for handicapped passengers and cleared by
		/// ReleasePassenger.
		/// </summary>
		public GameObject WheelChair;

		public void Init(PassengerType passengerType)
		{
			environmentService.OnModifierEnabled -= EnvironmentService_OnModifierEnabled;
			// The rain handler is subscribed only when rain extras exist, because the handler
			// calls SetActive on them.
			if (ObjectUtil.IsNotNull(_rainExtras))
				environmentService.OnModifierEnabled += EnvironmentService_OnModifierEnabled;

			_passengerType = passengerType;
			_vehicleService.OnCompletedSpawn -= _vehicleService_OnCompletedSpawn;
			_vehicleService.OnCompletedSpawn += _vehicleService_OnCompletedSpawn;
		}

		private void OnDestroy()
		{
			if (environmentService != null)
				environmentService.OnModifierEnabled -= EnvironmentService_OnModifierEnabled;
			if (_vehicleService != null)
				_vehicleService.OnCompletedSpawn -= _vehicleService_OnCompletedSpawn;
		}

		private void EnvironmentService_OnModifierEnabled(TellaDor.Services.EnvironmentService.IModifierEnvironment environmentModifier)
		{
			if (environmentModifier.ModifierType == TellaDor.Services.EnvironmentService.EnvironmentParams.TModifiers.RAINY)
			{
				_rainExtras.SetActive(true);
				return;
			}
			// Any modifier other than RAINY hides the rain extras.
			_rainExtras.SetActive(false);
		}

		private void _vehicleService_OnCompletedSpawn()
		{
			// Only passengers with a wheelchair apply their last pose again once the vehicle
			// finishes spawning.
			if(WheelChair != null)
				Animation.SetLastPose();
		}
	}
}
