using UnityEngine;

namespace TellaDor.Services.Passengers
{
	public partial class PassengerFactory
	{
		/// <summary>
		/// Where bodies and wheelchairs given back to the pool are parked, far away from the scenery.
		/// </summary>
		private Vector3 unusedPosition;
	}
}
