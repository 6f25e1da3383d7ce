/*
 * Checks where the vehicle stopped relative to the selected bus stop and raises either
 * CorrectEvent or IncorrectEvent. On entry it captures the main vehicle's bounds and transform and
 * the bus stop's bounds and collider transform. It then passes them to a bounds containment test
 * and raises the event that matches the outcome.
 */
using HutongGames.PlayMaker;
using TellaDor.Pooling;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Passengers")]
    [Tooltip("Checks correct stop position for bus stop")]
    public class CheckStopPosition : FsmStateAction
    {
        public FsmEvent CorrectEvent;
        public FsmEvent IncorrectEvent;

        IVehicleService vehicleService;
        Bounds vehicleBounds;

        IPassengersService passengersService;
        Bounds busStopBounds;
        Transform busStopTransform;
        Transform vehicleTransform;

        /// <summary>
        /// The passenger service is optional and may be null; the vehicle service is required.
        /// </summary>
        [Inject]
        public void Construct([InjectOptional] IPassengersService pService, IVehicleService vService)
        {
            vehicleService = vService;
            passengersService = pService;
        }

        public override void OnEnter()
        {
            // Without a passenger service, no check is made and no event is raised.
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // Bounds and transforms are read once per entry, so the check reflects the vehicle's
            // position at that moment.
            vehicleBounds = vehicleService.MainVehicle.Dynamics.VehicleSizeQuery.Bounds;
            vehicleTransform = vehicleService.MainVehicle.Dynamics.VehicleTransform.Transform;

            busStopTransform = passengersService.GetSelectedBusStop().busStopCollider;
            busStopBounds = passengersService.GetSelectedBusStop().busStopBounds;

            CheckCorrectPosition();
        }

        #region Private Methods

        /// <summary>
        /// A null event field means that outcome is silently ignored.
        /// </summary>
        private void CheckCorrectPosition()
        {
            if (ContainBounds())
            {
                if (CorrectEvent != null)
                {
                    Fsm.Event(CorrectEvent);
                }
            }
            else
            {
                if (IncorrectEvent != null)
                {
                    Fsm.Event(IncorrectEvent);
                }
            }
        }

        public bool ContainBounds()
        {
            // The bus stop's bounds and transform come first and the vehicle's second. Each set of
            // bounds is paired with its own transform.
            return Utils.BoundsUtils.Contains(busStopBounds, busStopTransform, vehicleBounds, vehicleTransform);
        }

        #endregion Private Methods
    }
}
