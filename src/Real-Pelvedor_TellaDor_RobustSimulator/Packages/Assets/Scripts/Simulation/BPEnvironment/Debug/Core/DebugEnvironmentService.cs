/*
 * Implements IEnvironmentService with very little behaviour. InitializeInScene fills a private
 * list of four debug presets, sets IsServiceReady and raises OnServiceReady, and it is the only
 * method here that changes the instance's state. The finalize and exercise-end hooks leave
 * everything as it is, so once ready the service stays ready. Properties without setters keep
 * their default values, and OnServiceReady is the only event this class raises.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class DebugEnvironmentService : IEnvironmentService
    {
        private Light sunLight;
        private bool _IsServiceReady;
        /// <summary>
        /// Null until InitializeInScene runs; only CreateEnvironmentPresets assigns it.
        /// </summary>
        private List<DebugEnvironmentPreset> debugPresets;

        /// <summary>
        /// Returns the interface name, not the class name, as the service name.
        /// </summary>
        public string ServiceName => "IEnvironmentService";

        /// <summary>
        /// Only InitializeInScene sets this to true, and nothing in the class sets it back to
        /// false.
        /// </summary>
        public bool IsServiceReady
        {
            get { return _IsServiceReady; }
            private set { _IsServiceReady = value; }
        }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public EnvironmentParams.TDaytime CurrentDaytime { get; private set; }
        public EnvironmentParams.TWeather CurrentWeather { get; private set; }
        public EnvironmentParams.TIntensity CurrentIntensity { get; private set; }
        public EnvironmentParams.TIntensity CurrentIntensityWind { get; private set; }
        /// <summary>
        /// CurrentDirectionWind, CurrentModifierEvents and Conditions have neither setter nor
        /// initializer, so they keep their defaults; CurrentModifierEvents is therefore null, not
        /// an empty list.
        /// </summary>
        public EnvironmentParams.TDirection CurrentDirectionWind { get; }
        public List<EnvironmentParams.TModifier> CurrentModifierEvents { get; }
        public IModifierEnvironment GetModifierEnabled(EnvironmentParams.TModifiers modifiersType)
        {
            throw new System.NotImplementedException();
        }

        public List<EnvironmentParams.TModifiers> GetTypesEnabled()
        {
            throw new System.NotImplementedException();
        }

        public List<IModifierEnvironment> GetModifiersEnabled()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The only publicly settable property; it starts at 0 and outside code can change it at
        /// any time.
        /// </summary>
        public int CurrentIntensityLists { get; set; }
        /// <summary>
        /// Nothing in this class assigns ModifiersApplied, so it reads as null.
        /// </summary>
        public List<IModifierEnvironment> ModifiersApplied { get; private set; }

        /// <summary>
        /// Subscribers to these events, and to those declared further down, get no calls from this
        /// class; only OnServiceReady is raised, in InitializeInScene.
        /// </summary>
        public event EnvironmentConfig OnEnvConfiguration;
        public event Daytime OnDaytime;
        public event Weather OnWeather;
        public event EnvModifier OnEnvModifier;
        public event Intensity OnIntensity;
        public IEnvironmentConfiguration EnvironmentConfig { get; private set; }
        public EnvironmentConditions Conditions { get; }


        /// <summary>
        /// The exercise configuration is not read. Presets are built first and the flag is set
        /// before the event fires, so a handler that checks IsServiceReady sees true. Calling this
        /// again rebuilds the preset list and raises OnServiceReady a second time.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            CreateEnvironmentPresets();
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady(this);
        }

        /// <summary>
        /// Does nothing, so IsServiceReady stays true and debugPresets is kept after finalization.
        /// </summary>
        public void FinalizeInScene()
        {
           
        }

        public void OnExerciseEndInScene()
        {
          
        }

        /// <summary>
        /// Replaces debugPresets with a fresh list on each call, so presets never pile up across
        /// repeated initializations. It holds one SUNNY preset and three RAINY presets whose second
        /// argument steps through 0, 0.5 and 1.
        /// </summary>
        void CreateEnvironmentPresets()
        {
            debugPresets = new List<DebugEnvironmentPreset>();

            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.SUNNY, 0f));

            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.RAINY, 0f));
            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.RAINY, 0.5f));
            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.RAINY, 1f));
        }

        public void NextDaytime()
        {
            throw new System.NotImplementedException();
        }

        public void NextWeather()
        {
            throw new System.NotImplementedException();
        }

        public void SetModifier(EnvironmentParams.TDaytime daytime)
        {
            throw new System.NotImplementedException();
        }

        public void SetModifier(EnvironmentParams.TWeather sunny)
        {
            throw new System.NotImplementedException();
        }

        public void OverrideModifier(EnvironmentParams.TWeather overrideWeather, EnvironmentParams.TIntensity overrideIntensity)
        {
            throw new System.NotImplementedException();
        }

        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment)
        {
            throw new System.NotImplementedException();
        }

        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment, bool toBeEnabled)
        {
            throw new System.NotImplementedException();
        }

        public void SetModifier(IModifierEnvironment modifierEnvironment,
            EnvironmentParams.TIntensity intensity)
        {
            throw new System.NotImplementedException();
        }

        public void UpIntensity()
        {
            throw new System.NotImplementedException();
        }

        public void DownIntensity()
        {
            throw new System.NotImplementedException();
        }

        public void SetIntensity(EnvironmentParams.TIntensity intensity)
        {
            throw new System.NotImplementedException();
        }

        public void SetModifier(EnvironmentParams.TModifiers modifierEnvironment)
        {
            throw new System.NotImplementedException();
        }

        public event ModifierChange OnModifierEnabled;
        public event ModifierChange OnModifierDisabled;
        public event ModifierValidate OnValidateFail;

        public EnvironmentParams.TIntensity GetIntensity()
        {
            throw new System.NotImplementedException();
        }

        public bool IsLowVisibility()
        {
            throw new System.NotImplementedException();
        }

        public void SetActiveBridgeManager(bool isOn)
        {
            throw new System.NotImplementedException();
        }

        public event WindConfig OnWindConfiguration;
        public void SetWindIntensity(EnvironmentParams.TIntensity intensity)
        {
            throw new System.NotImplementedException();
        }

        public void SetWindDirection(EnvironmentParams.TDirection direction)
        {
            throw new System.NotImplementedException();
        }

        public void DownWindIntensity()
        {
            throw new System.NotImplementedException();
        }

        public void UpWindIntensity()
        {
            throw new System.NotImplementedException();
        }

        public void UpdatedQuality()
        {
            throw new System.NotImplementedException();
        }

        public void UpdateQualityOut()
        {
            throw new System.NotImplementedException();
        }
    }
}
