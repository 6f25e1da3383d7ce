/*
 * Declares Zenject signal types for the camera: three parameterless mode switches, a zoom signal
 * carrying a float, and a movement switch carrying a bool.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.Signals
{
	public class Camera2DModeSignal : Signal<Camera2DModeSignal>
	{
	}

	public class Camera3DModeSignal : Signal<Camera3DModeSignal>
	{
	}
	
	public class CameraOrthoModeSignal : Signal<CameraOrthoModeSignal>
	{
	}

	public class CameraSliderZoom : Signal<CameraSliderZoom, float>
	{
	}
	
	public class CameraEnableMovement : Signal<CameraEnableMovement, bool>
	{
	}
}
