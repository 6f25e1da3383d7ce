using UnityEngine;

namespace TellaDor.Services
{
	/// <summary>
	/// Servicio que se encarga de controlar el framerate de las cámaras.
	/// Se toma como referencia una única cámara y se aplican a todas las que estén subscritas.
	/// Se le pueden dar en modo recomendación unos frames máximos y mínimos ideales por cámara.
	/// </summary>
	public interface IFrameRateService : ISceneService
	{
		/// <summary>
		/// Activa o desactiva las cámaras controladas por el servicio
		/// </summary>
		/// <param name="enable"></param>
		void EnableCameras(bool enable);
		
		/// <summary>
		/// Subscribe a camera to the optimization camera controller.
		/// </summary>
		/// <param name="camera">The camera to control</param>
		/// <param name="minFPS">The minimal FPS recommendation</param>
		/// <param name="maxFPS">The maximal FPS recommendation</param>
		/// <param name="rearviewRenderer">Reference to People In Renderer component to disable it when the camera is disabled. Null if the camera is not a rear view</param>
		void SubscribeCamera(Camera camera, float minFPS, float maxFPS, Renderer rearviewRenderer);
	}
}
