using VehicleDynamics;

namespace VehicleFactory
{
    /// <summary>Factory of a trailer: the common pieces plus the front joint that hooks it to the vehicle ahead.</summary>
    public class TrailerFactory : VehicleFactory
    {
        private readonly TrailerPieceCollection pieces;

        public TrailerFactory(TrailerPieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings)
            : base(pieces, parsedSettings, serializedSettings)
        {
            this.pieces = pieces;
        }

        public JointDescriptor InstantiateFrontJoint()
        {
            return pieces.frontJointPrefab.Get<JointDescriptor>();
        }
    }
}
