using UnityEngine;

namespace TellaDor.HUD
{
public class HUDInfoScreenData : ScriptableObject
{
	#region Public Attributes

	/// <summary>
	/// Determines whether the screen should appear in background.
	/// </summary>
	public bool background;

	/// <summary>
	/// Offset added to the component's local position when the screen is shown.
	/// </summary>
	public Vector3 position;

	/// <summary>
	/// Relacion de entradas y valores para el panel de estadisticas.
	/// </summary>
	public HUDExcerciseStatisticsScreenData statsScreenData;

    public ExerciseResult exerciseResults;

	#endregion
}
}
