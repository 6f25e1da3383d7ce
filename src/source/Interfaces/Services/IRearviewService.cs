using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
	/// <summary>
	/// Scene service of the vehicle's mirrors: it keeps the mirror cameras, their configuration sets
	/// (Resources/RearviewsConfigurations), lets the trainee pick and adjust a mirror, and switches the
	/// mirror materials of each side on and off.
	/// </summary>
	public interface IRearviewService : ISceneService, ITickable, IDisposable
	{
		/// <summary>Raised when the right mirrors are switched (true = on).</summary>
		event Action<bool> OnRightSwitched;

		/// <summary>Raised when the left mirrors are switched (true = on).</summary>
		event Action<bool> OnLeftSwitched;

		/// <summary>Registers a mirror of the vehicle (called by each RearviewDescriptor once it is set up).</summary>
		void AddRearview(RearviewDescriptor rearviewDescriptor);

		/// <summary>The mirror configuration sets (culling mask, FOV, clip planes, fps).</summary>
		RearviewConfiguration GetConfigurations();

		void SwitchLeftRearviews(bool on);

		void SwitchRightRearviews(bool on);

		/// <summary>The cameras of the registered mirrors.</summary>
		List<Camera> GetRearviewCameras();
	}
}
