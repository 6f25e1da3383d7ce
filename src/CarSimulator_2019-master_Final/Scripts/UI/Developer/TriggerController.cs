using MojoSharp.SmartObjects;
using System;
using TrainingManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options panel of a trigger placed with the Training Manager editor: shows and edits its name, position,
/// rotation, size and state, deletes it, and keeps the scripts of its smart methods (OnHit, OnStay, OnExit).
/// The GameObject is named "prefab_id" as the scene service creates it.
/// </summary>
public class TriggerController : PanelController
{
	private int _tId;
	private TMTrigger _trigger;

	[SerializeField]
	[Header("Trigger inputs")] private InputField _name;
	[SerializeField] private InputField _pX;
	[SerializeField] private InputField _pY;
	[SerializeField] private InputField _pZ;
	[SerializeField] private InputField _rX;
	[SerializeField] private InputField _rY;
	[SerializeField] private InputField _rZ;
	[SerializeField] private InputField _sX;
	[SerializeField] private InputField _sY;
	[SerializeField] private InputField _sZ;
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
		_tmInputToEntitiesManager.OnClick += ShowOptionsPanel;

		SetCanvasCamera(_tmCameraService.GetCamera());
		_smartObject = GetComponent<SmartObject>();
		ConfigDevelopTabs();

		_runtimeDialog = runtimeDialog;
	}

	private void OnDestroy()
	{
		if (ObjectUtil.IsNotNull(_tmInputToEntitiesManager))
		{
			_tmInputToEntitiesManager.OnClick -= ShowOptionsPanel;
		}
	}

	public void ShowOptionsPanel(Vector3 ground, GameObject hitObject, int key)
	{
		if (key == (int)TellaDor.Services.ButtonPadID.LeftMouseButton)
		{
			return;
		}

		if (ObjectUtil.IsNotNull(hitObject))
		{
			var parts = hitObject.name.Split('_');
			var parts2 = gameObject.name.Split('_');

			if (key == (int)TellaDor.Services.ButtonPadID.RightMouseButton && string.Equals(parts[parts.Length - 1], parts2[parts2.Length - 1]))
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

	public void DeleteTrigger()
	{
		EnablePanel(false);
		LoadTrigger();
		_tmGlobalService.TMTriggersManager.DeleteItem(_tId);

		_tmInputToEntitiesManager.OnClick -= ShowOptionsPanel;

		Destroy(gameObject);
	}

	public void UpdateValues()
	{
		LoadTrigger();

		if (ObjectUtil.IsNotNull(_trigger))
		{
			_name.text = _trigger.Name;
			_pX.text = _trigger.Position.x.ToString();
			_pY.text = _trigger.Position.y.ToString();
			_pZ.text = _trigger.Position.z.ToString();
			_rX.text = _trigger.Angle.x.ToString();
			_rY.text = _trigger.Angle.y.ToString();
			_rZ.text = _trigger.Angle.z.ToString();
			_sX.text = _trigger.Size.x.ToString();
			_sY.text = _trigger.Size.y.ToString();
			_sZ.text = _trigger.Size.z.ToString();

			if (_enabled.isOn != _trigger.Enabled)
			{
				_enabled.isOn = _trigger.Enabled;
			}
		}
	}

	public void ModifyTrigger()
	{
		LoadTrigger();

		_trigger.Name = _name.text;
		_trigger.Position = ReadVector(_pX, _pY, _pZ, _trigger.Position);
		_trigger.Angle = ReadVector(_rX, _rY, _rZ, _trigger.Angle);
		_trigger.Size = ReadVector(_sX, _sY, _sZ, _trigger.Size);
		_trigger.Enabled = _enabled.isOn;

		_tmGlobalService.TMTriggersManager.AddOrModify(_trigger);

		ApplyTransform();
	}

	public void Restore(TMTrigger trigger)
	{
		_trigger = trigger;
		_tId = trigger.Id;

		ApplyTransform();
		ReadScripts(_trigger.Scripts);
	}

	public void SaveScripts()
	{
		LoadTrigger();
		SaveScripts(_trigger.Scripts);
	}

	// The trigger of the template whose id ends the GameObject's name
	private void LoadTrigger()
	{
		if (ObjectUtil.IsNull(_trigger))
		{
			string[] s = gameObject.name.Split('_');
			_tId = Convert.ToInt32(s[s.Length - 1]);
			_trigger = _tmGlobalService.TMTriggersManager.GetItem(_tId);
		}
	}

	private void ApplyTransform()
	{
		gameObject.transform.SetPositionAndRotation(_trigger.Position, Quaternion.Euler(_trigger.Angle));
		gameObject.transform.localScale = _trigger.Size;
	}

	// Empty fields keep the current value
	private static Vector3 ReadVector(InputField x, InputField y, InputField z, Vector3 current)
	{
		if (x.text == string.Empty || y.text == string.Empty || z.text == string.Empty)
		{
			return current;
		}
		return new Vector3(Convert.ToSingle(x.text), Convert.ToSingle(y.text), Convert.ToSingle(z.text));
	}
}
