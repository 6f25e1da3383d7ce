using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TellaDor.Common.ScenarioCommon;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the exercise for its replay. Once the exercise has loaded, every frame is a replay index; each
    /// recorder in the scene (added with ReplayBaseRecorder.AddRecorder) records at the indexes that are a multiple of
    /// its Rate. At the end of the exercise the session header, the exercise and every recorder stream are written to
    /// Temp/replay_&lt;SessionID&gt;.smkrz (ReplayFileManager), beside the telemetry file.
    /// </summary>
    public class RecordService : MonoService, IRecordService
    {
        [Inject]
        private IOrchestrator orchestrator;
        [Inject]
        private IContextService context;
        [Inject]
        private ReplayFileManager replayFile;
        [Inject]
        private IGameObjectCreationService gameObjectCreation;
        [Inject]
        private DiContainer container;

        /// <summary>
        /// Seconds between two searches of new recorders in the scene.
        /// </summary>
        public float recorderSearchPeriod = 1f;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        private const string LogTag = "RecordService";

        private readonly List<IReplayRecorder> recorders = new List<IReplayRecorder>();
        private readonly List<byte[]> finishedRecordings = new List<byte[]>();
        private bool recording;
        private float startTime;
        private float nextSearch;
        private SessionInfo header;
        private IExerciseConfiguration exerciseConfiguration;

        public int CurrentIndex { get; private set; }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, SERVICE_INITIALIZED_TWICE, SERVICE_INITIALIZED_TWICE, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                }
                return;
            }
            this.exerciseConfiguration = exerciseConfiguration;
            CurrentIndex = 0;
            orchestrator.OnLoadComplete += StartRecording;
            gameObjectCreation.OnNetGameObjectCreation += AddNetObjectRecorder;

            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void OnExerciseEndInScene()
        {
            if (!recording)
            {
                return;
            }
            recording = false;
            WriteReplayFile();
        }

        public void FinalizeInScene()
        {
            orchestrator.OnLoadComplete -= StartRecording;
            gameObjectCreation.OnNetGameObjectCreation -= AddNetObjectRecorder;
            recording = false;
            foreach (var recorder in recorders)
            {
                recorder.OnDispose -= OnRecorderDisposed;
            }
            recorders.Clear();
            finishedRecordings.Clear();
            IsServiceReady = false;
        }

        private void StartRecording()
        {
            orchestrator.OnLoadComplete -= StartRecording;
            var now = DateTime.Now;
            header = new SessionInfo(
                now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                now.ToString("HH:mm", CultureInfo.InvariantCulture),
                StudentName(),
                ExerciseParam("SCENARIO", ObjectUtil.IsNull(exerciseConfiguration as BaseExerciseConfiguration) ? SessionInfo.EmptyValue : ((BaseExerciseConfiguration)exerciseConfiguration).Scenery),
                ExerciseParam("VEHICLE_TYPE", SessionInfo.EmptyValue));
            startTime = Time.time;
            nextSearch = Time.time;
            CurrentIndex = 0;
            recording = true;
        }

        private void Update()
        {
            if (!recording)
            {
                return;
            }
            if (Time.time >= nextSearch)
            {
                nextSearch = Time.time + recorderSearchPeriod;
                FindNewRecorders();
            }
            foreach (var recorder in recorders)
            {
                if (recorder.Rate <= 1 || CurrentIndex % recorder.Rate == 0)
                {
                    recorder.Record(CurrentIndex);
                }
            }
            CurrentIndex++;
        }

        /// <summary>
        /// An object that the exercise spawns on the network records itself, from the next frame, where a recorder takes
        /// it: a traffic accident (ReplayTrafficCrashRecorder takes the objects named for it) records its vehicles, a
        /// crossing entity (ReplayCrossingEntityRecorder: its kind and whether it stopped) then its pose, in that order,
        /// as the replay builds it from the first and gives it the second.
        /// </summary>
        private void AddNetObjectRecorder(GameObject go)
        {
            ReplayBaseRecorder.AddRecorder<ReplayTrafficCrashRecorder>(go, container);
            if (ReplayBaseRecorder.AddRecorder<ReplayCrossingEntityRecorder>(go, container))
            {
                ReplayBaseRecorder.AddRecorder<ReplayTransformRecorder>(go, container);
            }
            nextSearch = Time.time;
        }

        private void FindNewRecorders()
        {
            foreach (var recorder in FindObjectsOfType<ReplayBaseRecorder>(true))
            {
                if (recorder.enabled && ObjectUtil.IsNotNull(recorder.RecordStream) && !recorders.Contains(recorder))
                {
                    recorders.Add(recorder);
                    recorder.OnDispose += OnRecorderDisposed;
                }
            }
        }

        /// <summary>
        /// A recorder whose object is destroyed during the exercise: its stream is kept as it is.
        /// </summary>
        private void OnRecorderDisposed(IReplayRecorder recorder)
        {
            recorder.OnDispose -= OnRecorderDisposed;
            recorders.Remove(recorder);
            finishedRecordings.Add(recorder.RecordStream.ToArray());
        }

        private void WriteReplayFile()
        {
            var lastIndex = System.Math.Max(CurrentIndex - 1, 0);
            var secondsPerIndex = CurrentIndex > 0 ? (Time.time - startTime) / CurrentIndex : 0f;
            var streams = finishedRecordings.Concat(recorders.Select(recorder => recorder.RecordStream.ToArray())).ToList();
            var exercise = new ReplayExercise();
            exercise.exerciseConfiguration = exerciseConfiguration;
            exercise.ExerciseParams = ObjectUtil.IsNull(context.OriginalExerciseParameteres)
                ? new Dictionary<string, string>()
                : new Dictionary<string, string>(context.OriginalExerciseParameteres);
            var path = "Temp/replay_" + context.GetVariableValue<string>("SessionID") + "." + ReplayFileManager.Extension;
            try
            {
                replayFile.Write(path, header, exercise, lastIndex, secondsPerIndex, streams);
                logger.Log(LogTag, string.Format("Replay written to {0}: {1} indexes, {2} recorders", path, CurrentIndex, streams.Count));
            }
            catch (Exception e)
            {
                logger.LogError(LogTag, string.Format("Replay file [{0}] could not be written: {1}", path, e.Message));
            }
        }

        private string StudentName()
        {
            return ObjectUtil.IsNull(context.CurrentStudent) || string.IsNullOrEmpty(context.CurrentStudent.Name)
                ? SessionInfo.EmptyValue
                : context.CurrentStudent.Name;
        }

        private string ExerciseParam(string key, string fallback)
        {
            string value;
            if (ObjectUtil.IsNotNull(context.OriginalExerciseParameteres) && context.OriginalExerciseParameteres.TryGetValue(key, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            return string.IsNullOrEmpty(fallback) ? SessionInfo.EmptyValue : fallback;
        }
    }
}
