/*
 * Edits one spawn point through its own panel, following the same click rule as EntityController
 * and looking the spawn point up by the number in this object's name. Only the yaw of the angle is
 * edited. ModifySpawnPoint writes the fields back, stores the spawn point, and places this object
 * with identity rotation while an arrow object shows the heading. Blank position or angle fields
 * keep the stored values, and the Set methods fill fields without committing them.
 */
using FileManagement;
using MojoSharp.Extensions;
using MojoSharp.SmartObjects;
using System;
using TrainingManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds a SmartSpawnPoint alongside this controller if one is missing.
/// </summary>
[RequireComponent(typeof(SmartSpawnPoint))]
public class SpawnPointController : PanelController
{
	/// <summary>
	/// Stays 0 until a lookup parses the third '_' segment of this object's name.
	/// </summary>
	private int _spId;
	private TMSpawnPoint _sp;

	[SerializeField]
	[Header("Spawnpoints inputs")] private Button _icon;
	[SerializeField] private GameObject _arrow;
	[SerializeField] private InputField _name;
	[SerializeField] private InputField _pX;
	[SerializeField] private InputField _pY;
	[SerializeField] private InputField _pZ;
	[SerializeField] private InputField _angle;
	[SerializeField] private Toggle _initial;
	[SerializeField] private Toggle _enabled;

	[Zenject.Inject]
	private void Construct(
		TMInputToEntitiesManager inputToEntitiesManager,
		TellaDor.Services.ITrainingManagerEditorGlobalService tmGlobalService,
		TellaDor.Services.IAWSCameraService tmCameraService,
		TrainingManager.Signals.CameraEnableMovement cameraEnableMovement,
		TMRuntimeDialog runtimeDialog
	)
	{      
		_tmInputToEntitiesManager = inputToEntitiesManager;
		_tmCameraService = (tmCameraService as TellaDor.Services.TrainingManagerEditorCameraService);
		_tmGlobalService = (tmGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService);
		_cameraEnableMovement = cameraEnableMovement;
		// Every click reaches this instance, and ShowOptionsPanel filters by name suffix.
		_tmInputToEntitiesManager.OnClick += ShowOptionsPanel;

		SetCanvasCamera(_tmCameraService.GetCamera());
		_smartObject = GetComponent<SmartObject>();
		ConfigDevelopTabs();

		_runtimeDialog = runtimeDialog;
	}

	private void Dispose()
	{
		_tmInputToEntitiesManager.OnClick -= ShowOptionsPanel;
	}

	public void ShowOptionsPanel(Vector3 ground, GameObject hitObject, int key)
	{
		if (key == 280)
		{
			return;
		}

		if (ObjectUtil.IsNotNull(hitObject))
		{
			var parts = hitObject.name.Split('_');
			var index = parts.Length - 1;

			var parts2 = transform.gameObject.name.Split('_');
			var index2 = parts2.Length - 1;

			// Only key 281 with equal last '_' segments toggles the panel; any other click hides
			// it.
			if (key == 281 && string.Equals(parts[index], parts2[index2]))
			{
				TogglePanel();
				UpdateValues();
			}
			else
			{
				EnablePanel(false);
			}
		}
		else
		{
			EnablePanel(false);
		}
	}

	public void DeleteSpawnPoint()
	{
		EnablePanel(false);
		_tmGlobalService.TMSpawnPointsManager.DeleteItem(_spId);

		_tmInputToEntitiesManager.OnClick -= ShowOptionsPanel;

		// Unlike the entity controller, only this object is destroyed, not its parent.
		Destroy(gameObject);
	}

	public void UpdateValues()
	{
		if (ObjectUtil.IsNull(_sp))
		{
			string[] s = gameObject.name.Split('_');
			_spId = Convert.ToInt32(s[2]);
			_sp = _tmGlobalService.TMSpawnPointsManager.GetItem(_spId);
		}

		if (ObjectUtil.IsNotNull(_sp))
		{
			_name.text = _sp.Name;

			// The toggles are written only when they differ from the stored values.
			if (_enabled.isOn != _sp.Enabled)
			{
				_enabled.isOn = _sp.Enabled;
			}

			_pX.text = _sp.Position.x.ToString();
			_pY.text = _sp.Position.y.ToString();
			_pZ.text = _sp.Position.z.ToString();
			// Only the yaw is shown; pitch and roll cannot be edited here.
			_angle.text = _sp.Angle.y.ToString();

			if (_initial.isOn != _sp.InitialSpawnPoint)
			{
				_initial.isOn = _sp.InitialSpawnPoint;
			}
		}
	}

	private Vector3 GetPosition()
	{
		// If any of the three fields is blank, the whole stored position is kept. Non-blank text
		// that does not parse throws.
		if (_pX.text == string.Empty || _pY.text == string.Empty || _pZ.text == string.Empty)
		{
			return _sp.Position;
		}
        var px = Convert.ToSingle(_pX.text);
		var py = Convert.ToSingle(_pY.text);
		var pz = Convert.ToSingle(_pZ.text);
        return new Vector3(px, py, pz);
	}

	//Angle
	private Vector3 GetRotation()
	{
		if (_angle.text == string.Empty)
		{
			return _sp.Angle;
		}

		// A typed angle becomes pure yaw, e.g. "45" gives (0, 45, 0), dropping any stored pitch or
		// roll.
		var ry = Convert.ToSingle(_angle.text);
		return new Vector3(0, ry, 0);
	}

	public void ModifySpawnPoint()
	{
		if (ObjectUtil.IsNull(_sp))
		{
			string[] s = gameObject.name.Split('_');
			_spId = Convert.ToInt32(s[2]);
			_sp = _tmGlobalService.TMSpawnPointsManager.GetItem(_spId);
		}

		var position = GetPosition();
		var angle = GetRotation();
		_sp.Name = _name.text;
		_sp.Position = position;
		_sp.Angle = angle;
		_sp.InitialSpawnPoint = _initial.isOn;
		_sp.Enabled = _enabled.isOn;

		_tmGlobalService.TMSpawnPointsManager.AddOrModify(_sp);

		// This object always gets identity rotation and only the arrow shows the heading. For
		// example, yaw 45 gives the arrow Euler (90, 0, -45).
		gameObject.transform.SetPositionAndRotation(_sp.Position, Quaternion.identity);
		var rotation = Quaternion.Euler(90, 0, -_sp.Angle.y);
		_arrow.transform.SetPositionAndRotation(_sp.Position, rotation);

		// A disabled spawn point leaves its icon non-interactable.
		_icon.interactable = _sp.Enabled;
	}

	public void Restore(TMSpawnPoint sp)
	{
		if (ObjectUtil.IsNull(_sp))
		{
			string[] s = gameObject.name.Split('_');
			_spId = Convert.ToInt32(s[2]);
			_sp = _tmGlobalService.TMSpawnPointsManager.GetItem(_spId);
		}

		// The given spawn point replaces any looked-up value, and it then drives the transforms
		// and the scripts.
		_sp = sp;

		gameObject.transform.SetPositionAndRotation(_sp.Position, Quaternion.identity);
		var angle = new Vector3(90, 0, -_sp.Angle.y);
		_arrow.transform.SetPositionAndRotation(_sp.Position, Quaternion.Euler(angle));

		_icon.interactable = _sp.Enabled;
		ReadScripts(_sp.Scripts);
	}

	/// <summary>
	/// Fills the fields only, keeping just angle.y. ModifySpawnPoint must run to store the values
	/// and move the object.
	/// </summary>
	public void SetPositionAndRotation(Vector3 pos, Vector3 angle)
	{
		_pX.text = pos.x.ToString();
		_pY.text = pos.y.ToString();
		_pZ.text = pos.z.ToString();
		_angle.text = angle.y.ToString();
	}

	public void SetName(string name)
	{
		if(ObjectUtil.IsNotNull(_name)) {
			_name.text = name;
		}
	}

	public void SetEnabled(bool enable) {
		if(ObjectUtil.IsNotNull(_enabled)) {
			_enabled.isOn = enable;
		}
	}

	public void SetIsInitial(bool initial) {
		if(ObjectUtil.IsNotNull(_initial)) {
			_initial.isOn = initial;
		}
	}

	public void SaveScripts()
	{
		// Needs _sp already loaded by UpdateValues, ModifySpawnPoint or Restore.
		SaveScripts(_sp.Scripts);
	}
}
