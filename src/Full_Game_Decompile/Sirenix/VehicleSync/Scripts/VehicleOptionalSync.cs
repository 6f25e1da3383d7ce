/*
 * Mirrors whether optional GameObjects are active from the authority client to the others.
 * AddBehaviourToGameObject collects every OptionalGameObjectsDescriptor on the object, and
 * NetStart sizes currentStatus to the total number of optional objects. Each NetUpdate flattens
 * their states in descriptor order, then list order, and sends the whole array by Command, which
 * the server relays by ClientRpc. Receivers without authority walk the same nested order, so both
 * ends need the same descriptors and lists in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class VehicleOptionalSync : NetAuthorityBehaviour
{
	[Serializable]
	public struct OptionalSync
	{
		[SerializeField]
		public OptionalGameObjectsDescriptor descriptor;

		public OptionalSync(OptionalGameObjectsDescriptor descriptor)
		{
			this.descriptor = descriptor;
		}
	}

	public List<OptionalSync> descriptorsToSync = new List<OptionalSync>();

	/// <summary>
	/// Flat list with one entry per optional object. Example: descriptors with 2 and 3 objects give
	/// 5 entries, with indices 0–1 for the first and 2–4 for the second.
	/// </summary>
	private List<bool> currentStatus;

	protected override void NetStart()
	{
		currentStatus = new List<bool>();
		foreach (OptionalSync item in descriptorsToSync)
		{
			for (int i = 0; i < item.descriptor.optionalGameObjects.Count; i++)
			{
				currentStatus.Add(item: false);
			}
		}
	}

	protected override void NetUpdate()
	{
		// Null until NetStart has run, so nothing is sent before then.
		if (!ObjectUtil.IsNull(currentStatus))
		{
			int index = 0;
			foreach (OptionalSync item in descriptorsToSync)
			{
				foreach (GameObject optionalGameObject in item.descriptor.optionalGameObjects)
				{
					// Uses activeInHierarchy, so an object hidden by an inactive parent is sent as
					// false even if its own flag is set.
					currentStatus[index++] = optionalGameObject.activeInHierarchy;
				}
			}
			CmdBroadcastStatus(currentStatus.ToArray());
		}
	}

	[Command(channel = 2)]
	private void CmdBroadcastStatus(bool[] status)
	{
		RpcSetStatus(status);
	}

	[ClientRpc(channel = 2)]
	private void RpcSetStatus(bool[] status)
	{
		if (!base.hasAuthority)
		{
			int index = 0;
			foreach (OptionalSync item in descriptorsToSync)
			{
				foreach (GameObject optionalGameObject in item.descriptor.optionalGameObjects)
				{
					// The index follows the sender's flattening order.
					optionalGameObject.SetActive(status[index++]);
				}
			}
		}
	}

	protected override bool ShouldAddBehaviour()
	{
		return ObjectUtil.IsNotNull(GetComponent<OptionalGameObjectsDescriptor>());
	}

	protected override void AddBehaviourToGameObject()
	{
		// Takes every descriptor on the object, in the order GetComponents returns them.
		OptionalGameObjectsDescriptor[] components = GetComponents<OptionalGameObjectsDescriptor>();
		foreach (OptionalGameObjectsDescriptor descriptor in components)
		{
			descriptorsToSync.Add(new OptionalSync(descriptor));
		}
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 1;
	}
}
