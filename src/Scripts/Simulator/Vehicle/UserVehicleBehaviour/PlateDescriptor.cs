using UnityEngine;

namespace Core.Util
{
	/// <summary>
	/// Describes the licence plates of a vehicle's 3D model: the plate model and the pivots (front, back...) where
	/// PlateCreator places a copy of it.
	/// </summary>
	public class PlateDescriptor : BaseDescriptor
	{
		/// <summary>Plate model created at every pivot.</summary>
		public GameObject PlatePrefab;

		/// <summary>Places of the plates on the model.</summary>
		public Transform[] PlatePivots = new Transform[0];
	}
}
