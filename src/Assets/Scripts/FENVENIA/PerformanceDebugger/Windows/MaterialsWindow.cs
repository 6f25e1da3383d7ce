using System.Linq;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The materials that the scene's renderers draw with, each with its shader and how many renderers use it.
	/// </summary>
	public class MaterialsWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		protected override Vector2 WindowSize()
		{
			return new Vector2(300, 300);
		}

		protected override void PrintWindow()
		{
			var materials = FindObjectsOfType<Renderer>()
				.SelectMany(r => r.sharedMaterials)
				.Where(m => m != null)
				.GroupBy(m => m)
				.ToList();
			GUILayout.Label(string.Format("Materials: {0}", materials.Count));
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var material in materials)
			{
				GUILayout.Label(string.Format("{0} ({1}) x{2}", material.Key.name, material.Key.shader != null ? material.Key.shader.name : "no shader", material.Count()));
			}
			GUILayout.EndScrollView();
		}
	}
}
