using System;
using System.Globalization;
using TellaDor.Log;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The exercise clock. InitializeExercise starts the countdown of the exercise's SESSION_TIME (seconds,
    /// from the context's exercise parameters); when it reaches zero OnExerciseCompleted is raised once.
    /// Without a session time (missing, not a number, or zero or less) the exercise has no time limit
    /// (IsInfinite) and the clock counts the time elapsed instead. FinalizeExercise stops the clock.
    /// </summary>
    public class SMKTimeManager : ITickable
    {
        private const string SESSION_TIME_KEY = "SESSION_TIME";

        private readonly string logTag = typeof(SMKTimeManager).Name;

        private readonly IExtendedLogger logger = LogManager.Instance.GetLogger();

        [Inject]
        private IContextService _contextService;

        private float sessionTime;
        private float startTime;
        private float stopTime;
        private bool running;
        private bool started;
        private bool completed;

        /// <summary>
        /// Raised once when the exercise's time is up.
        /// </summary>
        public event Action OnExerciseCompleted;

        /// <summary>
        /// True when the exercise has no time limit.
        /// </summary>
        public bool IsInfinite { get; private set; }

        public void InitializeExercise()
        {
            sessionTime = ReadSessionTime();
            IsInfinite = sessionTime <= 0f;
            startTime = Time.time;
            running = true;
            started = true;
            completed = false;
            logger.Log(logTag, IsInfinite ? "Exercise started without time limit" : string.Format("Exercise started: {0} s", sessionTime));
        }

        public void FinalizeExercise()
        {
            if (running)
            {
                stopTime = Time.time;
                running = false;
                logger.Log(logTag, string.Format("Exercise finalized after {0} s", stopTime - startTime));
            }
        }

        /// <summary>
        /// The seconds left of the exercise (negative once the time is up), or the seconds elapsed when the
        /// exercise has no time limit; 0 before the exercise starts.
        /// </summary>
        public float GetCurrentTime()
        {
            if (!started)
            {
                return 0f;
            }

            float elapsed = (running ? Time.time : stopTime) - startTime;
            return IsInfinite ? elapsed : sessionTime - elapsed;
        }

        public void Tick()
        {
            if (!running || IsInfinite || completed)
            {
                return;
            }

            if (GetCurrentTime() <= 0f)
            {
                completed = true;
                logger.Log(logTag, "Exercise time is up");
                if (OnExerciseCompleted != null)
                {
                    OnExerciseCompleted();
                }
            }
        }

        private float ReadSessionTime()
        {
            string value;
            float seconds;
            if (_contextService == null || _contextService.OriginalExerciseParameteres == null ||
                !_contextService.OriginalExerciseParameteres.TryGetValue(SESSION_TIME_KEY, out value) ||
                !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                return 0f;
            }

            return seconds;
        }
    }
}
