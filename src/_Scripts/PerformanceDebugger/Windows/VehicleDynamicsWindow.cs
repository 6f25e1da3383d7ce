/*
 * Single-button panel that makes every VehicleBase in the scene reset its rigidbody's inertia
 * tensor, so Unity recomputes it from the colliders.
 */
using S4OVR.VR.Debug;
using UnityEngine;
using VehiclePhysics;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class VehicleDynamicsWindow : BaseWindow
    {
		private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize ()
		{
			return this.size;
		}

		protected override void PrintWindow ()
        {
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Reset Inertia Tensor"))
			{
				this.ResetInertiaTensor();
			}
			GUILayout.EndHorizontal();
		}

		private void ResetInertiaTensor ()
		{
			// Searched again on each click, so vehicles spawned after the window opened are
			// included.
			var vehicles = Object.FindObjectsOfType<VehicleBase>();
			foreach (VehicleBase vehicle in vehicles)
			{
				vehicle.cachedRigidbody.ResetInertiaTensor();
			}
		}
    }
}
