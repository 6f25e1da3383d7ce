using System.Linq;
using Core.CullingSystem.Behaviours;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The culling system at work: how many of its objects are visible now, and each camera's occlusion culling.
	/// </summary>
	public class CullingWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 200);
		}

		protected override void PrintWindow()
		{
			var behaviours = FindObjectsOfType<BaseCullingBehaviour>();
			GUILayout.Label(string.Format("Culled objects visible: {0} of {1}", behaviours.Count(b => b.IsVisible), behaviours.Length));
			foreach (var camera in FindObjectsOfType<Camera>())
			{
				camera.useOcclusionCulling = GUILayout.Toggle(camera.useOcclusionCulling, camera.name + " occlusion culling");
			}
		}
	}
}
