using UnityEngine;
using VehicleDynamics;

namespace VehicleFactory
{
    /// <summary>Factory of a motor vehicle: the common pieces plus fuel tank, camera pivots and rearview pivots.</summary>
    public class MotorVehicleFactory : VehicleFactory
    {
        private readonly MotorVehiclePieceCollection pieces;

        public MotorVehicleFactory(MotorVehiclePieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings)
            : base(pieces, parsedSettings, serializedSettings)
        {
            this.pieces = pieces;
        }

        public BaseFuelTank InstantiateFuelTank()
        {
            return pieces.fuelTankPrefab.Get<BaseFuelTank>();
        }

        public CameraPivotDescritor InstantiateCameraPivot()
        {
            return pieces.cameraPivotPrefab.Get<CameraPivotDescritor>();
        }

        /// <summary>The pivots of the rearview mirrors (each one a RearviewDescriptor child).</summary>
        public GameObject InstantiateRearviewPivots()
        {
            return pieces.rearviewPivotsPrefab.Get<GameObject>();
        }

        public Perception.VehiclePerceptionController InstantiatePerception()
        {
            return pieces.perceptionPrefab.Get<Perception.VehiclePerceptionController>();
        }

        public TellaDor.Vehicles.WindshieldManager InstantiateWindshield()
        {
            return pieces.windshieldPrefab.Get<TellaDor.Vehicles.WindshieldManager>();
        }

        // The gadgets: gadget 0 is the vehicle's main (front) tool, gadget 1 the second (back) one.

        public GameObject InstantiateFrontShovelDigger()
        {
            return pieces.gadget0Prefab.Get<GameObject>();
        }

        public GameObject InstantiateBackShovelDigger()
        {
            return pieces.gadget1Prefab.Get<GameObject>();
        }

        public GameObject InstantiateFrontContainer()
        {
            return pieces.gadget0Prefab.Get<GameObject>();
        }

        public GameObject InstantiateBackContainer()
        {
            return pieces.gadget1Prefab.Get<GameObject>();
        }

        public Fork InstantiateFork()
        {
            return pieces.gadget0Prefab.Get<Fork>();
        }

        public Spreader InstantiateSpreader()
        {
            return pieces.gadget0Prefab.Get<Spreader>();
        }

        public SnowPlow InstantiateSnowPlow()
        {
            return pieces.gadget0Prefab.Get<SnowPlow>();
        }

        public SaltSpreaderHandler InstantiateSaltSpreader()
        {
            return pieces.gadget1Prefab.Get<SaltSpreaderHandler>();
        }

        public Chains InstantiateChains()
        {
            return pieces.gadget0Prefab.Get<Chains>();
        }
    }
}
