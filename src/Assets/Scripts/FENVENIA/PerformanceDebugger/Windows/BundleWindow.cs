using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The bundle service: the version of the bundles and the bundles it has loaded, which can be unloaded.
	/// </summary>
	public class BundleWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		[Inject]
		private IBundleService bundleService;

		protected override Vector2 WindowSize()
		{
			return new Vector2(250, 250);
		}

		protected override void PrintWindow()
		{
			GUILayout.Label("Version: " + bundleService.ReadLatestVersion());
			var names = bundleService.GetLoadedAssetBundlesName();
			GUILayout.Label(string.Format("Loaded bundles: {0}", names.Length));
			scroll = GUILayout.BeginScrollView(scroll);
			foreach (var bundleName in names)
			{
				GUILayout.Label(bundleName);
			}
			GUILayout.EndScrollView();
			if (GUILayout.Button("Unload bundles"))
			{
				bundleService.UnloadBundles();
			}
		}
	}
}
