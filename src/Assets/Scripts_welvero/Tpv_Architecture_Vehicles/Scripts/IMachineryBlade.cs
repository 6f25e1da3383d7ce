namespace VehicleDynamics {
    /// <summary>
    /// The front blade of a track machine (bulldozer).
    /// </summary>
    public interface IMachineryBlade : IWheelLoaderWrapperBase {
        float BoomPosition { get; }
        float BucketPosition { get; }
    }
}
