using System;
using System.Collections.Generic;
using TellaDor.Common.ScenarioCommon;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Plays a recorded session back in the scene (replay mode): the replay runs by index (one index per recorded
    /// frame), can be started from, paused at or moved to a position of the slider (0..1).
    /// </summary>
    public interface ISceneReplayService : ISceneService
    {
        /// <summary>
        /// Raised while playing, with the position of the replay between 0 and 1.
        /// </summary>
        event Action<float> OnReplayProgress;

        bool IsPlaying { get; }

        int CurrentReplayIndex { get; }

        int LastReplayIndex { get; }

        /// <summary>
        /// Seconds played so far.
        /// </summary>
        float CurrentReplayTime { get; }

        /// <summary>
        /// Length of the recording in seconds.
        /// </summary>
        float LastReplayTime { get; }

        /// <summary>
        /// Date, hour, student, scenery and vehicle of the recorded session ("-" when unknown).
        /// </summary>
        SessionInfo CurrentReplayHeader { get; }

        /// <summary>
        /// The replayed vehicles, the user's first.
        /// </summary>
        IList<GameObject> GraphicVehicles { get; }

        void StartReplay(float sliderPosition);

        void StopReplay();

        void PauseReplay();

        void GoToIndex(float sliderPosition);

        /// <summary>
        /// Seconds of the recording at this slider position.
        /// </summary>
        float GetRealTimeCurrentPositionSlider(float sliderPosition);

        /// <summary>
        /// The first component of this type among the replayed objects.
        /// </summary>
        T FindReplayObjectOfType<T>();
    }
}
