namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment of the exercise: time of day, weather and its intensity, wind, and the modifiers (fog, oil,
    /// aquaplaning...) that the exercise or the instructor set. A scene service: it applies the exercise's
    /// environment in InitializeInScene and keeps the simulator and the instructor in sync.
    /// </summary>
    public interface IEnvironmentService : ISceneService
    {
        /// <summary>
        /// The environment as it is now.
        /// </summary>
        IEnvironmentConfiguration EnvironmentConfig { get; }

        /// <summary>
        /// What may be set and which modifiers exclude each other.
        /// </summary>
        EnvironmentConditions Conditions { get; }

        event ModifierChange OnModifierEnabled;
        event ModifierChange OnModifierDisabled;
        event ModifierValidate OnValidateFail;
        event EnvironmentConfig OnEnvConfiguration;
        event Daytime OnDaytime;
        event Weather OnWeather;
        event EnvModifier OnEnvModifier;
        event Intensity OnIntensity;
        event WindConfig OnWindConfiguration;

        void SetModifier(EnvironmentParams.TDaytime daytime);

        void SetModifier(EnvironmentParams.TWeather weather);

        /// <summary>
        /// Switches the modifier to the opposite state.
        /// </summary>
        void SetModifier(EnvironmentParams.TModifier modifierEnvironment);

        void SetModifier(EnvironmentParams.TModifier modifierEnvironment, bool toBeEnabled);

        void NextDaytime();

        void NextWeather();

        void SetIntensity(EnvironmentParams.TIntensity intensity);

        void UpIntensity();

        void DownIntensity();

        void SetWindIntensity(EnvironmentParams.TIntensity intensity);

        void SetWindDirection(EnvironmentParams.TDirection direction);

        void UpWindIntensity();

        void DownWindIntensity();

        /// <summary>
        /// Night, or a weather that lowers the visibility (rain, snow, hail, ice).
        /// </summary>
        bool IsLowVisibility();

        /// <summary>
        /// Switches the bridges to the rendering of the environment (sky, weather effects) on or off.
        /// </summary>
        void SetActiveBridgeManager(bool isOn);
    }
}
