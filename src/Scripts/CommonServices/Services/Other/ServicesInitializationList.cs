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
            {typeof (VR.IGlobalVRService)},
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

        /// <summary>
        /// The global order of the Training Manager (its mode): its exercise editor comes last, when the GUI that it hides
        /// and the configuration and localization that fill its lists are ready.
        /// </summary>
        public static readonly List<Type> TrainingManagerGlobalInitializationOrder = new List<Type>(GlobalInitializationOrder)
        {
            {typeof (ITrainingManagerEditorGlobalService)},
        };

        /// <summary>
        /// The scene order of an exercise: the deformables' service after the traffic, whose spawner and vehicle factory
        /// its AI dumpers come from (MiningCargoVehiclesManager takes them when it is made).
        /// </summary>
        public static readonly List<Type> SceneInitializationOrder = new List<Type>()
        {
            {typeof (ISceneGUIService)},
            {typeof (IDataBusService)},
            {typeof (ISceneryService)},
            {typeof (IPhysicEnvironmentService)},
            {typeof (IEnvironmentService)},
            {typeof (IGameObjectCreationService)},
            {typeof (ISpawnPointService)},
            {typeof (VehicleDynamics.IVehicleService)},
            {typeof (IStatefulGOsService)},
            {typeof (IMiniMapService)},
            {typeof (IAWSCameraService)},
            {typeof (IRearviewService)},
            {typeof (IVegetationService)},
            {typeof (IFrameRateService)},
            {typeof (ICullingService)},
            {typeof (VR.ISceneVRService)},
            {typeof (VehicleFactory.ITrafficVehicleFactoryService)},
            {typeof (ITrafficService)},
            {typeof (IDeformableMeshesOperationsService)},
            {typeof (IPassengerFactoryService)},
            {typeof (IPassengersService)},
            {typeof (ISceneAudioService)},
            {typeof (IRecordService)},
            {typeof (ISceneReplayService)},
            {typeof (Telemetry.ITelemetryService)},
            {typeof (Infraction.IInfractionService)},
            {typeof (IStatisticService)},
            {typeof (IDriverLicenseService)},
        };

        /// <summary>
        /// The camera services of the scene order, which the Training Manager's editor, with a camera of its own, has not.
        /// </summary>
        public static readonly List<Type> CameraSceneServices = new List<Type>()
        {
            {typeof (IAWSCameraService)},
            {typeof (IRearviewService)},
            {typeof (IFrameRateService)},
            {typeof (ICullingService)},
        };

        /// <summary>
        /// The scene order of the Training Manager's editor (its mode): the scenery's traffic lanes (the usual order's traffic
        /// service), its camera over the scenery, then the editor's scene service, which moves that camera and places the
        /// exercise's items.
        /// </summary>
        public static readonly List<Type> TrainingManagerEditorSceneInitializationOrder = new List<Type>(SceneInitializationOrder)
        {
            {typeof (IAWSCameraService)},
            {typeof (ITrainingManagerEditorSceneService)},
        };
    }
}
