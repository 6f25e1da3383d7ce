/*
 * Base for replay players of one data type T. It owns the timeline of recorded frames, and by
 * default LoadData reads per-object default data and then index and frame pairs into that
 * timeline. Subclasses supply InitPlayer, LoadDefaultData and Play. OnDestroy releases the
 * timeline before the subclass cleanup runs.
 */
using System.IO;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public abstract class ReplayBasePlayer<T> : MonoBehaviour, IReplayPlayer where T : ReplayBaseData, new()
    {
        private ReplayDataCollection<T> record = new ReplayDataCollection<T>();

        protected ReplayDataCollection<T> RecordData { get { return record; } }

        public abstract void InitPlayer();
        public virtual void FinishInitialization()
        {
        }
        public abstract void Play(int index);

        public virtual void Pause()
        {

        }
        public virtual void Unpause()
        {

        }

        protected virtual void DoDestroy()
        {
        }
        public virtual void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // An index of -1 ends the list. Each frame is created with T's parameterless
            // constructor, so data types that need a size override this method.
            for (var i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                var datum = new T();
                datum.Read(reader);
                RecordData.Add(i, datum);
            }

            RecordData.FinishTimeline(lastIndex);
        }
        public abstract void LoadDefaultData(BinaryReader reader);
        private void OnDestroy()
        {
            record.Destroy();
            DoDestroy();
        }
    }
}
