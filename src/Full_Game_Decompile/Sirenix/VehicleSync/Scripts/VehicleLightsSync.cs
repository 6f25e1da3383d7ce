/*
 * Copies a vehicle's light states from the authority client to the others. While
 * lightsController.IsReady, each NetUpdate turns every Light array in the descriptor into a bool
 * array and stamps the vehicle's netId. It sends the full snapshot by Command every time, without
 * comparing it to the previous one, and the server relays it by ClientRpc. A non-authority
 * receiver finds the vehicle by netId, takes its main skinned mesh and reparents itself under it.
 * It then raises events for changed front-fog, full-beam and dip states and sets each Light plus
 * one shader float per group. _block is created in NetStart, while _meshRenderer is set only on
 * receivers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UnityEngine;
using UnityEngine.Networking;

public class VehicleLightsSync: NetAuthorityBehaviour
{
	/// <summary>
	/// State last seen for the first light of each group. Since every entry starts false, the first
	/// received true raises an event and a first false does not.
	/// </summary>
	private Dictionary<DataBusKey, bool> _lightsEnabled = new Dictionary<DataBusKey, bool>
	{
		{
			DataBusKey.BeamLights,
			false
		},
		{
			DataBusKey.FullBeamLights,
			false
		},
		{
			DataBusKey.FrontFogLights,
			false
		},
		{
			DataBusKey.FrontWorkLights,
			false
		},
		{
			DataBusKey.BackWorkLights,
			false
		}
	};

	/// <summary>
	/// One bool per Light, in the same order as the descriptor arrays, plus the vehicle's netId so
	/// receivers can find it.
	/// </summary>
	private struct SyncLights
	{
		public NetworkInstanceId instanceId;

		public bool[] PositionLights;

		public bool[] BeamLights;

		public bool[] FullBeamLights;

		public bool[] RearFogLights;

		public bool[] FrontFogLights;

		public bool[] LeftBlinkerLights;

		public bool[] RightBlinkerLights;

		public bool[] RearGearLights;

		public bool[] BrakeLights;

		public bool[] RearEmergencyLights;

		public bool[] RotatingLights;

		public bool[] FrontWorkLights;

		public bool[] BackWorkLights;
	}

	public VehicleLightsDescriptor descriptor;

	private SyncLights lightsStatus;

	private MaterialPropertyBlock _block;

	/// <summary>
	/// Assigned only in LoadMaterialsAndSetParent, so it remains null on the authority side.
	/// </summary>
	private SkinnedMeshRenderer _meshRenderer;

	[Inject]
	private IVehicleLightsController lightsController;

	/// <summary>
	/// Raised by CheckLights on receivers with the key and the new state.
	/// </summary>
	public event Action<DataBusObject> OnDipLights;

	public event Action<DataBusObject> OnBeamLights;

	public event Action<DataBusObject> OnFrontFogLights;

	protected override void NetStart()
	{
		lightsStatus = default(SyncLights);
		_block = new MaterialPropertyBlock();
	}

	protected override void NetUpdate()
	{
		if (lightsController.IsReady)
		{
			// Fills instanceId before the snapshot goes out, so receivers can look up the vehicle.
			FindNetID();
			lightsStatus.PositionLights = DescriptorListToBoolList(descriptor.PositionLights);
			lightsStatus.BeamLights = DescriptorListToBoolList(descriptor.BeamLights);
			lightsStatus.FullBeamLights = DescriptorListToBoolList(descriptor.FullBeamLights);
			lightsStatus.RearFogLights = DescriptorListToBoolList(descriptor.RearFogLights);
			lightsStatus.FrontFogLights = DescriptorListToBoolList(descriptor.FrontFogLights);
			lightsStatus.LeftBlinkerLights = DescriptorListToBoolList(descriptor.LeftBlinkerLights);
			lightsStatus.RightBlinkerLights = DescriptorListToBoolList(descriptor.RightBlinkerLights);
			lightsStatus.RearGearLights = DescriptorListToBoolList(descriptor.RearGearLights);
			lightsStatus.BrakeLights = DescriptorListToBoolList(descriptor.BrakeLights);
			lightsStatus.RearEmergencyLights = DescriptorListToBoolList(descriptor.RearEmergencyLights);
			lightsStatus.RotatingLights = DescriptorListToBoolList(descriptor.RotatingLights);
			lightsStatus.BackWorkLights = DescriptorListToBoolList(descriptor.BackWorkLights);
			lightsStatus.FrontWorkLights = DescriptorListToBoolList(descriptor.FrontWorkLights);
			CmdSendLights(lightsStatus);
		}
	}

	[Command(channel = 2)]
	private void CmdSendLights(SyncLights fullStatus)
	{
		RpcReceiveLights(fullStatus);
	}

	[ClientRpc(channel = 2)]
	private void RpcReceiveLights(SyncLights fullStatus)
	{
		// The authority skips this, since its lights are the source of the snapshot.
		if (!base.hasAuthority)
		{
			// Runs on every received message and must come before ApplyLightStatus, which writes
			// to the renderer found here.
			LoadMaterialsAndSetParent(fullStatus);
			ApplyLightStatus(fullStatus);
		}
	}

	private void ApplyLightStatus(SyncLights status)
	{
		// Events fire before the lights and shader floats are updated.
		CheckLights(status);
		ApplyLight(descriptor.PositionLights, status.PositionLights, "_Position");
		ApplyLight(descriptor.BeamLights, status.BeamLights, "_Dips");
		ApplyLight(descriptor.FullBeamLights, status.FullBeamLights, "_Beams");
		ApplyLight(descriptor.RearFogLights, status.RearFogLights, "_BFog");
		ApplyLight(descriptor.FrontFogLights, status.FrontFogLights, "_FFog");
		ApplyLight(descriptor.LeftBlinkerLights, status.LeftBlinkerLights, "_LBlinker");
		ApplyLight(descriptor.RightBlinkerLights, status.RightBlinkerLights, "_RBlinker");
		ApplyLight(descriptor.RearGearLights, status.RearGearLights, "_BackGear");
		ApplyLight(descriptor.BrakeLights, status.BrakeLights, "_Brakes");
		ApplyLight(descriptor.RearEmergencyLights, status.RearEmergencyLights, "_Emergency");
		ApplyLight(descriptor.RotatingLights, status.RotatingLights, "_R");
		ApplyLight(descriptor.FrontWorkLights, status.FrontWorkLights, "_B");
		ApplyLight(descriptor.BackWorkLights, status.BackWorkLights, "_G");
	}

	private void CheckLights(SyncLights status)
	{
		// Only element 0 counts, and null or empty arrays are skipped. Example: stored false and
		// received true means the stored value becomes true and OnFrontFogLights fires with true;
		// a second message that is also true fires nothing.
		if (status.FrontFogLights != null && status.FrontFogLights.Any() && !status.FrontFogLights[0].Equals(_lightsEnabled[DataBusKey.FrontFogLights]))
		{
			_lightsEnabled[DataBusKey.FrontFogLights] = status.FrontFogLights[0];
			if (ObjectUtil.IsNotNull(this.OnFrontFogLights))
			{
				this.OnFrontFogLights(new DataBusObject(DataBusKey.FrontFogLights, _lightsEnabled[DataBusKey.FrontFogLights]));
			}
		}
		// FullBeamLights changes raise OnBeamLights, while BeamLights changes below raise
		// OnDipLights.
		if (status.FullBeamLights != null && status.FullBeamLights.Any() && !status.FullBeamLights[0].Equals(_lightsEnabled[DataBusKey.FullBeamLights]))
		{
			_lightsEnabled[DataBusKey.FullBeamLights] = status.FullBeamLights[0];
			if (ObjectUtil.IsNotNull(this.OnBeamLights))
			{
				this.OnBeamLights(new DataBusObject(DataBusKey.FullBeamLights, _lightsEnabled[DataBusKey.FullBeamLights]));
			}
		}
		if (status.BeamLights != null && status.BeamLights.Any() && !status.BeamLights[0].Equals(_lightsEnabled[DataBusKey.BeamLights]))
		{
			_lightsEnabled[DataBusKey.BeamLights] = status.BeamLights[0];
			if (ObjectUtil.IsNotNull(this.OnDipLights))
			{
				this.OnDipLights(new DataBusObject(DataBusKey.BeamLights, _lightsEnabled[DataBusKey.BeamLights]));
			}
		}
	}

	/// <summary>
	/// Loops over the received array's length and pairs index i with the receiver's own lights[i].
	/// Example: status {true, false} turns lights[0] on and lights[1] off and writes 1 to
	/// keyForShader; an empty status changes nothing.
	/// </summary>
	private void ApplyLight(Light[] lights, bool[] status, string keyForShader)
	{
		for (int i = 0; i < status.Length; i++)
		{
			lights[i].enabled = status[i];
		}
		if (status.Length >= 1 && !ObjectUtil.IsNull(_block))
		{
			// Reads before writing so the other properties already on the renderer are kept.
			_meshRenderer.GetPropertyBlock(_block);
			_block.SetFloat(keyForShader, status[0] ? 1f : 0f);
			_meshRenderer.SetPropertyBlock(_block);
		}
	}

	private bool[] DescriptorListToBoolList(Light[] lights)
	{
		// Keeps the descriptor's length and order so indices match on the receiving side.
		bool[] array = new bool[lights.Length];
		for (int i = 0; i < lights.Length; i++)
		{
			array[i] = lights[i].enabled;
		}
		return array;
	}

	private void FindNetID()
	{
		// The netId is looked up only while instanceId is empty; later updates reuse it.
		if (ObjectUtil.IsNull(lightsStatus.instanceId) || lightsStatus.instanceId.IsEmpty())
		{
			lightsStatus.instanceId = descriptor.Vehicle.GetComponent<NetworkIdentity>().netId;
		}
	}

	private void LoadMaterialsAndSetParent(SyncLights fullStatus)
	{
		// Finds the vehicle in the local scene and moves this object under it so the lights follow
		// it.
		GameObject gameObject = ClientScene.FindLocalObject(fullStatus.instanceId);
		_meshRenderer = gameObject.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh;
		base.transform.parent = gameObject.transform;
		Light[] componentsInChildren = GetComponentsInChildren<Light>(includeInactive: true);
		Light[] array = componentsInChildren;
		foreach (Light light in array)
		{
			// Exact equality: only lights whose mask is the single G_UserVehicle layer are
			// switched to the Default layer alone, and masks with other bits set are left as they
			// are.
			if (light.cullingMask == 1 << LayerMask.NameToLayer("G_UserVehicle"))
			{
				light.cullingMask = 1 << LayerMask.NameToLayer("Default");
			}
		}
	}

	protected override bool ShouldAddBehaviour()
	{
		return ObjectUtil.IsNotNull(GetComponent<VehicleLightsDescriptor>());
	}

	protected override void AddBehaviourToGameObject()
	{
		descriptor = GetComponent<VehicleLightsDescriptor>();
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 3;
	}

	/// <summary>
	/// Clears and drops the shared property block and the event-state map.
	/// </summary>
	public override void OnNetworkDestroy()
	{
		if (ObjectUtil.IsNotNull(_block))
		{
			_block.Clear();
			_block = null;
		}
		if (ObjectUtil.IsNotNull(_lightsEnabled))
		{
			_lightsEnabled.Clear();
			_lightsEnabled = null;
		}
	}
}
