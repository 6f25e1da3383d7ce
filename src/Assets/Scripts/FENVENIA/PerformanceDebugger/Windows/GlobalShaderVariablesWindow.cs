using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The shader values that apply to every material: the global maximum shader LOD.
	/// </summary>
	public class GlobalShaderVariablesWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 100);
		}

		protected override void PrintWindow()
		{
			GUILayout.Label(string.Format("Maximum shader LOD: {0}", Shader.globalMaximumLOD));
			GUILayout.BeginHorizontal();
			foreach (var lod in new[] { 100, 200, 300, 600, int.MaxValue })
			{
				if (GUILayout.Button(lod == int.MaxValue ? "All" : lod.ToString()))
				{
					Shader.globalMaximumLOD = lod;
				}
			}
			GUILayout.EndHorizontal();
		}
	}
}
