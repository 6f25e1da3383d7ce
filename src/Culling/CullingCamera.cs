/*
 * Registers its camera with the scene's culling manager on Start, passing a distance array and
 * whether that array replaces the manager's defaults. In Scriptable mode the array comes from the
 * assigned asset; otherwise the per-camera field is sent, flagged as not overriding when the mode
 * is None.
 */
using UnityEngine;

namespace Core.CullingSystem
{
    [RequireComponent(typeof(Camera))]
    public class CullingCamera : MonoBehaviour
    {
        public float[] cullingDistances = new float[7];

        public OverrideDistance overrideMode = OverrideDistance.None;

        public CullingDistance cullingDistanceScriptable;

        public enum OverrideDistance
        {
            None,
            Fixed,
            Scriptable
        }

        protected virtual void Start()
        {
            AddCamera(FindObjectOfType<CullingManager>());
        }

        public void AddCamera(CullingManager manager)
        {
            // If the manager is not yet initialized it only stores this component and calls
            // AddCamera again later, so the mode and distances are read at that later call.
            manager.AddCamera(this, GetComponent<Camera>(), GetCullDistanceToUse(), ShouldOverride());
        }

        private float[] GetCullDistanceToUse()
        {
            if (overrideMode == OverrideDistance.Scriptable)
            {
                return cullingDistanceScriptable.cullingDistances;
            }
            
            return cullingDistances;
        }

        private bool ShouldOverride() 
        {
            return overrideMode != OverrideDistance.None;
        }
    }
}
