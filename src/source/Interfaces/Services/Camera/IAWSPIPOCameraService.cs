using UnityEngine;
namespace TellaDor.Services
{
	/// <summary>
	/// Adds a second camera pair. The APPLY_ON_CAMERA argument selects whether a call applies to
	/// the PI camera, the PO camera or both.
	/// </summary>
	public interface IAWSPIPOCameraService : IAWSCameraService {

		/// <summary>
		/// Main camera transform
		/// </summary>
		/// <value>Unity Camera transform</value>
		Transform PICamera { get; }
		
		/// <summary>
		/// Main camera LogicCamera object reference
		/// </summary>
		/// <value>Camera LogicCamera object</value>
		ILogicCamera PILogicCamera { get; }
		
		/// <summary>
		/// Secondary camera transform
		/// </summary>
		/// <value>Unity Camera transform</value>
		Transform POCamera { get; }
		
		/// <summary>
		/// Secondary camera LogicCamera object reference
		/// </summary>
		/// <value>Camera LogicCamera object</value>
		ILogicCamera POLogicCamera { get; }

		event CloneViewChanged OnCloneViewChanged;

		/// <summary>
		/// CloneView is settable, and OnCloneViewChanged reports a bool through the
		/// CloneViewChanged delegate.
		/// </summary>
		bool CloneView { get; set; }

		void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera);

		void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera);

		void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera);

		void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera);

		void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target);
	}
}
