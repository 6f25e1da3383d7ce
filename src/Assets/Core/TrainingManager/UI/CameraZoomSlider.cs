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

		// Its value reaches the 2D camera from the start (the camera listens only once it flies, and the slider sends a change).
		private void Update()
		{
			_cameraSliderZoom.Fire(_slider.value);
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
