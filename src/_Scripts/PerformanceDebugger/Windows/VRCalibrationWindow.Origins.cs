using System.Collections.Generic;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public partial class VRCalibrationWindow
	{
		/// <summary>
		/// Where the pieces moved by a calibration were before it, so that they can be put back.
		/// </summary>
		private List<CalibrationOrigin> originPositions;

		/// <summary>
		/// A calibrated piece and its position before the calibration moved it.
		/// </summary>
		private class CalibrationOrigin
		{
			public readonly CalibrableObject go;
			public readonly Vector3 originalPos;

			public CalibrationOrigin(CalibrableObject go, Vector3 originalPos)
			{
				this.go = go;
				this.originalPos = originalPos;
			}
		}
	}
}
