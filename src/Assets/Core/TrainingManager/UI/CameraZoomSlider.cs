using TrainingManager.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
	/// <summary>
	/// The zoom slider of the editor's screen: its value is the height over the map that the 2D camera flies at
	/// (Fly2DCameraAction listens to CameraSliderZoom).
	/// </summary>
	[RequireComponent(typeof(Slider))]
	public class CameraZoomSlider : MonoBehaviour
	{
		[Inject]
		private CameraSliderZoom _cameraSliderZoom;

		private Slider _slider;

		private void Start()
		{
			_slider = GetComponent<Slider>();
			_slider.onValueChanged.AddListener(_cameraSliderZoom.Fire);
		}

		private void OnDestroy()
		{
			if (_slider != null)
			{
				_slider.onValueChanged.RemoveListener(_cameraSliderZoom.Fire);
			}
		}
	}
}
