namespace VehicleDynamics
{
    /// <summary>
    /// How the wheel of a lateral (side-loading) forklift steers: as a normal forklift (-90..90 degrees), or with the
    /// Babel steering knob turning the wheels up to 180 or all the way round (360). Set by the product configuration
    /// (IProductModel.ForkliftWheelMode).
    /// </summary>
    public enum LateralForkliftWheelMode
    {
        FORKLIFT = 0,
        BABEL_180 = 1,
        BABEL_360 = 2
    }
}
