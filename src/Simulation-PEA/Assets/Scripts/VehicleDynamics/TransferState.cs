namespace VehicleDynamics
{
    /// <summary>
    /// Position of a 4x4 transfer case: two-wheel drive (high range), four-wheel drive high range, four-wheel drive low range.
    /// TwoHi is another product's name for TwoH.
    /// </summary>
    public enum TransferState
    {
        TwoH,
        FourH,
        FourL,
        TwoHi = TwoH
    }
}
