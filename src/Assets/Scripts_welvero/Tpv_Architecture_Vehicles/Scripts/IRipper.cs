namespace VehicleDynamics {
    /// <summary>
    /// The rear ripper of a track machine (bulldozer).
    /// </summary>
    public interface IRipper : IWheelLoaderWrapperBase {
    }
}
