using System;
using System.Collections.Generic;
using TellaDor.Exceptions;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Creates the scene's run-time objects (vehicle pieces, traffic, passengers, Training Manager entities): copies an
    /// original (a prefab, or an entity loaded by name from the asset bundles) and injects the copy, spawns it on the
    /// network when it is a networked object, and tells the subscribers about each creation.
    /// </summary>
    public class GameObjectCreationService : AbstractService, IGameObjectCreationService
    {
        private const string LogTag = "GameObjectCreationService";

        [Inject]
        private DiContainer container;

        [Inject]
        private IBundleService bundleService;

        /// <summary>The originals of the entities loaded from the bundles, by entity name.</summary>
        private readonly Dictionary<string, GameObject> entities = new Dictionary<string, GameObject>();

        private readonly List<GameObject> created = new List<GameObject>();

        public GameObjectCreationService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action<GameObject> OnGameObjectCreation;
        public event Action<GameObject> OnNetGameObjectCreation;
        public event Action<GameObject> OnReplayGameObjectSpawn;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, JALTALORExceptionCode.SCENE_INITIALIZATION_FAULT, SERVICE_INITIALIZED_TWICE, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            foreach (GameObject go in created)
            {
                if (go != null)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }

            created.Clear();
            entities.Clear();
            IsServiceReady = false;
        }

        public bool IsEntityAvailable(string entityName)
        {
            return entities.ContainsKey(entityName);
        }

        public void LoadEntity(string entityName)
        {
            GetEntity(entityName, null);
        }

        public void GetEntity(string entityName, Action<GameObject> onLoad)
        {
            GameObject entity;
            if (entities.TryGetValue(entityName, out entity))
            {
                onLoad?.Invoke(entity);
                return;
            }

            bundleService.LoadAsset(entityName, asset =>
            {
                entity = asset as GameObject ?? (asset as Component)?.gameObject;
                if (entity == null)
                {
                    logger.LogError(LogTag, "Entity not found in the bundles: " + entityName);
                }
                else
                {
                    entities[entityName] = entity;
                }

                onLoad?.Invoke(entity);
            });
        }

        public GameObject Create(string entityname)
        {
            GameObject entity;
            if (!entities.TryGetValue(entityname, out entity))
            {
                logger.LogError(LogTag, "Entity not loaded: " + entityname);
                return null;
            }

            return Create(entity);
        }

        public GameObject Create(GameObject prefab)
        {
            GameObject go = container.InstantiatePrefab(prefab);
            created.Add(go);
            OnGameObjectCreation?.Invoke(go);
            return go;
        }

        public void SafeCreate(string entityName, Action<GameObject> onLoad)
        {
            GetEntity(entityName, entity => onLoad?.Invoke(entity == null ? null : Create(entity)));
        }

        public void NetCreate(GameObject prefab, Action<GameObject> onNetSpawn)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            container.InjectGameObject(go);
            created.Add(go);
            if (NetworkServer.active)
            {
                NetworkServer.Spawn(go);
            }

            OnNetGameObjectCreation?.Invoke(go);
            onNetSpawn?.Invoke(go);
        }

        public void Destroy(GameObject goToDestroy)
        {
            created.Remove(goToDestroy);
            UnityEngine.Object.Destroy(goToDestroy);
        }

        public void Destroy(GameObject goToDestroy, float time)
        {
            created.Remove(goToDestroy);
            UnityEngine.Object.Destroy(goToDestroy, time);
        }

        public void Release(GameObject go)
        {
            created.Remove(go);
        }
    }
}
