/*
 * Lists the locutions held by the global service as rows under LocutionsContainer, each showing an
 * alias and its text with a delete button. Construct builds the list once the services are
 * assigned. Deleting a row removes that locution from the service and rebuilds the whole list. The
 * open and close methods show or hide a separate dialog object.
 */
using TrainingManager;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TellaDor.Services;

public class LocutionsController : PanelController
{

	public GameObject LocutionPrefab;
	public Transform LocutionsContainer;
	public GameObject LocutionsDialogInstance;

	[Zenject.Inject]
	private void Construct(
		TMInputToEntitiesManager inputToEntitiesManager,
		TellaDor.Services.ITrainingManagerEditorGlobalService tmGlobalService,
		TellaDor.Services.IAWSCameraService tmCameraService,
		TrainingManager.Signals.CameraEnableMovement cameraEnableMovement
	)
	{
		_tmInputToEntitiesManager = inputToEntitiesManager;
		_tmCameraService = (tmCameraService as TellaDor.Services.TrainingManagerEditorCameraService);
		_tmGlobalService = (tmGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService);
		_cameraEnableMovement = cameraEnableMovement;
		// RefreshLocutions reads _tmGlobalService, so it must run after the assignments above.
		SetCanvasCamera(_tmCameraService.GetCamera());
		RefreshLocutions();
	}

	private void Dispose()
	{}

	public void OpenLocutionsDialog()
	{        
		LocutionsDialogInstance.SetActive(true);
	}

	public void CloseLocutionsDialog()
	{        
		LocutionsDialogInstance.SetActive(false);
	}

	public void RefreshLocutions()
	{
		if(LocutionsContainer.childCount > 0)
		{
			// Old rows are removed before rebuilding, so a refresh shows only the service's
			// current locutions.
			TransformUtils.DestroyAllChildrens(LocutionsContainer);
		}
		foreach (TMText loc in _tmGlobalService.GetLocutions())
		{
			GameObject row = Instantiate(LocutionPrefab);
			row.name = loc.Alias;
			// The prefab needs at least three children in this order: alias label, text label,
			// delete button.
			row.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = loc.Alias;
			row.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = loc.Text;
			// Each foreach iteration has its own loc, so every button deletes the alias of its own
			// row.
			row.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => {
				DestroyLocution(loc.Alias); 
			});
			row.transform.SetParent(LocutionsContainer);
		}
	}

	private void DestroyLocution(string alias){
		_tmGlobalService.DeleteLocution(alias);
		RefreshLocutions();
	}
}
