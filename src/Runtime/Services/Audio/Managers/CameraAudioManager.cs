/*
 * Audio manager that follows camera pivot changes. InitManager subscribes OnPivotChanged to the
 * camera service event, and FinalizeManager removes the same handler, through BaseAudioManager's
 * Init and Finish.
 */
using TellaDor.Services.AWSCamera;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class CameraAudioManager : BaseAudioManager
    {
        [Inject] private IAWSCameraService cameraService;
        protected override void InitManager()
        {
            cameraService.OnCameraPivotChanged += OnPivotChanged;    
        }

        protected override void FinalizeManager()
        {
            cameraService.OnCameraPivotChanged -= OnPivotChanged;
        }

        private void OnPivotChanged(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
            
        }
    }
}
