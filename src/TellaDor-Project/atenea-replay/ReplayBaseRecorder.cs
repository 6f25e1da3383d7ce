/*
 * Base for replay recorders that serialize one object into an in-memory stream. AddRecorder
 * creates the component through the injection container and drops it when ShouldAddRecorder is
 * false; otherwise it applies DefaultConfiguration and then InitRecorder. InitRecorder opens the
 * stream and writes the recorder ID as a short, followed by the subclass's default data. Record
 * then writes a frame index plus the subclass's data on every frame that needs it, and OnDestroy
 * closes the stream once the recorder has been initialized.
 */
using System;
using UnityEngine;
using System.IO;

using Zenject;

namespace TellaDor.Services.Replay
{
    public abstract class ReplayBaseRecorder : MonoBehaviour, IReplayRecorder
    {
        /// <summary>
        /// True until the first frame is written, which forces that frame to be recorded whether or
        /// not anything moved.
        /// </summary>
        private bool firstFrame = true;

        protected int lastIndex;

        public abstract RecorderID ID { get; }

        public int Rate { get; protected set; }

        public int MemoryReservationInKiloBytes { get; protected set; }

        public MemoryStream RecordStream { get { return memoryStream; } }

        protected BinaryWriter Writer { get { return writer; } }
        protected bool FirstFrame { get { return firstFrame; } }


        protected enum RecordStatus
        {
            NotReady = 0,
            Ready = 1
        }

        protected RecordStatus Status { get; set; }
        private bool initialized = false;
        private BinaryWriter writer;
        private MemoryStream memoryStream;

        public void InitRecorder()
        {
            Status = RecordStatus.Ready;
            InitWriter();
            Writer.Write((short)ID);
            Init();
            WriteDefaultData();
            initialized = true;
        }
        protected void WriteID()
        {
            InitWriter();
            Writer.Write((short)ID);
        }
        protected void InitWriter()
        {
            // Capacity is the reservation times 1000 bytes, so the base default of 4 gives 4,000
            // bytes.
            memoryStream = new MemoryStream(MemoryReservationInKiloBytes * 1000);
            writer = new BinaryWriter(memoryStream);
        }
        public void Record(int index)
        {
            // Stored even for skipped frames, so it ends up as the last index passed in, recorded
            // or not.
            lastIndex = index;
            if (!NeedToRecord(index))
            {
                return;
            }

            // The index goes before the data so a reader can key each frame by it.
            Writer.Write(index);

            DoRecord();

            firstFrame = false;
        }

        public bool NeedToRecord(int index)
        {
            return Status == RecordStatus.Ready && (firstFrame || HasToRecord());
        }

        public event Action<IReplayRecorder> OnDispose;

        protected abstract void WriteDefaultData();

        protected abstract void Init();

        protected abstract void DoRecord();

        protected abstract bool HasToRecord();

        public abstract bool ShouldAddRecorder();

        protected virtual void Dispose()
        {
        }

        private void OnDestroy()
        {
            // A recorder removed by AddRecorder never ran InitRecorder and has no writer, so
            // closing it would fail.
            if (!initialized)
            {
                return;
            }
            Dispose();
            if (ObjectUtil.IsNotNull(OnDispose))
            {
                OnDispose(this);
            }

            CloseRecorder();
        }

        public virtual void DefaultConfiguration()
        {
            Rate = 4;
            MemoryReservationInKiloBytes = 4;
        }

        //Static Methods
        public static bool AddRecorder<T>(GameObject go, DiContainer container) where T : MonoBehaviour, IReplayRecorder
        {
            T temp;
            return AddRecorder<T>(go, container, out temp);
        }
        public static bool AddRecorder<T>(GameObject go, DiContainer container, out T recorder) where T : MonoBehaviour, IReplayRecorder
        {
            recorder = container.InstantiateComponent<T>(go);
            if (!recorder.ShouldAddRecorder())
            {
                recorder.enabled = false;
                Destroy(recorder);
                recorder = null;
                return false;
            }
            // Configuration comes first because InitRecorder sizes the stream from
            // MemoryReservationInKiloBytes.
            recorder.DefaultConfiguration();
            recorder.InitRecorder();
            return true;
        }   
        
        private void CloseRecorder()
        {
            Writer.Flush();
            Writer.Close();
            RecordStream.Flush();
            RecordStream.Close();
        }
    }
}
