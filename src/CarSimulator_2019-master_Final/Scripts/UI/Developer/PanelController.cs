/*
 * Base class for the developer panels on a world-space canvas. It shows, hides and optionally
 * drags a panel object, and fires the camera-movement signal on request. It also builds a set of
 * script tabs, one per method name, each holding an InputField. SaveScripts writes each tab's text
 * to a file named after this object and the method, and ReadScripts loads those files back into
 * the tab with the same method name. Both take the folder from the last segment of the exercise
 * path, so they address the same files.
 */
using MojoSharp.SmartObjects;
using MojoSharp.Utilities;
using System;
using System.Collections.Generic;
using TrainingManager;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;

using FileManagement;
using MojoSharp.IO;
using MojoSharp.Parseator.Lexer;
using MojoSharp.Parseator.Report;
using UnityEngine.UI;

using TrainingManager.Signals;
using BugReporter.Utils;

using TellaDor.Services;

public class PanelController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

	[SerializeField]
	protected GameObject panel;

	[SerializeField]
	protected Canvas canvas;

	/// <summary>
	/// When true, all three drag callbacks move the panel to the mouse position.
	/// </summary>
	[SerializeField]
	protected bool draggeable;

	/// <summary>
	/// Source of the method names for ConfigDevelopTabs(); subclasses assign it from their own
	/// components.
	/// </summary>
	protected SmartObject _smartObject;

	//Tabs
	[Header("Tabs Settings")]
	[SerializeField] protected Tabs _tabs;
	[SerializeField] protected GameObject tabTemplate;


	//InputToEntitiesManager injected
	protected TMInputToEntitiesManager _tmInputToEntitiesManager;
	protected TrainingManagerEditorCameraService _tmCameraService;
	protected TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService _tmGlobalService;
	protected CameraEnableMovement _cameraEnableMovement;
	protected TMRuntimeDialog _runtimeDialog;

	[Zenject.Inject]
	protected ILocalizationService _localization;

	[Zenject.Inject]
	protected ITrainingManagerEditorSceneService _trainingManagerService;
	
	[Zenject.Inject]
	protected TMRuntimeMenu _tmRuntimeMenu;
	
	[Zenject.Inject]
	private void Construct(
		TMInputToEntitiesManager inputToEntitiesManager,
		ITrainingManagerEditorGlobalService tmGlobalService,
		IAWSCameraService tmCameraService,
		CameraEnableMovement cameraEnableMovement
	)
	{      
		_tmInputToEntitiesManager = inputToEntitiesManager;
		_tmCameraService = (tmCameraService as TrainingManagerEditorCameraService);
		_tmGlobalService = (tmGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService);
		_cameraEnableMovement = cameraEnableMovement;
	}

	public Transform GetPanelTransform()
	{
		return panel.transform;
	}

	public void SetCanvasCamera(Camera cam)
	{
		canvas.worldCamera = cam;
	}

	protected void FixPanelRotation(Quaternion parentRotation)
	{
		// Mirrors the parent rotation onto the panel with the axes swapped. For example, parent
		// Euler (10, 30, 0) gives panel Euler (-10, 0, 30).
		panel.transform.localRotation = Quaternion.Euler(-parentRotation.eulerAngles.x, -parentRotation.eulerAngles.z, parentRotation.eulerAngles.y);
	}

	public void TogglePanel()
	{
		// Uses activeInHierarchy, so a panel that is active itself but sits under an inactive
		// parent counts as hidden and is set active again.
		panel.SetActive(!panel.activeInHierarchy);
	}

	public void TogglePanel(bool enableCamMovement)
	{
		panel.SetActive(!panel.activeInHierarchy);
		EnableCameraMovement(enableCamMovement);
	}

	public void EnableCameraMovement(bool value)
	{
		// Does nothing when _cameraEnableMovement is unset.
		if(ObjectUtil.IsNotNull(_cameraEnableMovement)) {
			_cameraEnableMovement.Fire(value);
		}
		
	}

	public void EnablePanel(bool e)
	{
		panel.SetActive(e);
	}

	public virtual void OnBeginDrag(PointerEventData eventData) {
		if(draggeable) {
			// The panel's position is set to the raw mouse position in pixels.
			var pos = Input.mousePosition;
			panel.transform.position = pos;
		}
	}

	public virtual void OnDrag(PointerEventData eventData) {
		if(draggeable) {
			var pos = Input.mousePosition;
			panel.transform.position = pos;
		}
	}

	public virtual void OnEndDrag(PointerEventData eventData) {
		if(draggeable) {
			var pos = Input.mousePosition;
			panel.transform.position = pos;
		}
	}

	// Tabs management
	protected void ClearTabs()
	{
		
		// Returns early when no Tabs component or tab array is assigned.
		if (ObjectUtil.IsNull(_tabs) || ObjectUtil.IsNull(_tabs.TabObjects))
		{
			return;
		}

		_tabs.TabObjects.ForEach(x => {
			Destroy(x.TabObject);
		});

		// An empty array replaces the old one so later loops see no destroyed tabs.
		_tabs.TabObjects = new Tab[0];
	}
	protected Tab[] CreateTabs(int count, string[] names)
	{
		// names must hold at least count entries; tab i takes names[i] as both its label and its
		// object name.
		Tab[ ] tmp = new Tab[count];

		for(int i=0; i < count; i++) {
			string name = names[i];
			tmp[i] = new Tab{ Name = name, TabObject = CreateTabObject(name) };
		}

		return tmp;
	}
	protected GameObject CreateTabObject(string tabName)
	{
		var obj = Instantiate(tabTemplate);
		obj.name = tabName;
		// worldPositionStays false keeps the template's local layout under the tabs container, and
		// SetActive(true) shows the copy whatever the template's own state.
		obj.transform.SetParent(_tabs.transform, false);
		obj.SetActive(true);
		return obj.gameObject;
	}

	protected void ConfigDevelopTabs()
	{
		
		// Requires _smartObject to be set first. The old tabs are destroyed and replaced by one
		// tab per smart method.
		var methods = _smartObject.GetSmartMethods();

		ClearTabs();
		_tabs.TabObjects = CreateTabs(methods.Count, methods.ToArray());
	}
	protected void ConfigDevelopTabs(List<string> methods)
	{
		ClearTabs();
		_tabs.TabObjects = CreateTabs(methods.Count, methods.ToArray());
	}

	public void ValidateScript()
	{
		// Parses only the selected tab's text. It needs _runtimeDialog, which only some subclasses
		// assign.
		var errors = ParseReporter.Report(_tabs.SelectedTab.TabObject.GetComponent<InputField>().text).GetAllErrors();
		_runtimeDialog.ShowValidationMessages(errors);
	}

	public void SaveScripts(List<TMScript> scripts)
	{
		foreach (var tab in _tabs.TabObjects)
		{
			var methodName = tab.Name;
            var script = tab.TabObject.GetComponent<InputField>().text;

			// The file name is the object name plus the method name, e.g. "SpawnPoint_A_3" and
			// "OnEnter" give "SpawnPoint_A_3_OnEnter". ReadScripts later finds the file by this
			// stored FileName.
			string str = gameObject.name + "_" + methodName;

			// Only the last segment of ExercisePath is used, e.g. "C:/Exercises/Ex1" gives "Ex1".
			string folder = System.IO.Path.GetFileName(_tmGlobalService.ExercisePath);

			var smartScript = new TMScript
			{
				MethodName = methodName,
				FileName = str,
				Folder = folder
			};

			// Every tab is written, empty ones included; the descriptor goes into the caller's
			// list through AddWithCheck.
			scripts.AddWithCheck(smartScript);
			FileIO.WriteScript(script, folder, str);
		}
	}

	public void ReadScripts(List<TMScript> scripts)
	{
		foreach (var scriptFile in scripts) {
			// File lines are joined with "\n". Scripts whose method has no tab are read and
			// dropped, and tabs with no script keep their current text.
			string script = string.Join("\n", FileIO.ReadScript(System.IO.Path.GetFileName(_tmGlobalService.ExercisePath), scriptFile.FileName));
			foreach(var tab in _tabs.TabObjects){
				if(tab.Name == scriptFile.MethodName){
					tab.TabObject.GetComponent<InputField>().text = script;
				}
			}
		}

    }
}
