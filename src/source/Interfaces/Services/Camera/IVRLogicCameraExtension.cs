using UnityEngine;

namespace TellaDor.Services
{
	/// <summary>
	/// What a logic camera adds in VR: the camera that draws the HUD for both eyes and the pivot the HUD hangs from.
	/// </summary>
	public interface IVRLogicCameraExtension
	{
		Camera VRHudCamera { get; }

		Transform HudPivot { get; }
	}
}
