/*
 * Scene minimap contract: enables the minimap, configures it from a HUD component descriptor and
 * exposes the LogicMinimap.
 */
using UnityEngine;
using UnityEngine.Events;
using TellaDor.Services;

namespace TellaDor.Services
{
	public interface IMiniMapService : ISceneService
	{
		void EnableMiniMap(bool enabled);
		void SetMinimapConfig(TellaDor.HUD.IHComponentDescriptor descriptor);
		minimap.LogicMinimap MiniMap { get;}
	}
}
