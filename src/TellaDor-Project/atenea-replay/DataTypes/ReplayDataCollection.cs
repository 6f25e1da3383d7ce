using System.Collections.Generic;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// The samples of one recorder by replay index. Recorders only write when something changed, so once the
    /// whole stream is read, FinishTimeline makes every index up to the last one return the latest sample
    /// recorded at or before it (the first sample before the first recorded index).
    /// </summary>
    public class ReplayDataCollection<T> where T : ReplayBaseData
    {
        private readonly SortedList<int, T> samples = new SortedList<int, T>();
        private T[] timeline = new T[0];

        public int Count { get { return samples.Count; } }

        /// <summary>The index of the first sample (0 when there is none).</summary>
        public int FirstIndex { get { return samples.Count == 0 ? 0 : samples.Keys[0]; } }

        public void Add(int index, T datum)
        {
            samples[index] = datum;
        }

        public void FinishTimeline(int lastIndex)
        {
            if (lastIndex < 0 || samples.Count == 0)
            {
                timeline = new T[0];
                return;
            }
            timeline = new T[lastIndex + 1];
            var current = samples.Values[0];
            for (int index = 0; index <= lastIndex; index++)
            {
                T datum;
                if (samples.TryGetValue(index, out datum))
                {
                    current = datum;
                }
                timeline[index] = current;
            }
        }

        /// <summary>
        /// The sample in force at this index: the last one when the index is past the end.
        /// </summary>
        public T Get(int index)
        {
            if (timeline.Length == 0)
            {
                return samples.Count == 0 ? null : Latest(index);
            }
            if (index < 0)
            {
                index = 0;
            }
            if (index >= timeline.Length)
            {
                index = timeline.Length - 1;
            }
            return timeline[index];
        }

        public void Destroy()
        {
            samples.Clear();
            timeline = new T[0];
        }

        private T Latest(int index)
        {
            var result = samples.Values[0];
            foreach (var pair in samples)
            {
                if (pair.Key > index)
                {
                    break;
                }
                result = pair.Value;
            }
            return result;
        }
    }
}
