using System;
using System.IO;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the state of one object into its own stream while the exercise runs.
    /// </summary>
    public interface IReplayRecorder
    {
        RecorderID ID { get; }

        /// <summary>
        /// Frames between two samples.
        /// </summary>
        int Rate { get; }

        MemoryStream RecordStream { get; }

        event Action<IReplayRecorder> OnDispose;

        bool ShouldAddRecorder();

        void DefaultConfiguration();

        void InitRecorder();

        void Record(int index);
    }
}
