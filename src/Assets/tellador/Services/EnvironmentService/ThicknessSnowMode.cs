namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Thickness of the snow on the deformable surfaces, in centimetres.
    /// </summary>
    public enum ThicknessSnowMode
    {
        Snow0,
        Snow15,
        Snow30,
        Snow40
    }
}
