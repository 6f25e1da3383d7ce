/*
 * Read-only animation settings: atlas, sprite prefix, min and max values, playback mode and
 * seconds per frame.
 */
using UnityEngine;

namespace TellaDor.HUD
{
	public interface IAnimDefinition
	{
		string atlas { get; }
		
		string spritePrefix { get; }

		int minValue { get; }

		int maxValue { get; }

		ANIM_PLAYBACK_MODE playbackType { get; }

		float frameSeconds { get; }

	}
}
