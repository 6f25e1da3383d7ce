using System;
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The product (simulator model) being run: its identity, the FSMs and resources it uses, the features it
    /// offers and its exercises. ProductParameters holds every parameter of the product file; they also override
    /// the keys of Application.xml in IConfiguration.GetStrValue.
    /// </summary>
    public interface IProductModel
    {
        String ProductKey { get; }

        int ProductId { get; }

        bool IsPI { get; }

        Dictionary<String, Param> ProductParameters { get; }

        string[] AvailableExercises { get; }

        string[] ConfigurationParams { get; }

        #region FSMs and resources

        string ProductSimulatorFsmPrefabName { get; }

        string ProductLoginFsmPrefabName { get; }

        string ProductGUIManagerConfig { get; }

        string HudPositionConfiguration { get; }

        string HudPositionConfigurationVR { get; }

        string ScreenConfigurations { get; }

        string ScreenConfigurationsVR { get; }

        string ProductLogoFileName { get; }

        string ProductStatisticsFilter { get; }

        string Audiobank { get; }

        string ProductSocratesURL { get; }

        #endregion

        #region Instructor vehicle

        string ProductInstructorVehicle { get; }

        string ProductInstVehicleTransmission { get; }

        string ProductInstVehicleBillboard { get; }

        #endregion

        /// <summary>Instructor of the product's profile (the class named by the InstructorProfileType parameter).</summary>
        IInstructor InstructorProfileType { get; }

        #region Features

        bool ProductHasTirednessLevel { get; }

        bool ProductHasBreathalyzerLevel { get; }

        bool ProductHasWindPanel { get; }

        bool ProductHasObserverPanel { get; }

        bool ProductHasLateralAdherence { get; }

        bool ProductEnvironmentModifiers { get; }

        bool ProductEnableEntitiesCrossing { get; }

        bool ProductInfractionsNotification { get; }

        bool OYDEnabled { get; }

        float ProductResultsTime { get; }

        float LocutionRate { get; }

        int ForkliftWheelMode { get; }

        int CPFDigits { get; }

        #endregion
    }
}
