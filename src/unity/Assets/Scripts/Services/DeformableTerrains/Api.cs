using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Exposed command to systemchecks. Every method it exposes may be called at any time on DI loading, and in different Unity frame calls so make sure your  
    /// methods are safe to call until terrain is loaded.
    /// </summary>
    public class Api
    {
        #region Handlers
        public delegate void TerrainInitializationHandler(int terrainId);
        public event TerrainInitializationHandler OnTerrainLoaded;
        public event TerrainInitializationHandler OnTerrainUnloaded;
        #endregion
        #region Fields
        private Manager _manager;
        private float[,] heights;
        #endregion
        #region APIs

        /// <summary>
        /// Relays the Manager's load and unload events, so subscribers need no Manager reference.
        /// </summary>
        public Api(Manager manager)
        {
            _manager = manager;
            _manager.OnTerrainLoaded += TerrainLoaded;
            _manager.OnTerrainUnloaded += TerrainUnloaded;

            heights = new float[0,0];
        }
        /// <summary>
        /// The same array is returned for every id. It starts as 0 by 0, and because it is returned
        /// by ref a caller can replace it.
        /// </summary>
        public ref float[,] GetTerrainHeights(int id)
        {
            return ref heights; 
        }
        public DeformableTerrain GetTerrain(int id)
        {
            return _manager.GetTerrain(id);
        }
        public List<DeformableTerrain> GetTerrains()
        {
            return _manager.DeformableTerrains;
        }
        public bool SetHeight(int terrainId, float x, float z, float newHeight, bool isOffset)
        {
            return false;
        }
        #endregion
        #region Event handlers
        private void TerrainUnloaded(int id)
        {
            // With no subscribers the event is null and nothing is raised.
            OnTerrainUnloaded?.Invoke(id);
        }

        private void TerrainLoaded(int id)
        {
            OnTerrainLoaded?.Invoke(id);
        }
        #endregion
    }
}
