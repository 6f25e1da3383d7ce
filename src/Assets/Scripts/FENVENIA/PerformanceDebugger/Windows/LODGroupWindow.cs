using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The level-of-detail settings that every LOD group follows: the LOD bias and the highest level allowed.
	/// </summary>
	public class LODGroupWindow : BaseWindow
	{
		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 120);
		}

		protected override void PrintWindow()
		{
			QualitySettings.lodBias = PrintFloat("LOD bias", QualitySettings.lodBias, 0.5f, true);
			GUILayout.BeginHorizontal();
			GUILayout.Label(string.Format("Maximum LOD level: {0}", QualitySettings.maximumLODLevel));
			if (GUILayout.Button("-")) QualitySettings.maximumLODLevel = Mathf.Max(0, QualitySettings.maximumLODLevel - 1);
			if (GUILayout.Button("+")) QualitySettings.maximumLODLevel++;
			GUILayout.EndHorizontal();
		}
	}
}
