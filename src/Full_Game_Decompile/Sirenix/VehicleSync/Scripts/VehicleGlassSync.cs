/*
 * Keeps a vehicle's glass shader values in step across the network. On the authority, each
 * NetUpdate reads the broken-glass, mud and three rain floats from the main skinned mesh's
 * property block into currentGlassStatus and compares them with glassStatus, the last snapshot
 * sent. When anything differs, the snapshot goes to the server by Command and out to every client
 * by ClientRpc, and non-authority clients write the values into their own renderer's block.
 * NetStart must run first: it sets _meshRenderer, _block and the broken-glass property name, and
 * NetUpdate does nothing while either of the first two is null.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;

public class VehicleGlassSync: NetAuthorityBehaviour
{
	/// <summary>
	/// Snapshot passed as the Command and Rpc parameter: one float per shader property, plus the
	/// flag that picks which property name holds the broken value.
	/// </summary>
	private struct SyncGlass
	{
		public bool enabledAmplify;

		public float glassValue;

		public float mudValue;

		public float rainRefractionIntensity;

		public float staticRainIntensity;

		public float rainDropIntensity;
	}

	public VehicleMeshDescriptor descriptor;

	/// <summary>
	/// Last snapshot sent; it starts all false and zero, so an update whose read values are all
	/// zero sends nothing.
	/// </summary>
	private SyncGlass glassStatus;

	private SyncGlass currentGlassStatus;

	private SkinnedMeshRenderer _meshRenderer;

	private MaterialPropertyBlock _block;

	/// <summary>
	/// Name of the broken-glass shader property; GetBrokenGlassStatus returns 0 while this is
	/// empty.
	/// </summary>
	private string _brokenGlass = "";

	protected override void NetStart()
	{
		glassStatus = default(SyncGlass);
		currentGlassStatus = default(SyncGlass);
		// Without a main skinned mesh, _meshRenderer and _block stay null, so NetUpdate returns at
		// once on every call.
		if ((bool)(UnityEngine.Object)descriptor.mainSkinnedMesh)
		{
			_meshRenderer = descriptor.mainSkinnedMesh;
			_block = new MaterialPropertyBlock();
			BrokenGlassVariable(WindshieldManager.EnabledAmplify);
		}
		else
		{
			UnityEngine.Debug.LogWarning("VehicleGlassSync", descriptor);
		}
	}

	private void BrokenGlassVariable(bool enabledAmplify)
	{
		// Picks "_BrokenIntensity" when amplify is on, otherwise "_BrokenGlass".
		_brokenGlass = (enabledAmplify ? "_BrokenIntensity" : "_BrokenGlass");
	}

	public override void OnNetworkDestroy()
	{
		if (ObjectUtil.IsNotNull(_block))
		{
			_block.Clear();
			_block = null;
		}
	}
	
	/// <summary>
	/// Each getter reloads the renderer's property block into the shared _block before reading. The
	/// broken value is read under the _brokenGlass name set at NetStart or by the last
	/// ApplyGlassStatus, not under one derived from the flag read here.
	/// </summary>
	private void CurrentStatus()
	{
		currentGlassStatus.enabledAmplify = WindshieldManager.EnabledAmplify;
		currentGlassStatus.glassValue = GetBrokenGlassStatus();
		currentGlassStatus.mudValue = GetMudGlassStatus();
		currentGlassStatus.rainRefractionIntensity = GetRRIStatus();
		currentGlassStatus.staticRainIntensity = GetSRIStatus();
		currentGlassStatus.rainDropIntensity = GetRDIStatus();
	}

	private bool EqualStatus()
	{
		// Exact float comparison, so any change counts: mud going from 0.5 to 0.5001 triggers a
		// send.
		return currentGlassStatus.enabledAmplify.Equals(glassStatus.enabledAmplify) && currentGlassStatus.glassValue.Equals(glassStatus.glassValue) && currentGlassStatus.mudValue.Equals(glassStatus.mudValue) && currentGlassStatus.rainRefractionIntensity.Equals(glassStatus.rainRefractionIntensity) && currentGlassStatus.staticRainIntensity.Equals(glassStatus.staticRainIntensity) && currentGlassStatus.rainDropIntensity.Equals(glassStatus.rainDropIntensity);
	}

	protected override void NetUpdate()
	{
		if (ObjectUtil.IsNull(_meshRenderer) || ObjectUtil.IsNull(_block))
		{
			return;
		}
		CurrentStatus();
		if (!EqualStatus())
		{
			CmdSendGlass(currentGlassStatus);
			// Copying the sent values means the next update only sends when something changes
			// again.
			glassStatus.enabledAmplify = currentGlassStatus.enabledAmplify;
			glassStatus.glassValue = currentGlassStatus.glassValue;
			glassStatus.mudValue = currentGlassStatus.mudValue;
			glassStatus.rainRefractionIntensity = currentGlassStatus.rainRefractionIntensity;
			glassStatus.staticRainIntensity = currentGlassStatus.staticRainIntensity;
			glassStatus.rainDropIntensity = currentGlassStatus.rainDropIntensity;
		}
	}

	/// <summary>
	/// Runs on the server when the authority client calls it, and relays the snapshot to all
	/// clients.
	/// </summary>
	[Command(channel = 2)]
	private void CmdSendGlass(SyncGlass fullStatus)
	{
		RpcReceiveGlass(fullStatus);
	}

	[ClientRpc(channel = 2)]
	private void RpcReceiveGlass(SyncGlass fullStatus)
	{
		// The authority client skips the update because its renderer is where the values came
		// from.
		if (!base.hasAuthority)
		{
			ApplyGlassStatus(fullStatus);
		}
	}

	private void ApplyGlassStatus(SyncGlass status)
	{
		// Must run before the broken value is applied so that it lands under the property name the
		// sender chose.
		BrokenGlassVariable(status.enabledAmplify);
		ApplyGlass(status.glassValue, _brokenGlass);
		ApplyGlass(status.mudValue, "_MudIntensity");
		ApplyGlass(status.rainRefractionIntensity, "_RainRefractionIntensity");
		ApplyGlass(status.staticRainIntensity, "_StaticRainIntensity");
		ApplyGlass(status.rainDropIntensity, "_RainDropIntensity");
	}

	private void ApplyGlass(float value, string keyForShader)
	{
		if (!ObjectUtil.IsNull(_meshRenderer))
		{
			// Reading the block first keeps the other properties already on the renderer; only
			// keyForShader changes before it is written back.
			_meshRenderer.GetPropertyBlock(_block);
			_block.SetFloat(keyForShader, value);
			_meshRenderer.SetPropertyBlock(_block);
		}
	}

	private float GetBrokenGlassStatus()
	{
		if (ObjectUtil.IsNull(_meshRenderer) || ObjectUtil.IsNull(_block))
		{
			return 0f;
		}
		_meshRenderer.GetPropertyBlock(_block);
		if (ObjectUtil.IsNull(_block) || _brokenGlass == string.Empty)
		{
			return 0f;
		}
		return _block.GetFloat(_brokenGlass);
	}

	private float GetMudGlassStatus()
	{
		_meshRenderer.GetPropertyBlock(_block);
		return _block.GetFloat("_MudIntensity");
	}

	private float GetRRIStatus()
	{
		_meshRenderer.GetPropertyBlock(_block);
		return _block.GetFloat("_RainRefractionIntensity");
	}

	private float GetSRIStatus()
	{
		_meshRenderer.GetPropertyBlock(_block);
		return _block.GetFloat("_StaticRainIntensity");
	}

	private float GetRDIStatus()
	{
		_meshRenderer.GetPropertyBlock(_block);
		return _block.GetFloat("_RainDropIntensity");
	}

	protected override bool ShouldAddBehaviour()
	{
		// Added only when the object has a VehicleMeshDescriptor and WindshieldManager returns a
		// glass material for its main mesh.
		VehicleMeshDescriptor component = GetComponent<VehicleMeshDescriptor>();
		return ObjectUtil.IsNotNull(component) && ObjectUtil.IsNotNull(WindshieldManager.GetGlassMaterial(component.mainSkinnedMesh));
	}

	protected override void AddBehaviourToGameObject()
	{
		descriptor = GetComponent<VehicleMeshDescriptor>();
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 3;
	}
}
