/*
 * Edits one scene entity through a world-space panel. Construct subscribes ShowOptionsPanel to the
 * input manager's click event, points the canvas at the editor camera and builds one script tab
 * per smart method of the attached SmartObject. When a click's name suffix matches this object,
 * the panel toggles and the input fields are filled from the entity. The entity is looked up by
 * the number in this object's name. ModifyEntity parses the fields back into the entity, stores it
 * in the entities manager and moves the parent object to match. Restore and DeleteEntity also act
 * on that parent object.
 */
using FileManagement;
using MojoSharp.Parseator.Report;
using MojoSharp.SmartObjects;
using MojoSharp.Utilities;
using System;
using TrainingManager;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

using BugReporter.Utils;

public class EntityController : PanelController
{
	/// <summary>
	/// Stays 0 until UpdateValues or Restore parses it from the third '_' segment of this object's
	/// name; DeleteEntity deletes by this id.
	/// </summary>
	private int _eId;
	/// <summary>
	/// Loaded lazily on first use and then kept; Restore replaces it with the entity it is given.
	/// </summary>
	private TMEntity _entity;

	[SerializeField] private InputField _name;
	[SerializeField] private InputField _pX;
	[SerializeField] private InputField _pY;
	[SerializeField] private InputField _pZ;
	[SerializeField] private InputField _rX;
	[SerializeField] private InputField _rY;
	[SerializeField] private InputField _rZ;
	[SerializeField] private InputField _sX;
	[SerializeField] private InputField _sY;
	[SerializeField] private InputField _sZ;
	[SerializeField] private Toggle _collisionable;
	[SerializeField] private InputField _transparency;
	[SerializeField] private InputField _trafficRoute;
	[SerializeField] private InputField _initialSpeed;
	[SerializeField] private InputField _finalSpeed;
	[SerializeField] private InputField _speed;
	[SerializeField] private InputField _acceleration;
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
		// Every click from the input manager reaches this instance, and ShowOptionsPanel filters
		// out clicks on other objects. Dispose and DeleteEntity remove the subscription.
		_tmInputToEntitiesManager.OnClick += ShowOptionsPanel;

		SetCanvasCamera(_tmCameraService.GetCamera());
		// _smartObject must be set before ConfigDevelopTabs, which reads its smart methods to name
		// the tabs.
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

		// Key 280 is ignored entirely, so the panel keeps its current state.
		if (key == 280)
		{
			return;
		}

		if (ObjectUtil.IsNotNull(hitObject))
		{
			// Matching compares only the last '_' segment of both names. For example, a hit object
			// "Body_7" matches this object "Panel_Entity_7" because both end in "7".
			var parts = hitObject.name.Split('_');
			var index = parts.Length - 1;

			var parts2 = transform.gameObject.name.Split('_');
			var index2 = parts2.Length - 1;

			// Any other key, or a click on a different object, hides the panel.
			if (key == 281 && string.Equals(parts[index], parts2[index2]))
			{
				TogglePanel();
				// The rotation passed is the local rotation of the panel's great-grandparent, so
				// the panel must stay three levels below that transform.
				FixPanelRotation(panel.transform.parent.transform.parent.transform.parent.localRotation);
				// Fields are refreshed on every toggle, including when the toggle has just closed
				// the panel.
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

	public void DeleteEntity()
	{
		// Re-enables camera movement before the panel is destroyed together with the entity.
		EnableCameraMovement(true);
		// _eId is still 0 if neither UpdateValues nor Restore has run, since only they set it.
		_tmGlobalService.TMEntitiesManager.DeleteItem(_eId);

		_tmInputToEntitiesManager.OnClick -= ShowOptionsPanel; // Unsubscribe the event

		// Destroying the parent removes the entity object and this controller, which sits on its
		// child.
		Destroy(gameObject.transform.parent.gameObject);
	}

	private void UpdateValues()
	{
		// The lookup happens once. The name needs at least three '_' segments with an integer
		// third, e.g. "Entity_Car_12" gives id 12; otherwise the index or Convert.ToInt32 throws.
		if (ObjectUtil.IsNull(_entity))
		{
			string[] s = gameObject.name.Split('_');
			_eId = Convert.ToInt32(s[2]);
			_entity = _tmGlobalService.TMEntitiesManager.GetItem(_eId);
		}

		// If the manager has no item for the id, the fields keep their previous text.
		if (ObjectUtil.IsNotNull(_entity))
		{
			_name.text = _entity.Name;
			// ToString uses the current culture, as Convert.ToSingle does in ModifyEntity, so
			// values round-trip within one culture.
			_pX.text = _entity.Position.x.ToString();
			_pY.text = _entity.Position.y.ToString();
			_pZ.text = _entity.Position.z.ToString();
			_rX.text = _entity.Angle.x.ToString();
			_rY.text = _entity.Angle.y.ToString();
			_rZ.text = _entity.Angle.z.ToString();
			_sX.text = _entity.Size.x.ToString();
			_sY.text = _entity.Size.y.ToString();
			_sZ.text = _entity.Size.z.ToString();
			_collisionable.isOn = _entity.Collisionable;
			_transparency.text = _entity.TransparencyLevel.ToString();
			_trafficRoute.text = _entity.TrafficRoute;
			_initialSpeed.text = _entity.InitialSpeed.ToString();
			_finalSpeed.text = _entity.FinalSpeed.ToString();
			_speed.text = _entity.Speed.ToString();
			_acceleration.text = _entity.Acceleration.ToString();
			_enabled.isOn = _entity.Enabled;
		}
	}

	public void ModifyEntity()
	{
		// Every field is parsed before the entity is touched, so an empty or non-numeric field
		// throws a FormatException and leaves the entity unchanged. _entity must already be loaded
		// by UpdateValues or Restore.
		float px = Convert.ToSingle(_pX.text);
		float py = Convert.ToSingle(_pY.text);
		float pz = Convert.ToSingle(_pZ.text);

		float rx = Convert.ToSingle(_rX.text);
		float ry = Convert.ToSingle(_rY.text);
		float rz = Convert.ToSingle(_rZ.text);

		float sx = Convert.ToSingle(_sX.text);
		float sy = Convert.ToSingle(_sY.text);
		float sz = Convert.ToSingle(_sZ.text);

		float transparency = Convert.ToSingle(_transparency.text);
		float initialSpeed = Convert.ToSingle(_initialSpeed.text);
		float finalSpeed = Convert.ToSingle(_finalSpeed.text);
		float speed = Convert.ToSingle(_speed.text);
		float acceleration = Convert.ToSingle(_acceleration.text);

		_entity.Name = _name.text;
		_entity.Position = new Vector3(px, py, pz);
		_entity.Angle = new Vector3(rx, ry, rz);
		_entity.Size = new Vector3(sx, sy, sz);

		_entity.Collisionable = _collisionable.isOn;
		_entity.TransparencyLevel = transparency;
		_entity.TrafficRoute = _trafficRoute.text;
		_entity.InitialSpeed = initialSpeed;
		_entity.FinalSpeed = finalSpeed;
		_entity.Speed = speed;
		_entity.Acceleration = acceleration;
		_entity.Enabled = _enabled.isOn;

		// The manager is updated first, then the parent transform is set from the stored values,
		// with Angle read as Euler degrees.
		_tmGlobalService.TMEntitiesManager.AddOrModify(_entity);

		var go = gameObject.transform.parent.gameObject;
		go.transform.SetPositionAndRotation(_entity.Position, Quaternion.Euler(_entity.Angle));
		go.transform.localScale = _entity.Size;
	}

	public void Restore(TMEntity entity)
	{
		// This lookup runs only while _entity is null, and its result is overwritten by the given
		// entity. The name must still parse as in UpdateValues.
		if (ObjectUtil.IsNull(_entity))
		{
			string[] s = gameObject.name.Split('_');
			_eId = Convert.ToInt32(s[2]);
			_entity = _tmGlobalService.TMEntitiesManager.GetItem(_eId);
		}

		_entity = entity;
		gameObject.transform.parent.transform.SetPositionAndRotation(_entity.Position, Quaternion.Euler(_entity.Angle));
		gameObject.transform.parent.transform.localScale = entity.Size;

		// Fills each script tab whose name matches a stored script's method name.
		ReadScripts(_entity.Scripts);
	}

	public void SaveScripts()
	{
		// Writes every tab's text to a file and records each script in the entity's script list.
		SaveScripts(_entity.Scripts);
	}
}
