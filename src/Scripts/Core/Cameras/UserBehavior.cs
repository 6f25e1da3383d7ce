namespace TellaDor.Services
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Simulates on an environment camera how the driver sees when drunk (breathalyzer level: the view sways and
    /// blurs) or tired (tiredness level: the eyes close for a moment now and then). The levels come from the exercise
    /// parameters BREATHALYZER_LEVEL and TIREDNESS_LEVEL, or are set by the instructor.
    /// </summary>
    public class UserBehavior : MonoBehaviour
    {
        /// <summary>
        /// Exercise parameter holding the breathalyzer level.
        /// </summary>
        public const string BREATHALYZER_PARAMETER = "BREATHALYZER_LEVEL";

        /// <summary>
        /// Exercise parameter holding the tiredness level.
        /// </summary>
        public const string TIREDNESS_PARAMETER = "TIREDNESS_LEVEL";

        /// <summary>
        /// Sway amplitude of the view (degrees) for each breathalyzer level.
        /// </summary>
        private static readonly Dictionary<BreathalyzerLevel, float> SwayByLevel = new Dictionary<BreathalyzerLevel, float>
        {
            { BreathalyzerLevel.NONE, 0f },
            { BreathalyzerLevel.LOW, 0.5f },
            { BreathalyzerLevel.MEDIUM, 1.5f },
            { BreathalyzerLevel.HIGH, 3f },
        };

        /// <summary>
        /// Blur amount (0-1) for each breathalyzer level.
        /// </summary>
        private static readonly Dictionary<BreathalyzerLevel, float> BlurByLevel = new Dictionary<BreathalyzerLevel, float>
        {
            { BreathalyzerLevel.NONE, 0f },
            { BreathalyzerLevel.LOW, 0.15f },
            { BreathalyzerLevel.MEDIUM, 0.4f },
            { BreathalyzerLevel.HIGH, 0.75f },
        };

        /// <summary>
        /// Seconds between two eye closings for each tiredness level (0 = never).
        /// </summary>
        private static readonly Dictionary<TirednessLevel, float> BlinkIntervalByLevel = new Dictionary<TirednessLevel, float>
        {
            { TirednessLevel.NONE, 0f },
            { TirednessLevel.MEDIUM, 30f },
            { TirednessLevel.HIGH, 12f },
        };

        /// <summary>
        /// Seconds the eyes stay closed for each tiredness level.
        /// </summary>
        private static readonly Dictionary<TirednessLevel, float> BlinkDurationByLevel = new Dictionary<TirednessLevel, float>
        {
            { TirednessLevel.NONE, 0f },
            { TirednessLevel.MEDIUM, 0.8f },
            { TirednessLevel.HIGH, 1.6f },
        };

        /// <summary>
        /// Sway period, in seconds.
        /// </summary>
        [SerializeField]
        private float swayPeriod = 4f;

        /// <summary>
        /// The camera's local rotation without the sway.
        /// </summary>
        private Quaternion baseRotation = Quaternion.identity;

        /// <summary>
        /// The sway currently added to the camera's local rotation.
        /// </summary>
        private Quaternion appliedSway = Quaternion.identity;

        /// <summary>
        /// Seconds until the next eye closing.
        /// </summary>
        private float timeToNextBlink;

        /// <summary>
        /// Seconds the eyes still stay closed.
        /// </summary>
        private float closedTimeLeft;

        /// <summary>
        /// Gets the current breathalyzer level.
        /// </summary>
        public BreathalyzerLevel BreathalyzerLevel { get; private set; }

        /// <summary>
        /// Gets the current tiredness level.
        /// </summary>
        public TirednessLevel TirednessLevel { get; private set; }

        /// <summary>
        /// Gets how blurred the view is (0 = sharp, 1 = fully blurred).
        /// </summary>
        public float BlurAmount
        {
            get { return BlurByLevel[this.BreathalyzerLevel]; }
        }

        /// <summary>
        /// Gets how closed the eyes are (0 = open, 1 = closed).
        /// </summary>
        public float EyesClosedAmount { get; private set; }

        /// <summary>
        /// Takes the levels of the exercise parameters.
        /// </summary>
        /// <param name="contextService">The context holding the exercise parameters.</param>
        /// <param name="applyNow">If set to <c>true</c>, the tiredness effect starts at once instead of after a full interval.</param>
        public void Init(IContextService contextService, bool applyNow)
        {
            this.baseRotation = this.transform.localRotation;
            this.appliedSway = Quaternion.identity;

            BreathalyzerLevel breathLevel = BreathalyzerLevel.NONE;
            TirednessLevel tiredLevel = TirednessLevel.NONE;
            Dictionary<string, string> parameters = contextService == null ? null : contextService.OriginalExerciseParameteres;
            string value;
            if (parameters != null && parameters.TryGetValue(BREATHALYZER_PARAMETER, out value) && !string.IsNullOrEmpty(value))
            {
                Enum.TryParse(value.Trim(), true, out breathLevel);
            }

            if (parameters != null && parameters.TryGetValue(TIREDNESS_PARAMETER, out value) && !string.IsNullOrEmpty(value))
            {
                Enum.TryParse(value.Trim(), true, out tiredLevel);
            }

            this.ApplyBreathalyerLevel(breathLevel);
            this.ApplyTirednessLevel(tiredLevel, applyNow);
        }

        /// <summary>
        /// Applies a breathalyzer level.
        /// </summary>
        /// <param name="level">The level.</param>
        public void ApplyBreathalyerLevel(BreathalyzerLevel level)
        {
            this.BreathalyzerLevel = level;
        }

        /// <summary>
        /// Applies a tiredness level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="restartTimer">If set to <c>true</c>, the next eye closing is counted from now.</param>
        public void ApplyTirednessLevel(TirednessLevel level, bool restartTimer)
        {
            this.TirednessLevel = level;
            if (restartTimer || this.timeToNextBlink <= 0f)
            {
                this.timeToNextBlink = BlinkIntervalByLevel[level];
            }

            if (level == TirednessLevel.NONE)
            {
                this.closedTimeLeft = 0f;
                this.EyesClosedAmount = 0f;
            }
        }

        /// <summary>
        /// Moves to the next (or previous) breathalyzer level, staying at the ends.
        /// </summary>
        /// <param name="nextLevel">If set to <c>true</c> the next level, otherwise the previous one.</param>
        public void ApplyNextBreathalyerLevel(bool nextLevel)
        {
            int count = Enum.GetValues(typeof(BreathalyzerLevel)).Length;
            int index = Mathf.Clamp((int)this.BreathalyzerLevel + (nextLevel ? 1 : -1), 0, count - 1);
            this.ApplyBreathalyerLevel((BreathalyzerLevel)index);
        }

        /// <summary>
        /// Moves to the next (or previous) tiredness level, staying at the ends.
        /// </summary>
        /// <param name="nextLevel">If set to <c>true</c> the next level, otherwise the previous one.</param>
        public void ApplyNextTirednessLevel(bool nextLevel)
        {
            int count = Enum.GetValues(typeof(TirednessLevel)).Length;
            int index = Mathf.Clamp((int)this.TirednessLevel + (nextLevel ? 1 : -1), 0, count - 1);
            this.ApplyTirednessLevel((TirednessLevel)index, true);
        }

        /// <summary>
        /// Sways the view and closes the eyes as the levels ask.
        /// </summary>
        private void Update()
        {
            // Take out the previous sway so other code moving the camera keeps its rotation
            this.baseRotation = this.transform.localRotation * Quaternion.Inverse(this.appliedSway);

            float amplitude = SwayByLevel[this.BreathalyzerLevel];
            float phase = Time.time * 2f * Mathf.PI / Mathf.Max(0.1f, this.swayPeriod);
            this.appliedSway = Quaternion.Euler(amplitude * 0.5f * Mathf.Sin(phase * 0.7f), amplitude * Mathf.Sin(phase), amplitude * Mathf.Sin(phase * 1.3f));
            this.transform.localRotation = this.baseRotation * this.appliedSway;

            this.UpdateEyes(Time.deltaTime);
        }

        /// <summary>
        /// Counts down to the next eye closing and keeps the eyes closed for the level's duration.
        /// </summary>
        /// <param name="deltaTime">Seconds since the last frame.</param>
        private void UpdateEyes(float deltaTime)
        {
            float interval = BlinkIntervalByLevel[this.TirednessLevel];
            if (interval <= 0f)
            {
                this.EyesClosedAmount = 0f;
                return;
            }

            if (this.closedTimeLeft > 0f)
            {
                this.closedTimeLeft -= deltaTime;
                this.EyesClosedAmount = this.closedTimeLeft > 0f ? 1f : 0f;
                return;
            }

            this.timeToNextBlink -= deltaTime;
            if (this.timeToNextBlink <= 0f)
            {
                this.closedTimeLeft = BlinkDurationByLevel[this.TirednessLevel];
                this.timeToNextBlink = interval;
                this.EyesClosedAmount = 1f;
            }
        }

        /// <summary>
        /// Gives the camera back its rotation without sway.
        /// </summary>
        private void OnDisable()
        {
            this.transform.localRotation = this.transform.localRotation * Quaternion.Inverse(this.appliedSway);
            this.appliedSway = Quaternion.identity;
        }
    }
}
