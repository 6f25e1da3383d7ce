using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using Zenject;

/// <summary>
/// Base of the product installers: they bind according to the configuration and the simulator mode.
/// </summary>
public abstract class SMKMonoInstaller : MonoInstaller
{
    [Inject]
    protected IConfiguration Configuration;

    [Inject]
    protected ISimulatorModes SimMode;
}
