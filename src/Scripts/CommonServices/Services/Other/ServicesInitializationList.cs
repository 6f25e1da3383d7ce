using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services.Audio;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Locutions;
using TellaDor.Services.Registry;
using TellaDor.Services.SceneryService;
using TellaDor.Services.TrainingManager;

namespace TellaDor.Services
{
    /// <summary>
    /// The order in which the orchestrators initialize the services: the global ones at start-up
    /// ("globalInitializationOrder") and the scene ones when an exercise is loaded ("initializationOrder").
    /// </summary>
    public static class ServicesInitializationList
    {
        public static readonly List<Type> GlobalInitializationOrder = new List<Type>()
        {
            {typeof (IConfiguration)},
            {typeof (ILocalizationService)},
            {typeof (IGlobalLocutionService)},
            {typeof (IGlobalAudioService)},
            {typeof (IVehicleDatabaseService)},
            {typeof (ICoroutineService)},
            {typeof (IContextService)},
            {typeof (ISimFleetService)},
            {typeof (ITrainingManagerGlobalService)},
            {typeof (IInteropService)},
            {typeof (IFingerprintService)},
            {typeof (IBundleService)},
            {typeof (IGlobalSceneryService)},
            {typeof (IGlobalCameraService)},
            {typeof (IGUIService)},
            {typeof (IInputService)},
            {typeof (IHeadTrackingService)},
            {typeof (INetworkService)},
            {typeof (INetworkMessageService)},
            {typeof (IRegistryService)},
            {typeof (IGlobalTelemetryService)},
            {typeof (IRemoteFileService)},
        };

        public static readonly List<Type> SceneInitializationOrder = new List<Type>()
        {
            {typeof (ISceneGUIService)},
            {typeof (IDataBusService)},
            {typeof (ISceneryService)},
            {typeof (IEnvironmentService)},
            {typeof (IGameObjectCreationService)},
            {typeof (ISpawnPointService)},
            {typeof (VehicleDynamics.IVehicleService)},
            {typeof (IRecordService)},
            {typeof (ISceneReplayService)},
            {typeof (Telemetry.ITelemetryService)},
            {typeof (Infraction.IInfractionService)},
            {typeof (IStatisticService)},
            {typeof (IDriverLicenseService)},
        };
    }
}
