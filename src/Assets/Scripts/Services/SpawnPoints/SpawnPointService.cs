using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Finds the SpawnPointDescriptors of the loaded scenery when the exercise starts and hands them out by
    /// index. Training Manager spawn points are added as new GameObjects at their configured pose.
    /// </summary>
    public class SpawnPointService : MonoService, ISpawnPointService
    {
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        private readonly Dictionary<int, SpawnPointDescriptor> _spawnPoints = new Dictionary<int, SpawnPointDescriptor>();
        private readonly List<GameObject> _createdSpawnPoints = new List<GameObject>();

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _spawnPoints.Clear();

            foreach (SpawnPointDescriptor spawnPoint in FindObjectsOfType<SpawnPointDescriptor>())
            {
                AddSpawnPoint(spawnPoint);
            }

            IsServiceReady = true;

            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void RegisterTrainingManagerSpawnPoint(TMSpawnPoint spawnPoint)
        {
            GameObject go = new GameObject(string.IsNullOrEmpty(spawnPoint.Name) ? "SpawnPoint_" + spawnPoint.Id : spawnPoint.Name);
            go.transform.SetParent(transform);
            go.transform.position = spawnPoint.Position;
            go.transform.eulerAngles = spawnPoint.Angle;

            SpawnPointDescriptor descriptor = go.AddComponent<SpawnPointDescriptor>();
            descriptor.index = spawnPoint.Id;

            _createdSpawnPoints.Add(go);
            AddSpawnPoint(descriptor);
        }

        public SpawnPointDescriptor GetSpawnPointByIndex(int index)
        {
            SpawnPointDescriptor spawnPoint;

            if (_spawnPoints.TryGetValue(index, out spawnPoint))
            {
                return spawnPoint;
            }

            logger.LogWarning(ServiceName, string.Format("There is no spawn point with index {0}", index));
            return null;
        }

        private void AddSpawnPoint(SpawnPointDescriptor spawnPoint)
        {
            if (_spawnPoints.ContainsKey(spawnPoint.index))
            {
                logger.LogWarning(ServiceName, string.Format("Spawn point index {0} is used twice; {1} replaces {2}", spawnPoint.index, spawnPoint.name, _spawnPoints[spawnPoint.index].name));
            }

            _spawnPoints[spawnPoint.index] = spawnPoint;
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            foreach (GameObject go in _createdSpawnPoints)
            {
                Destroy(go);
            }

            _createdSpawnPoints.Clear();
            _spawnPoints.Clear();
        }
    }
}
