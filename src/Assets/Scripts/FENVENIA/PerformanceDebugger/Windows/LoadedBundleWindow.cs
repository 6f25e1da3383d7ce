using System.Linq;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// Every asset bundle the engine has open, whoever loaded it.
	/// </summary>
	public class LoadedBundleWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 250);
		}

		protected override void PrintWindow()
		{
			var bundles = AssetBundle.GetAllLoadedAssetBundles().ToList();
			GUILayout.Label(string.Format("Open bundles: {0}", bundles.Count));
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var bundle in bundles)
			{
				GUILayout.Label(bundle.name);
			}
			GUILayout.EndScrollView();
		}
	}
}
