/// <summary>
/// Base of the installers of the JALTALOR services (telemetry, ...).
/// </summary>
public abstract class JALTALORMonoInstaller : SMKMonoInstaller
{
}
