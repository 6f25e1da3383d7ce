using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Settings of one camera behaviour (follow, orbital, free...) that a logic camera applies.
	/// </summary>
	public interface ICameraBehaviourData
	{
		/// <summary>The behaviour; the logic camera's FSM receives an event with its name.</summary>
		CAMERA_BEHAVIOUR Behaviour { get; }

		/// <summary>What the camera follows or looks at.</summary>
		GameObject Target { get; set; }

		/// <summary>The pivot the camera hangs from.</summary>
		Pivot Pivot { get; set; }
	}
}
