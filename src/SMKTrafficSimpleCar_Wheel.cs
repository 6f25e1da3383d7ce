using UnityEngine;

/// <summary>
/// Wheel of a simulator traffic car. The collider lives on the physics piece and the visible wheel on the graphics
/// piece, so the wheel copies its roll and steer onto VisualWheelTransform.
/// </summary>
public class SMKTrafficSimpleCar_Wheel : TSSimpleCar_Wheel
{
	#region class properties

	/// <summary>Wheel of the 3D model that shows this wheel (set by the traffic vehicle factory).</summary>
	public Transform VisualWheelTransform;

	private Quaternion _visualRestRotation = Quaternion.identity;

	#endregion

	#region class methods

	public void Initialize()
	{
		spin = 0f;
		if (VisualWheelTransform != null)
		{
			_visualRestRotation = VisualWheelTransform.localRotation;
		}
	}

	#endregion

	#region inherited UNITY methods

	private void LateUpdate()
	{
		if (VisualWheelTransform == null)
		{
			return;
		}
		VisualWheelTransform.localRotation = transform.localRotation * _visualRestRotation * Quaternion.Euler(spin, 0f, 0f);
	}

	#endregion
}
