/*
 * Script panel for the exercise as a whole, with tabs taken from the smart methods of the
 * SmartExercise type rather than a component. Restore loads the scripts held by the runtime
 * scripts manager. SaveScripts writes the tabs into the exercise's runtime script list.
 */
using MojoSharp.SmartObjects;
using TrainingManager;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

using FileManagement;

public class RuntimeController : PanelController
{

	[Zenject.Inject]
	private void Construct(
		TMInputToEntitiesManager inputToEntitiesManager,
		TellaDor.Services.ITrainingManagerEditorGlobalService tmGlobalService,
		TellaDor.Services.IAWSCameraService tmCameraService,
		TMRuntimeDialog runtimeDialog
	)
	{      
		_tmInputToEntitiesManager = inputToEntitiesManager;
		_tmCameraService = (tmCameraService as TellaDor.Services.TrainingManagerEditorCameraService);
		_tmGlobalService = (tmGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService);

		SetCanvasCamera(_tmCameraService.GetCamera());
		// Needs no SmartObject on this object, because the method names come from the type.
		var val = SmartObject.GetSmartMethods(typeof(SmartExercise));    // Reflection 
		ConfigDevelopTabs(val);
		_runtimeDialog = runtimeDialog;
	}

	private void Dispose()
	{}

	public void Restore() {
		ReadScripts(_tmGlobalService.TMRuntimeScriptsManager.GetItems());
	}

	public void SaveScripts()
	{
		SaveScripts(_tmGlobalService.Exercise.TrainingManagerExercise.RuntimeScripts);
	}

}
