/*
 * A Zenject installer that picks the telemetry binding from the simulator mode. When
 * installTelemetry is off it binds only the dummy service and returns. Otherwise the mode checks
 * are separate ifs rather than else-ifs, so every mode that reports true adds its own binding: PI
 * telemetry for instructor, the file replay service for replay, and the prefab service for
 * simulation and test scenes.
 */
using UnityEngine;

using Zenject;
using TellaDor.Services.Telemetry;
using TellaDor.Services;

public class TelemetryInstaller : JALTALORMonoInstaller
{
    public GameObject telemetryService;
    public GameObject piTelemetryService;
    public bool installTelemetry = true;

    public override void InstallBindings()
    {
        if (!installTelemetry) {
            InstallFakeTelemetry();
            return;
        }
        if (SimMode.IsInstructorMode())
        {
            InstallPITelemetry();
        }
        if (SimMode.IsReplayMode())
        {
            InstallReplayTelemetry();
        }
        if (SimMode.IsSimulationMode())
        {
            InstallTelemetry();
        }
        if (SimMode.IsTestSceneMode())
        {
            InstallTelemetry();
        }
    }

    private void InstallTelemetry()
    {
        // FromPrefab instantiates the prefab and takes the TelemetryService component from it;
        // AsSingle gives one instance for all of its interfaces.
        Container.BindAllInterfaces<TelemetryService>().FromPrefab(telemetryService).AsSingle();
    }

    private void InstallPITelemetry()
    {
        Container.BindAllInterfaces<PITelemetryService>().FromPrefab(piTelemetryService).AsSingle();
    }

    private void InstallReplayTelemetry()
    {
        // The replay service is bound only to ITelemetryService and ISceneService, not to all of
        // its interfaces.
        Container.Bind<ITelemetryService>().To<ReplayTelemetryService>().AsSingle();
        Container.Bind<ISceneService>().To<ReplayTelemetryService>().AsSingle();
    }

    private void InstallFakeTelemetry()
    {
        Container.BindAllInterfaces<DummyTelemetryService>().AsSingle();
    }
}
