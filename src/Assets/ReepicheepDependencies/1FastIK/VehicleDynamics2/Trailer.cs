/*
 * Models a towed trailer with aids, an optional rollover generator, doors and suspension setup for
 * cargo. Braking distance and maximum speed come from the vehicle ahead, which is linked when a
 * towing vehicle calls SetVehicleBehind. Repositioning moves only the cargo.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class Trailer : Vehicle
    {
        //Dependencies
        [SerializeField]
        protected DoorCollection doors;
        [SerializeField]
        private SuspensionModifier suspensionModifier;

        AidsController aids;
        RolloverGenerator rolloverGenerator;


        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();

            aids = new AidsController();
            InjectVehiclePhysics(aids);
            AddInteriorComponent(typeof(IAids), aids);

      
            // The rollover generator is injected if present but never registered, so
            // GetInteriorComponent cannot return it.
            rolloverGenerator = GetComponentInChildren<RolloverGenerator>(true);
            InjectVehiclePhysics(rolloverGenerator,true);
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            AddInteriorComponent(typeof(IDoorCollection), doors);
            InjectVehicle(doors);

            if (cargoManager != null)
            {
                suspensionModifier.Setup(VehicleBase, cargoManager);
            }


        }

        /// <summary>
        /// vehicleAhead is only set when a towing vehicle calls SetVehicleBehind with this trailer,
        /// so calling either method before hitching throws NullReferenceException.
        /// </summary>
        public override float TheoricalBrakingDistanceInMeters()
        {
            return vehicleAhead.TheoricalBrakingDistanceInMeters();
        }
        public override float MaxSpeedInKilometersPerHour()
        {
            return vehicleAhead.MaxSpeedInKilometersPerHour();
        }
        /// <summary>
        /// This override does not call the base, so the physics body itself is not moved here, only
        /// the cargo.
        /// </summary>
        public override void Reposition(Vector3 position, Quaternion rot)
        {
            if (cargoManager!=null)
            {
                cargoManager.Reposition(position, rot);
            }
        }
    }
}
