using UnityEngine;

/// <summary>
/// Traffic car AI of the simulator. The spawner initializes it explicitly (instead of on Awake) each time the car
/// is taken from the pool, so that it starts from a clean state.
/// </summary>
public class SMKTrafficAI : TSTrafficAI
{
	#region class methods

	/// <summary>
	/// Caches the navigator and clears what a previous trip left behind (stop order, pending brakes, points).
	/// </summary>
	public void Initialize()
	{
		navigation = GetComponent<TSNavigation>();
		fullStop = false;
		ForcedRespawn = false;
		brakeSpeeds.Clear();
		currentConnector = null;
		segDistance = 0;
	}

	#endregion
}
