using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using Zenject;

/// <summary>
/// Binds what the GUI service and its screens read: "descriptorsToComponents", the handlers (HCOM_*, *Handler) that a
/// screen adds for each descriptor (HDES_*) of its prefab, and "typeHudElements", the widget prefab that
/// CreateHUDElement instantiates for each type of data shown in a list (replays, sessions, results, configuration, the
/// free practice's parameters).
/// </summary>
public class HudInstaller : Installer<HudInstaller>
{
    /// <summary>Descriptor -> the handlers made for it (the descriptor each handler reads).</summary>
    public static readonly Dictionary<Type, Type[]> Handlers = new Dictionary<Type, Type[]>
    {
        // Menus of the simulator
        { typeof(HDES_LoginMenu), new[] { typeof(HCOM_LoginMenu) } },
        { typeof(HDES_Configuration), new[] { typeof(HCOM_Configuration) } },
        { typeof(HDES_CPFDigits), new[] { typeof(HCOM_DinamicCpfDigits) } },
        { typeof(HDES_StudentInfo), new[] { typeof(HCOM_StudentInfo) } },
        { typeof(HDES_MainMenu), new[] { typeof(HCOM_MainMenu) } },
        { typeof(HDES_FreePracticeMenu), new[] { typeof(HCOM_FreePracticeMenu) } },
        { typeof(HDES_ExerciseConfirm), new[] { typeof(HCOM_ExerciseConfirm) } },
        { typeof(HDES_TeachingPlanConfirm), new[] { typeof(HCOM_TeachingPlanConfirm) } },
        { typeof(HDES_CoursesTeachingPlan), new[] { typeof(HCOM_CoursesTeachingPlan) } },
        { typeof(HDES_ExercisesTeachingPlan), new[] { typeof(HCOM_ExercisesTeachingPlan) } },
        { typeof(HDES_Interlude), new[] { typeof(HCOM_Interlude) } },
        { typeof(HDES_Results), new[] { typeof(HCOM_Results) } },
        { typeof(HDES_ResultsParamDescription), new[] { typeof(HCOM_ResultsParamDescription) } },
        { typeof(HDES_SimulatorReplays), new[] { typeof(HCOM_SimulatorReplays) } },
        { typeof(HDES_SimulatorSessions), new[] { typeof(HCOM_SimulatorSessions) } },
        { typeof(HDES_Replay), new[] { typeof(HCOM_Replay) } },
        { typeof(HDES_Replay_GeneralPanel), new[] { typeof(HCOM_Replay_GeneralPanel) } },

        // In game
        { typeof(HDES_IG_Timer), new[] { typeof(HCOM_IG_Timer) } },
        { typeof(HDES_IG_MessagePanel), new[] { typeof(HCOM_IG_MessagePanel) } },
        { typeof(HDES_IG_IndicationsPanel), new[] { typeof(HCOM_IG_IndicationsPanel) } },
        { typeof(HDES_IG_GoalsPanel), new[] { typeof(HCOM_IG_GoalsPanel) } },
        { typeof(HDES_IG_LoadPanel), new[] { typeof(HCOM_IG_LoadPanel) } },
        { typeof(HDES_IG_ParkingSensorPanel), new[] { typeof(HCOM_IG_ParkingSensorPanel) } },
        { typeof(HDES_IG_ObserverPanel), new[] { typeof(HCOM_IG_ObserverPanel) } },
        { typeof(HDES_IG_WeatherAndTime), new[] { typeof(HCOM_IG_WeatherAndTime) } },
        { typeof(HDES_IG_InfractionsBar), new[] { typeof(HCOM_IG_InfractionsBar) } },
        { typeof(HDES_IG_MinimapPanel), new[] { typeof(HCOM_IG_MinimapPanel) } },
        { typeof(HDES_IG_InstructorPanel), new[] { typeof(HCOM_IG_InstructorPanel) } },
        { typeof(HDES_IG_InclinometerPanel), new[] { typeof(PPInclinometerHandler) } },

        // Dashboards of the vehicles (truck, pickup, dumper, loader, bulldozer, mining truck and excavator)
        { typeof(HDES_TP_Velocity), new[] { typeof(TPVelocityHandler) } },
        { typeof(HDES_TP_RPM), new[] { typeof(TPRPMHandler) } },
        { typeof(HDES_TP_LedRPM), new[] { typeof(TPLedRPMHandler) } },
        { typeof(HDES_TP_Gear), new[] { typeof(TPGearHandler) } },
        { typeof(HDES_TP_Gasoline), new[] { typeof(TPGasolineHandler) } },
        { typeof(HDES_TP_Lights), new[] { typeof(TPLightsHandler) } },
        { typeof(HDES_TP_RetarderAbsAsrOthers), new[] { typeof(TPRetarderABSAndOthersHandler) } },
        { typeof(HDES_TP_VehicleType), new[] { typeof(TPVehicleTypeHandler) } },
        { typeof(HDES_TP_OnboardTechnology), new[] { typeof(HCOM_TP_OnboardTechnology) } },
        { typeof(HDES_PP_Indicators), new[] { typeof(PPIndicatorsHandler) } },
        { typeof(HDES_PP_Lights), new[] { typeof(PPLightsHandler) } },
        { typeof(HDES_PP_Failures), new[] { typeof(PPFailuresHandler) } },
        { typeof(HDES_LSP_LightIndicators), new[] { typeof(HCOM_LSP_LightIndicators) } },
        { typeof(HDES_LSP_WaterHeatAndFuel), new[] { typeof(HCOM_LSP_WaterHeatAndFuel) } },
        { typeof(HDES_LSP_WeatherAndDayTime), new[] { typeof(HCOM_LSP_WeatherAndDayTime) } },
        { typeof(HDES_DP_Indicators), new[] { typeof(DPIndicatorsHandler) } },
        { typeof(HDES_DP_Lights), new[] { typeof(DPLightsHandler) } },
        { typeof(HDES_BDZP_RabbitTurtleMode), new[] { typeof(BDZPRabbitTurtleModeHandler) } },
        { typeof(HDES_BHP_BeltHandbrakePreheating), new[] { typeof(BHPBeltHandbrakePreheatingHandler) } },
        { typeof(HDES_BHP_Failures), new[] { typeof(BHPFailuresHandler) } },
        { typeof(HDES_EH5000_AutoSpeedMode), new[] { typeof(EH5000AutoSpeedModeHandler) } },
        { typeof(HDES_EH5000_Brakes), new[] { typeof(EH5000BrakeHandler) } },
        { typeof(HDES_EH5000_Dump), new[] { typeof(EH5000DumpHandler) } },
        { typeof(HDES_EH5000_Failures), new[] { typeof(EH5000FailuresHandler) } },
        { typeof(HDES_EH5000_GrillDry), new[] { typeof(EH5000GrillDryHandler) } },
        { typeof(HDES_EH5000_Indicators), new[] { typeof(EH5000IndicatorsHandler) } },
        { typeof(HDES_EH5000_Load), new[] { typeof(EH5000LoadHandler) } },
        { typeof(HDES_EH5000_Needles), new[] { typeof(EH5000NeedleHandler) } },
        { typeof(HDES_EH5000_RPM), new[] { typeof(EH5000RpmHandler) } },
        { typeof(HDES_EX5500_RabbitTurtle), new[] { typeof(EH5500RabbitTurtleHandler) } },
        { typeof(HDES_EX5500_Indicators), new[] { typeof(EX5500IndicatorsHandler) } },
        { typeof(HDES_EX5500_Load), new[] { typeof(EX5500LoadHandler) } },
        { typeof(HDES_EX5500_Needles), new[] { typeof(EX5500NeedleHandler) } },
        { typeof(HDES_EX5500_PrelubHeavyLoadAndOverRun), new[] { typeof(EX5500PrelubHeavyLoadAndOverRunHandler) } },

        // The instructor station
        { typeof(HDES_PI_Telemetry), new[] { typeof(HCOM_PI_Telemetry) } },
        { typeof(HDES_PI_VehicleTelemetry), new[] { typeof(HCOM_PI_VehicleTelemetry) } },
        { typeof(HDES_PI_GeneralPanel), new[] { typeof(HCOM_PI_GeneralPanel) } },
        { typeof(HDES_PI_Value), new[] { typeof(HCOM_PI_Value) } },
        { typeof(HDES_PI_SpawnValue), new[] { typeof(HCOM_PI_SpawnValue) } },
        { typeof(HDES_PI_InstructorCollision), new[] { typeof(HCOM_PI_InstructorCollision) } },
        { typeof(HDES_PI_PhysicsButton), new[] { typeof(HCOM_PI_PhysicsButton) } },
        { typeof(HDES_PI_CameraButton), new[] { typeof(HCOM_PI_CameraButton) } },
        { typeof(HDES_PI_SnowThickness), new[] { typeof(HCOM_PI_SnowThickness) } },
        { typeof(HDES_PI_TrafficIntensity), new[] { typeof(HCOM_PI_TrafficIntensity) } },
        { typeof(HDES_PI_Traffic), new[] { typeof(HCOM_PI_Traffic) } },
        { typeof(HDES_PI_UserBehavior), new[] { typeof(HCOM_PI_UserBehavior) } },
        { typeof(HDES_PI_WeatherModifiers), new[] { typeof(HCOM_PI_WeatherModifiers) } },
        { typeof(HDES_PI_Wind), new[] { typeof(HCOM_PI_Wind) } },
        { typeof(HDES_PI_Bus), new[] { typeof(HCOM_PI_Bus) } },
        { typeof(HDES_PI_Spawn), new[] { typeof(HCOM_PI_Spawn) } },
        { typeof(HDES_PI_CamStreaming), new[] { typeof(HCOM_PI_CamStreaming) } },
        { typeof(HDES_PI_SocratesAndTelemetryPanel), new[] { typeof(HCOM_PI_SocratesAndTelemetryPanel) } },
    };

    /// <summary>Type of the data of a list's row -> the widget prefab (Resources) that shows it.</summary>
    public static readonly Dictionary<string, string> Widgets = new Dictionary<string, string>
    {
        { typeof(SimulatorNetSession).ToString(), "SimulatorSessionButton" },
        { typeof(TellaDor.Common.ScenarioCommon.SessionInfo).ToString(), "ReplayButton" },
        { HWID.HWID_ResultsParameterHSelectionButton.ToString(), "ResultsParameterButton" },
        { typeof(ConfigurationParam).ToString(), "ConfigurationParameterButton" },
        { typeof(ExerciseParam).ToString(), "ExerciseParameterButton" },
        { HWID_ExerciseParamHUnselectableButton.ToString(), "TeachingPlanHeader" },
        { HButtonCourseAction.ToString(), "CourseButton" },
        { HButtonExerciseAction.ToString(), "ExerciseButton" },
    };

    public override void InstallBindings()
    {
        Container.Bind<Dictionary<string, string>>().WithId("descriptorsToComponents").FromInstance(
            Handlers.ToDictionary(pair => pair.Key.ToString(), pair => string.Join(",", pair.Value.Select(handler => handler.ToString()))));
        Container.Bind<List<Param>>().WithId("typeHudElements").FromInstance(Widgets.Select(pair => new Param(pair.Key, pair.Value)).ToList());
    }
}
