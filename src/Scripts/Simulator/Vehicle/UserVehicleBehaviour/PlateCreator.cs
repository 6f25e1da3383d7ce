using System.Collections.Generic;
using TellaDor.SimulatorModes;
using UnityEngine;

namespace Core.Util
{
	/// <summary>
	/// Creates the licence plates of a vehicle: a copy of the descriptor's plate model under each plate pivot.
	/// </summary>
	public class PlateCreator : DescriptorCreators<PlateDescriptor, PlateCreator>, IDescriptorCreators
	{
		readonly List<GameObject> _plates = new List<GameObject>();

		public override void CreateGOs(Mode mode)
		{
			_plates.Clear();
			Validate = !ObjectUtil.IsNull(Descriptor.PlatePrefab) && Descriptor.PlatePivots != null;
			if (!Validate)
			{
				Debug.LogError("Faltan componentes en el descriptor PlateDescriptor de " + Descriptor.name);
				return;
			}

			foreach (var pivot in Descriptor.PlatePivots)
			{
				if (ObjectUtil.IsNull(pivot))
				{
					Validate = false;
					continue;
				}
				_plates.Add(Instantiate(Descriptor.PlatePrefab, pivot));
			}
		}
	}
}
