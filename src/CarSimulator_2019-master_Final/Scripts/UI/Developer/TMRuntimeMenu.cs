using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TrainingManager
{
	/// <summary>
	/// Menu of the Training Manager editor scene: its panels (entities, assets, exercise scripts, locutions)
	/// ask it to place an item, and the scene service asks it to restore the exercise's global (runtime) scripts.
	/// </summary>
	public class TMRuntimeMenu : MonoBehaviour
	{
		[Inject]
		private ITrainingManagerEditorSceneService _trainingManagerService;

		/// <summary>
		/// Panel of the exercise's runtime scripts (SmartExercise methods)
		/// </summary>
		public RuntimeController RuntimeScripts;

		/// <summary>
		/// Panels opened from the menu, closed on Dispose
		/// </summary>
		public List<PanelController> Panels = new List<PanelController>();

		/// <summary>
		/// The next click on the ground places an item of that type made from prefab
		/// </summary>
		public void AddItem(GameObject prefab, TMItemType itemType)
		{
			_trainingManagerService.CreatePrefabOnClick(itemType, prefab);
		}

		/// <summary>
		/// Loads the runtime scripts of the exercise template being edited into their panel
		/// </summary>
		public void RestoreGlobalScripts()
		{
			if (ObjectUtil.IsNotNull(RuntimeScripts))
			{
				RuntimeScripts.Restore();
			}
		}

		public void Dispose()
		{
			foreach (PanelController panelController in Panels)
			{
				if (ObjectUtil.IsNotNull(panelController))
				{
					panelController.EnablePanel(false);
				}
			}
		}
	}
}
