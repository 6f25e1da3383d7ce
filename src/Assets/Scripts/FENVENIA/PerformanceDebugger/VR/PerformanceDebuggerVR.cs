using UnityEngine;

namespace FENVENIA.PerformanceDebugger.VR
{
	/// <summary>
	/// The debugger as seen inside a VR headset (the manager's "vrpd", shown only when an XR device is present): it
	/// hangs in front of one of the scene's cameras, and NextCamera moves it in front of the next one.
	/// </summary>
	public class PerformanceDebuggerVR : MonoBehaviour
	{
		public Vector3 offset = new Vector3(0, 0, 1);

		private int cameraIndex = -1;

		public void NextCamera()
		{
			var cameras = FindObjectsOfType<Camera>();
			if (cameras.Length == 0)
			{
				return;
			}

			cameraIndex = (cameraIndex + 1) % cameras.Length;
			transform.SetParent(cameras[cameraIndex].transform, false);
			transform.localPosition = offset;
		}
	}
}
