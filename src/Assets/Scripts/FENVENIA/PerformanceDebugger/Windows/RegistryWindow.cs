using System.Collections.Generic;
using TellaDor.Services.Registry;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// The registry's lists (network, replay, Training Manager): each registered object with its GUID.
	/// </summary>
	public class RegistryWindow : BaseWindow
	{
		private Vector2 scroll = Vector2.zero;

		[Inject]
		private RegistryService registryService;

		protected override Vector2 WindowSize()
		{
			return new Vector2(300, 300);
		}

		protected override void PrintWindow()
		{
			scroll = GUILayout.BeginScrollView(scroll);
			PrintRegistry("Network", registryService.NetworkRegistry);
			PrintRegistry("Replay", registryService.ReplayRegistry);
			PrintRegistry("Training Manager", registryService.TrainingManagerRegistry);
			GUILayout.EndScrollView();
			if (GUILayout.Button("Clean nulls"))
			{
				registryService.CleanNulls();
			}
		}

		private static void PrintRegistry(string title, List<GameObject> registry)
		{
			GUILayout.Label(string.Format("{0}: {1}", title, registry.Count));
			foreach (var registered in registry)
			{
				if (registered == null)
				{
					continue;
				}
				var identity = registered.GetComponent<RegistrableIdentity>();
				GUILayout.Label(string.Format("  {0} {1}", registered.name, identity != null ? identity.GUID : ""));
			}
		}
	}
}
