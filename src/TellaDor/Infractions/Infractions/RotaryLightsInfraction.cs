/*
 * Flags moving faster than 5 km/h, in either direction, while the rotary lights are off. Init
 * takes the vehicle rigidbody, builds the edge detector and subscribes one handler to two data bus
 * keys, so a change on either key overwrites the same _light flag. Update combines that flag with
 * the speed and feeds the detector, whose OnHigh event fires the infraction. Dispose unsubscribes
 * both keys before destroying the component.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class RotaryLightsInfraction : InfractionMonobehaviour
    { 
        #region Injection

        private IDataBusService _databus;
        private IVehicleService _vehicleService;

        [Inject]
        private void Construct(IVehicleService vehicleService, IDataBusService databus)
        {
            _vehicleService = vehicleService;
            enabled = false;
            _databus = databus;
        }

        #endregion

        private FilteredSignalEdge _flankedRotary = null;
        private IVehicleRigidbody _vehicleRigidbody;
        private bool _infraction;
        /// <summary>
        /// Starts false, so the lights count as off until the first data bus change arrives.
        /// </summary>
        private bool _light;

        public override void Init()
        {
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            
            _flankedRotary = new FilteredSignalEdge(0f, 0f);

            _databus.SubscribeOnChangeValue(DataBusKey.SnowplowRotaryLights, RotaryLights);
            _databus.SubscribeOnChangeValue(DataBusKey.RotaryLight, RotaryLights);

            enabled = true;
            _initialized = true;

            _flankedRotary.OnHigh += OnRotaryLights;
        }

        private void OnRotaryLights()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            // Absolute speed is used, so -6 km/h with the lights off qualifies, while exactly 5
            // does not.
            _infraction = !_light && Mathf.Abs(_vehicleRigidbody.SpeedInKilometersPerHour()) > 5f;

            _flankedRotary.Update(_infraction);
        }

        private void RotaryLights(DataBusObject dataBusObject)
        {
            _light = (bool) dataBusObject.Value;
        }

        public override bool IsInfringing()
        {
            return _flankedRotary != null && _flankedRotary.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _databus.UnsubscribeOnChangeValue(DataBusKey.SnowplowRotaryLights, RotaryLights);
                _databus.UnsubscribeOnChangeValue(DataBusKey.RotaryLight, RotaryLights);
            }
            
            base.Dispose();
        }
    }
}
