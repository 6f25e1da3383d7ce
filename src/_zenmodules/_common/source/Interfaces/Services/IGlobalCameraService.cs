/*
 * Global camera contract that fetches cameras by index and type, assigns cameras or canvases to a
 * screen position, and sets viewports. It also reports per-position or combined widths and
 * heights, says whether several displays are in use, and returns the screens configuration.
 */
using TellaDor.Services;
using UnityEngine;
using System.Collections.Generic;

namespace TellaDor.Services
{
	public interface IGlobalCameraService : IGlobalService
	{
		Camera GetCamera(int index, MDCameraType type);
		void SetDisplay(Camera camera, ScreenConfiguration.ScreenPosition position);
		void SetDisplay(Canvas canvas, ScreenConfiguration.ScreenPosition position);
		void SetViewportRect(Camera camera, ScreenConfiguration.ScreenPosition position, bool isEffectCamera = false);
		float Width(ScreenConfiguration.ScreenPosition position);
		float Height(ScreenConfiguration.ScreenPosition position);
		/// <summary>
		/// Takes a list of positions rather than a single one, so callers get a combined width;
		/// FullHeight does the same for height.
		/// </summary>
		float FullWidth(List<ScreenConfiguration.ScreenPosition> positions);
		float FullHeight(List<ScreenConfiguration.ScreenPosition> positions);
		bool IsMultiDisplay();
		ScreensConfiguration GetScreensConfig();
	}
}
