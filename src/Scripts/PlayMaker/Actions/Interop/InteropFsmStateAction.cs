/*
 * Base for PlayMaker actions that wait on the interop service. OnEnter clears the pending event
 * and calls ExecuteInteropOperation, where a subclass sends its request and subscribes to the
 * service. The subclass's reply handler sets nextEvent, and OnUpdate fires that event once and
 * finishes the action. Subclasses that override OnUpdate do their own work before calling this
 * one, so FSM variables are written in the frame the event goes out. The fill helpers write
 * scenario parameters into the context service's parameter dictionary, with defaults for empty
 * values.
 */
using HutongGames.PlayMaker;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using System;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class InteropFsmStateAction : FsmStateAction
    {
        /// <summary>
        /// Event chosen from the reply; null means no reply has arrived yet, and OnUpdate keeps
        /// waiting.
        /// </summary>
        protected FsmEvent nextEvent;
        /// <summary>
        /// Prevents the event from being sent twice; it is reset on every entry.
        /// </summary>
        protected bool nextEventFired;
        /// <summary>
        /// A field initializer, so each action instance asks LogManager for its logger when it is
        /// created.
        /// </summary>
        protected IExtendedLogger logger = LogManager.Instance.GetLogger();
        private readonly string logTag = typeof(InteropFsmStateAction).ToString();

        /// <summary>
        /// Zenject fills the three [Inject] fields when it injects into the action; they are null
        /// before that.
        /// </summary>
        [Inject]
        protected IInteropService InteropService;

        [Inject]
        protected IConfiguration Configuration;
    
        [Inject]
        protected IContextService ContextService;
    
        /// <summary>
        /// Reply kept for the subclasses' error popups; it is not cleared on entry.
        /// </summary>
        protected IInterOpResult storedResult;

        public abstract void ExecuteInteropOperation();

        /// <summary>
        /// Capture the entering of the state and starts the interop operation
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            // Cleared before the operation starts. An event set synchronously inside
            // ExecuteInteropOperation, as EditorLoginAction does, therefore survives, while a
            // leftover from the previous entry does not.
            nextEvent = null;
            nextEventFired = false;
            ExecuteInteropOperation();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            
            // If there is an event to raise and this event hasn't been fired yet, do it now.
            if (nextEvent != null &&
                !nextEventFired)
            {
                // Set first, so the event is sent only once even though OnUpdate runs every frame.
                nextEventFired = true;

                // Invoke the action... fire the magic!
                Fsm.Event(nextEvent);
                Finish();
            }
        }

        protected void FillScheduledValues(ExerciseConfig fec)
        {
            AddScheduledValuesToContext(fec);
            // The configuration always comes from the first product exercise template, whatever
            // the scheduled config holds; the parameters are written before it.
            ContextService.CurrentExerciseConfiguration = new ExerciseConfiguration(Configuration.ExerciseTemplatesDB[Configuration.ProductExercises[0]]);
        }

        private void AddScheduledValuesToContext(ExerciseConfig fec)
        {
            // SCENARIO and VEHICLE_TYPE have no default, so if their translated value is empty
            // only a warning is logged. Every other key falls back to a fixed value when its
            // source is null or empty. For example, an empty SessionTime gives "1800" and an empty
            // DayTime gives "DAY". Non-empty values are passed through or translated.
            AddParameterToContext("SCENARIO", SocratesParametersTranslator.TranslateScenarioToSim(fec.Scenario));
            AddParameterToContext("DAYTIME", string.IsNullOrEmpty(fec.DayTime) ? "DAY" : SocratesParametersTranslator.TranslateDayTimeToSim(fec.DayTime));
            AddParameterToContext("WEATHER_TYPE", string.IsNullOrEmpty(fec.WeatherType) ? "SUNNY" : SocratesParametersTranslator.TranslateWeatherTypeToSim(fec.WeatherType));
            AddParameterToContext("WEATHER_INTENSITY", string.IsNullOrEmpty(fec.WeatherIntensity) ? "LOW" : fec.WeatherIntensity);
            AddParameterToContext("SPAWN_POINT", string.IsNullOrEmpty(fec.SpawnPoint) ? "1" : fec.SpawnPoint);
            AddParameterToContext("WIND_INTENSITY", string.IsNullOrEmpty(fec.WindIntensity) ? "MODERATE" : fec.WindIntensity);
            AddParameterToContext("WIND_DIRECTION", string.IsNullOrEmpty(fec.WindDirection) ? "EAST" : fec.WindDirection);
            AddParameterToContext("SESSION_TIME", string.IsNullOrEmpty(fec.SessionTime) ? "1800" : fec.SessionTime);
            AddParameterToContext("SNOW_THICKNESS", string.IsNullOrEmpty(fec.SnowThickness) ? "0.0" : fec.SnowThickness);
            AddParameterToContext("VEHICLE_TYPE", SocratesParametersTranslator.TranslateVehicleToSim(fec.VehicleType));
            AddParameterToContext("TRANSMISSION_TYPE", string.IsNullOrEmpty(fec.TransmissionType) ? "MANUAL" : SocratesParametersTranslator.TranslateTransmissionTypeToSim(fec.TransmissionType));
            AddParameterToContext("WEIGHT_CHARGE", string.IsNullOrEmpty(fec.WeightCharge) ? "0.00" : SocratesParametersTranslator.TranslatePayLoadSizeToSim(fec.WeightCharge));
            AddParameterToContext("CHARGE_TYPE", string.IsNullOrEmpty(fec.ChargeType) ? "PASSENGERS" : SocratesParametersTranslator.TranslatePayLoadDistributionToSim(fec.ChargeType));
            AddParameterToContext("CHARGE_VISCOSITY", string.IsNullOrEmpty(fec.ChargeViscosity) ? "LOW" : fec.ChargeViscosity);
            AddParameterToContext("POSITION_CHARGE", string.IsNullOrEmpty(fec.PositionCharge) ? "MIDDLE" : fec.PositionCharge);
            AddParameterToContext("LAT_POSITION_CHARGE", string.IsNullOrEmpty(fec.LateralPositionCharge) ? "MIDDLE" : fec.LateralPositionCharge);
            AddParameterToContext("VERT_POSITION_CHARGE", string.IsNullOrEmpty(fec.VerticalPositionCharge) ? "BOTTOM" : fec.VerticalPositionCharge);
            AddParameterToContext("ABS", string.IsNullOrEmpty(fec.ABS) ? "DEACTIVATE" : fec.ABS);
            AddParameterToContext("ASR", string.IsNullOrEmpty(fec.ASR) ? "DEACTIVATE" : fec.ASR);
            AddParameterToContext("ESP", string.IsNullOrEmpty(fec.ESP) ? "DEACTIVATE" : fec.ESP);
            AddParameterToContext("SPEED_LIMITER", string.IsNullOrEmpty(fec.SpeedLimiter) ? "DEACTIVATE" : fec.SpeedLimiter);
            AddParameterToContext("CRUISE_SPEED", string.IsNullOrEmpty(fec.CruiseSpeed) ? "DEACTIVATE" : fec.CruiseSpeed);
            AddParameterToContext("BLIND_SPOT_SENSOR", string.IsNullOrEmpty(fec.BlindSpotSensor) ? "DEACTIVATE" : fec.BlindSpotSensor);
            AddParameterToContext("PARKING_SENSOR", string.IsNullOrEmpty(fec.ParkingSensor) ? "DEACTIVATE" : fec.ParkingSensor);
            AddParameterToContext("CHAINS", string.IsNullOrEmpty(fec.Chains) ? "DEACTIVATE" : fec.Chains);
            AddParameterToContext("INCLINOMETER", string.IsNullOrEmpty(fec.Inclinometer) ? "DEACTIVATE" : fec.Inclinometer);
            AddParameterToContext("TRAFFIC_INTENSITY", string.IsNullOrEmpty(fec.TrafficIntensity) ? "0.66" : fec.TrafficIntensity);
            AddParameterToContext("BREATHALYZER_LEVEL", string.IsNullOrEmpty(fec.BreathalyzerLevel) ? "NONE" : fec.BreathalyzerLevel);
            AddParameterToContext("TIREDNESS_LEVEL", string.IsNullOrEmpty(fec.TirednessLevel) ? "NONE" : fec.TirednessLevel);
        }

        /// <summary>
        /// Writes the same parameters as FillScheduledValues but leaves
        /// CurrentExerciseConfiguration untouched, so the caller must set the configuration itself.
        /// </summary>
        protected void FillValuesFromTrainingManagerExercise(ExerciseConfig fec)
        {
            AddScheduledValuesToContext(fec);
        }

        private void AddParameterToContext(string key, string value)
        {
            // Existing keys are overwritten; an empty value leaves any earlier entry for that key
            // in place.
            if (!string.IsNullOrEmpty(value))
            {
                logger.Log(logTag, String.Format("Adding scheduled parameter [{0}] = [{1}]", key, value));
                ContextService.OriginalExerciseParameteres[key] = value;
            }
            else
            {
                logger.LogWarning(logTag, String.Format("Value for key [{0}] is null", key));
            }
        }
    }
}
