using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Common.ScenarioCommon;
using TellaDor.Exceptions;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays a recorded session back in Replay mode. The replay file that ReplayExerciseConfigurationPlugin opened
    /// holds one stream per recorder, each starting with its RecorderID. The scene's creators add the same recorders
    /// to the same objects as when the session was recorded (ReplayBaseRecorder.AddRecorder), so each stream goes, in
    /// the order of the file, to the next recorder of its kind: the player of that kind takes the recorder's place on
    /// its object and loads the stream. The replay then runs one index per recorded frame time (scaled time, so
    /// Time.timeScale is its speed) from a slider position (0..1), until it is paused, moved or at its end.
    /// </summary>
    public class SceneReplayService : MonoService, ISceneReplayService
    {
        public const int REPLAY_FILE_DAMAGED = 2;

        private const string LogTag = "SceneReplayService";

        private static readonly Dictionary<RecorderID, Type> PlayerTypes = new Dictionary<RecorderID, Type>
        {
            { RecorderID.CAMERAPIVOT, typeof(ReplayCameraPivotPlayer) },
            { RecorderID.AGXTRANSFORMS, typeof(ReplayAGXTransformsPlayer) },
            { RecorderID.BACKHOE_TRANSFORMS, typeof(ReplayBackhoeLoaderPlayer) },
            { RecorderID.AGXFORKLIFT, typeof(ReplayAGXForkliftPlayer) },
            { RecorderID.TRAFFIC_CRASH, typeof(ReplayTrafficCrashPlayer) },
            { RecorderID.CYCLIST_ANIMATION, typeof(ReplayCyclistAnimationPlayer) },
            { RecorderID.TRANSFORM, typeof(ReplayTransformPlayer) },
            { RecorderID.USER_VEHICLE_LIGHTS, typeof(ReplayUserVehicleLightsPlayer) },
            { RecorderID.DEFORMABLE_MESH, typeof(ReplayDeformableMeshPlayer) },
        };

        [Inject]
        private DiContainer container;
        [Inject]
        private ReplayFileManager replayFile;
        [Inject]
        private VehicleFactory.ITrafficVehicleFactoryService trafficVehicleFactory;
        [Inject]
        private IGlobalSceneryService globalScenery;

        private readonly List<IReplayPlayer> players = new List<IReplayPlayer>();
        private readonly List<GameObject> graphicVehicles = new List<GameObject>();
        private readonly List<GameObject> trafficVehicles = new List<GameObject>();
        private float secondsPerIndex;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action<float> OnReplayProgress;

        public bool IsPlaying { get; private set; }

        public int CurrentReplayIndex { get; private set; }

        public int LastReplayIndex { get; private set; }

        public float CurrentReplayTime { get; private set; }

        public float LastReplayTime
        {
            get { return LastReplayIndex * secondsPerIndex; }
        }

        public SessionInfo CurrentReplayHeader
        {
            get { return replayFile.Session; }
        }

        public IList<GameObject> GraphicVehicles
        {
            get { return graphicVehicles; }
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, JALTALORExceptionCode.SCENE_INITIALIZATION_FAULT, SERVICE_INITIALIZED_TWICE, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                }
                return;
            }

            try
            {
                int lastIndex;
                var recordings = replayFile.ReadRecordings(out lastIndex, out secondsPerIndex);
                LastReplayIndex = lastIndex;
                LoadPlayers(recordings);
            }
            catch (Exception e)
            {
                var reason = "The replay could not be read: " + e.Message;
                logger.LogError(LogTag, reason);
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, JALTALORExceptionCode.SCENE_INITIALIZATION_FAULT, REPLAY_FILE_DAMAGED, reason);
                }
                return;
            }

            logger.Log(LogTag, string.Format("Replay of {0} indexes, {1} players", LastReplayIndex + 1, players.Count));
            GoToIndex(0f);
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void OnExerciseEndInScene()
        {
            PauseReplay();
        }

        public void FinalizeInScene()
        {
            IsPlaying = false;
            foreach (var player in players.OfType<Component>())
            {
                Destroy(player);
            }
            players.Clear();
            graphicVehicles.Clear();
            foreach (var vehicle in trafficVehicles)
            {
                Destroy(vehicle);
            }
            trafficVehicles.Clear();
            IsServiceReady = false;
        }

        public void StartReplay(float sliderPosition)
        {
            GoToIndex(sliderPosition);
            IsPlaying = CurrentReplayIndex < LastReplayIndex;
            foreach (var player in players)
            {
                player.Unpause();
            }
        }

        public void StopReplay()
        {
            PauseReplay();
        }

        public void PauseReplay()
        {
            IsPlaying = false;
            foreach (var player in players)
            {
                player.Pause();
            }
        }

        public void GoToIndex(float sliderPosition)
        {
            PlayIndex(Mathf.RoundToInt(Mathf.Clamp01(sliderPosition) * LastReplayIndex));
            CurrentReplayTime = CurrentReplayIndex * secondsPerIndex;
        }

        public float GetRealTimeCurrentPositionSlider(float sliderPosition)
        {
            return Mathf.Clamp01(sliderPosition) * LastReplayTime;
        }

        public T FindReplayObjectOfType<T>()
        {
            foreach (var player in players.OfType<Component>())
            {
                var found = player.GetComponentInChildren(typeof(T));
                if (ObjectUtil.IsNotNull(found))
                {
                    return (T)(object)found;
                }
            }
            return default(T);
        }

        private void Update()
        {
            if (!IsPlaying)
            {
                return;
            }
            CurrentReplayTime += Time.deltaTime;
            var index = secondsPerIndex > 0f ? Mathf.FloorToInt(CurrentReplayTime / secondsPerIndex + 0.001f) : CurrentReplayIndex + 1;
            PlayIndex(Mathf.Min(index, LastReplayIndex));
            if (OnReplayProgress != null)
            {
                OnReplayProgress(LastReplayIndex > 0 ? (float)CurrentReplayIndex / LastReplayIndex : 1f);
            }
            if (CurrentReplayIndex >= LastReplayIndex)
            {
                PauseReplay();
            }
        }

        private void PlayIndex(int index)
        {
            CurrentReplayIndex = index;
            foreach (var player in players)
            {
                player.Play(index);
            }
        }

        /// <summary>
        /// Each recording to the next recorder of its kind in the scene, whose player takes its place; the recorders
        /// are removed, as a replay records nothing. A traffic vehicle, which only the simulator's traffic drives, is
        /// built for its recording by the traffic vehicle factory, as one of the kind that was recorded; a traffic accident and
        /// a crossing entity from the scenery's traffic spawner's.
        /// </summary>
        private void LoadPlayers(List<byte[]> recordings)
        {
            var recorders = FindObjectsOfType<ReplayBaseRecorder>(true).ToList();
            foreach (var recorder in recorders)
            {
                Destroy(recorder);
            }

            GameObject crossingEntity = null;
            foreach (var recording in recordings)
            {
                var reader = new BinaryReader(new MemoryStream(recording));
                var id = (RecorderID)reader.ReadInt16();
                if (id == RecorderID.CROSSING_ENTITY_ANIMATOR)
                {
                    crossingEntity = BuildCrossingEntity(reader);
                    continue;
                }
                if (id == RecorderID.TRANSFORM && ObjectUtil.IsNotNull(crossingEntity))
                {
                    AddPlayer(typeof(ReplayTransformPlayer), crossingEntity, reader);
                    crossingEntity = null;
                    continue;
                }
                if (id == RecorderID.TRAFFIC_VEHICLE)
                {
                    BuildTrafficVehicle(reader);
                    continue;
                }
                if (id == RecorderID.TRAFFIC_CRASH)
                {
                    BuildTrafficCrash(reader);
                    continue;
                }

                var recorder = recorders.FirstOrDefault(candidate => candidate.ID == id);
                Type playerType;
                if (!PlayerTypes.TryGetValue(id, out playerType) || ObjectUtil.IsNull(recorder))
                {
                    logger.LogWarning(LogTag, string.Format("No object of the scene plays the recording [{0}]", id));
                    continue;
                }
                recorders.Remove(recorder);

                AddPlayer(playerType, recorder.gameObject, reader);
                if (id == RecorderID.TRANSFORM)
                {
                    graphicVehicles.Add(recorder.gameObject);
                    StopBehaviours(recorder.gameObject);
                }
            }

            // Parents play before their children: a vehicle's pose before the world poses of its parts.
            var parentsFirst = players.OrderBy(player => ((Component)player).GetComponentsInParent<Transform>(true).Length).ToList();
            players.Clear();
            players.AddRange(parentsFirst);
        }

        private void BuildTrafficVehicle(BinaryReader reader)
        {
            var vehicleId = (VehicleFactory.TrafficVehicleInfo.Id)reader.ReadInt16();
            reader.BaseStream.Position -= sizeof(short);
            trafficVehicleFactory.Create(vehicleId, vehicle =>
            {
                foreach (var recorder in vehicle.GetComponents<ReplayBaseRecorder>())
                {
                    Destroy(recorder);
                }
                trafficVehicles.Add(vehicle);
                AddPlayer(typeof(ReplayTrafficVehiclePlayer), vehicle, reader).Play(CurrentReplayIndex);
            });
        }

        /// <summary>A replayed vehicle only plays back: its own behaviours (the machines' animated arms...) do not run.</summary>
        private static void StopBehaviours(GameObject vehicle)
        {
            var driven = vehicle.GetComponentInParent<TellaDor.Vehicles.BaseUserVehicle>();
            if (ObjectUtil.IsNotNull(driven))
            {
                driven.enabled = false;
            }
        }

        /// <summary>A traffic accident, which only the simulator's traffic spawns, is built for its recording from the scenery's.</summary>
        private void BuildTrafficCrash(BinaryReader reader)
        {
            var crash = container.InstantiatePrefab(globalScenery.SceneryData.trafficSpawner.CrashPrefab);
            trafficVehicles.Add(crash);
            AddPlayer(typeof(ReplayTrafficCrashPlayer), crash, reader);
        }

        /// <summary>
        /// A crossing entity, which only the simulator's traffic spawns, is built for its recording from the scenery's
        /// traffic spawner's of the recorded kind; the recording after it is its pose (RecordService).
        /// </summary>
        private GameObject BuildCrossingEntity(BinaryReader reader)
        {
            var type = (TCrossingEntityType)reader.ReadInt16();
            reader.BaseStream.Position -= sizeof(short);
            var entity = container.InstantiatePrefab(globalScenery.SceneryData.trafficSpawner.CrossingEntities.Find(item => item.GetComponent<CrossingEntityMovement>().Type == type));
            trafficVehicles.Add(entity);
            AddPlayer(typeof(ReplayCrossingEntityPlayer), entity, reader);
            return entity;
        }

        private IReplayPlayer AddPlayer(Type playerType, GameObject go, BinaryReader reader)
        {
            var player = (IReplayPlayer)container.InstantiateComponent(playerType, go);
            player.InitPlayer();
            player.LoadData(reader, LastReplayIndex);
            player.FinishInitialization();
            players.Add(player);
            return player;
        }
    }
}
