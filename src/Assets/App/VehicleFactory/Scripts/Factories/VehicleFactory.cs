using UnityEngine;
using VehicleDynamics;

namespace VehicleFactory
{
    /// <summary>
    /// Builds the pieces of one vehicle (physics, model, cargo, joints, lights) from its piece collection, and holds
    /// the exercise (parsed) and prefab (serialized) settings the user vehicle applies once built.
    /// Each InstantiateX creates a new copy of the matching piece; the pieces must have been loaded
    /// (VehiclePiece.SetSpawnServiceAndLoad) first.
    /// </summary>
    public abstract class VehicleFactory
    {
        private readonly VehiclePieceCollection pieces;

        protected VehicleFactory(VehiclePieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings)
        {
            this.pieces = pieces;
            ParsedSettings = parsedSettings;
            SerializedSettings = serializedSettings;
        }

        public int Id
        {
            get { return pieces.id; }
        }

        public ParsedSettings ParsedSettings { get; private set; }

        public SerializedSettings SerializedSettings { get; private set; }

        /// <summary>The root of the vehicle: its user vehicle (of the vehicle's kind) with its dynamics.</summary>
        public TellaDor.Vehicles.BaseUserVehicle InstantiateRoot()
        {
            return pieces.rootPrefab.Get<TellaDor.Vehicles.BaseUserVehicle>();
        }

        public VPPIntegration InstantiatePhysics()
        {
            return pieces.physicsPrefab.Get<VPPIntegration>();
        }

        public GameObject InstantiateGraphics()
        {
            return pieces.model3DPrefab.Get<GameObject>();
        }

        public GameObject InstantiateCargo()
        {
            return pieces.cargoPrefab.Get<GameObject>();
        }

        /// <summary>The joint at the back of this vehicle that a trailer hooks onto.</summary>
        public JointDescriptor InstantiateBehindJoint()
        {
            return pieces.behindJointPrefab.Get<JointDescriptor>();
        }

        /// <summary>The vehicle's light set, or null when the collection has none.</summary>
        public VehicleLightsDescriptor InstantiateLights()
        {
            if (pieces.lightsPrefab == null || pieces.lightsPrefab.instantiateFrom == VehiclePiece.InstantiateFrom.None)
            {
                return null;
            }
            return pieces.lightsPrefab.Get<VehicleLightsDescriptor>();
        }
    }
}
