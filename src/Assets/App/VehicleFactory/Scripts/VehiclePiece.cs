/*
 * Wraps one vehicle part that comes from a direct prefab, from a bundle asset looked up by name,
 * or from nothing, and hands out instances of it. SetSpawnServiceAndLoad must run first: it stores
 * the creation service and a callback, and Load then resolves the source, which may finish later
 * through the service's callbacks. A network object is spawned once through NetCreate and that one
 * instance is cached, while any other source is cloned with Create on each Get call. The callback
 * fires once the source is ready, and Dispose destroys the cached bundle object and the network
 * instance through the service.
 */
using TellaDor.Exceptions;
using TellaDor.Log;
using TellaDor.Services;
using System;
using UnityEngine;

namespace VehicleFactory
{
    [Serializable]
    public class VehiclePiece
    {
        protected IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
        private readonly string logTag = "Vehicle Factory";

        public enum InstantiateFrom
        {
            Prefab,
            Bundle,
            None
        }

        public GameObject prefab;
        public string assetNameInBundle;
        public InstantiateFrom instantiateFrom = InstantiateFrom.None;

        private IGameObjectCreationService gameObjectCreationService;
        private GameObject prefabCachedFromBundle;
        private GameObject gameObjectCachedFromNet;
        private bool isLoaded = false;
        private Action<VehiclePiece> onLoadCallback;

        public void SetSpawnServiceAndLoad(IGameObjectCreationService gameObjectCreationService, Action<VehiclePiece> onLoadCallback)
        {
            // Cleared first so IsLoaded reads false until this load's callback fires.
            isLoaded = false;
            this.gameObjectCreationService = gameObjectCreationService;
            this.onLoadCallback = onLoadCallback;

            // None has nothing to load, so the callback fires at once.
            if (instantiateFrom.Equals(InstantiateFrom.None)) {
                FireOnLoad();
                return;
            }
           
            Load();
        }
        
        public T Get<T>()
        {
            var pieceObject = GetSpawnedPiece();
            // Asking for GameObject returns the instance itself and skips GetComponent.
            if (typeof(T) == typeof(GameObject)) {
                return (T)(object)pieceObject;
            }
            var component = pieceObject.GetComponent<T>();
            // A missing component is logged and default(T) is returned instead of throwing, so
            // callers must check the result for null.
            if (component == null) {
                logger.LogException(new JALTALORException(24, 1, $"Component {typeof(T) } Not Found In Piece {pieceObject.name}"));
                logger.LogError(logTag, $"Component {typeof(T) } Not Found In Piece {pieceObject.name}");
                return default(T);
            }
            return component;
        }

        public void Dispose()
        {
            if (ObjectUtil.IsNotNull(prefabCachedFromBundle))
            {
                gameObjectCreationService.Destroy(prefabCachedFromBundle);
                prefabCachedFromBundle = null;
            }
            if (ObjectUtil.IsNotNull(gameObjectCachedFromNet))
            {
                gameObjectCreationService.Destroy(gameObjectCachedFromNet);
                gameObjectCachedFromNet = null;
            }
        }

        private GameObject GetSpawnedPiece()
        {
            // Any mode other than Prefab reads from the bundle cache, which is loaded first if it
            // is still empty.
            var source = InstantiateFrom.Prefab.Equals(instantiateFrom) ? prefab : GetFromBundle();
            // Network pieces return the one cached spawn, so repeated calls give the same object;
            // other pieces give a new clone on each call.
            if (NetGameObjectUtils.IsNetGameObject(source))
            {
                return gameObjectCachedFromNet;
            }
            return gameObjectCreationService.Create(source);
        }

        private GameObject GetFromBundle()
        {
            if (ObjectUtil.IsNull(prefabCachedFromBundle))
            {
                Load();
            }
            return prefabCachedFromBundle;
        }

        private void Load()
        {
            // Instanciacion del prefab directamente
            if (InstantiateFrom.Prefab.Equals(instantiateFrom)) {
                // A Prefab piece with no prefab assigned is a setup error, so it is logged and
                // then thrown.
                if (prefab == null) {
                    string msg = "Trying to load a null or emtpy Prefab Piece. Please check the piece collection";
                    JALTALORException jaltalorException = new JALTALORException(34, 3, msg);
                    logger.LogException(jaltalorException);
                    logger.LogError(logTag, msg);
                    throw jaltalorException;
                }
                if (NetGameObjectUtils.IsNetGameObject(prefab)) {
                    CacheNetObject(prefab);
                    return;
                }
                FireOnLoad();
                return;
            }
            // Instanciacion desde el AssetBundle del VehicleFactory
            if (assetNameInBundle == string.Empty) {
                // This branch only logs and returns without firing the callback, so IsLoaded stays
                // false.
                Debug.LogError("ERROR: Nombre Vacio");
                return;
            }
            // Work continues in OnLoadFromBundle when the service hands back the asset.
            gameObjectCreationService.GetEntity(assetNameInBundle, OnLoadFromBundle);
        }

        private void OnLoadFromBundle(GameObject go)
        {
            if (!NetGameObjectUtils.IsNetGameObject(go))
            {
                CacheBundleObject(go);
                return;
            }
            CacheNetObject(go);
        }

        private void CacheBundleObject(GameObject go)
        {
            prefabCachedFromBundle = go;
            FireOnLoad();
        }

        private void CacheNetObject(GameObject go)
        {
            // For bundle pieces the source is kept as well, so GetFromBundle finds it and does not
            // call Load again.
            if (instantiateFrom == InstantiateFrom.Bundle) {
                prefabCachedFromBundle = go;
            }
            gameObjectCreationService.NetCreate(go, OnNetSpawn);
        }

        private void OnNetSpawn(GameObject netGo)
        {
            gameObjectCachedFromNet = netGo;
            FireOnLoad();
        }

        private void FireOnLoad()
        {
            isLoaded = true;
            if (ObjectUtil.IsNotNull(onLoadCallback))
            {
                onLoadCallback(this);
            }
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }
    }
}
