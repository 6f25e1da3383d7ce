/*
 * Configures one camera button with data instead of scene references: a clone flag, the
 * CAMERA_TYPES value the button stands for, a student-or-instructor view flag, and an
 * APPLY_ON_CAMERA option.
 */
using Sirenix.OdinInspector;
using TellaDor.Services;

namespace TellaDor.HUD
{

    public class HDES_PI_CameraButton : AbstractHComponentDescriptor
    {
        public bool IsCloneButton = false;

        [BoxGroup("Camera Button"), LabelText("Type of button?"), Required, EnumToggleButtons, HideReferenceObjectPicker] public CAMERA_TYPES CameraButtonType;
        [BoxGroup("Camera Button"), LabelText("Show only for student external view?"), UnityEngine.Tooltip("True is student external camera. False is instructor external camera"), Required] public bool ShowStudentCamera = false;
        /// <summary>
        /// Drawn only when CameraButtonType is NEXT_STUDENT_CAMERA. For other types the stored
        /// value is kept but hidden.
        /// </summary>
        [BoxGroup("Camera Button"), LabelText("Options to apply on the camera used by student in IG?"), Required, ShowIf("CameraButtonType", CAMERA_TYPES.NEXT_STUDENT_CAMERA), HideReferenceObjectPicker] public APPLY_ON_CAMERA ApplyOnCamera;

    }
}
