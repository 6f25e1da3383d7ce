using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The drawing settings of each active terrain: pixel error, base map and detail distances, trees and foliage.
	/// </summary>
	public class TerrainWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 300);
		}

		protected override void PrintWindow()
		{
			var terrains = Terrain.activeTerrains;
			if (terrains.Length == 0)
			{
				GUILayout.Label("No terrain");
				return;
			}

			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var terrain in terrains)
			{
				GUILayout.BeginVertical(GUI.skin.box);
				GUILayout.Label(terrain.name);
				terrain.drawTreesAndFoliage = GUILayout.Toggle(terrain.drawTreesAndFoliage, "Trees and foliage");
				terrain.heightmapPixelError = PrintFloat("Pixel error", terrain.heightmapPixelError, 5f, true);
				terrain.basemapDistance = PrintFloat("Basemap distance", terrain.basemapDistance, 100f, true);
				terrain.detailObjectDistance = PrintFloat("Detail distance", terrain.detailObjectDistance, 20f, true);
				terrain.detailObjectDensity = PrintFloat("Detail density", terrain.detailObjectDensity, 0.2f, true);
				GUILayout.EndVertical();
			}
			GUILayout.EndScrollView();
		}
	}
}
