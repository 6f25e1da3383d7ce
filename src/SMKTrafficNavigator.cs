using UnityEngine;

/// <summary>
/// Route state of a simulator traffic car. The spawner initializes it explicitly each time the car is taken from
/// the pool, after the car's size is known.
/// </summary>
public class SMKTrafficNavigator : TSNavigation
{
	#region class methods

	/// <summary>
	/// Caches the car AI, frees the points a previous trip held and recomputes the lane length the car takes.
	/// </summary>
	public void Initialize()
	{
		trafficAI = GetComponent<TSTrafficAI>();
		UnreserveAll(true, false);
		SetCarOccupationLength();
	}

	#endregion
}
