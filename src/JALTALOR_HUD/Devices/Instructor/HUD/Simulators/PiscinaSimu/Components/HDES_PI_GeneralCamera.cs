/*
 * Holds ten required child selectables for camera control: four camera choices plus a clone
 * camera, four selection checks, and a minimap button. The PI and PO name suffixes separate the
 * choice buttons from their selection checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using TellaDor.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_GeneralCamera : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Each of these four choices has a PO-suffixed counterpart below, so adding a camera means
        /// adding a field to both sets.
        /// </summary>
        [BoxGroup("Pool"), LabelText("Next Student Camera"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable NextStudentCameraPISelectable;
        [BoxGroup("Pool"), LabelText("Next Instructor Camera"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable NextInstructorCameraPISelectable;
        [BoxGroup("Pool"), LabelText("Camera of car"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable DrivingCameraPISelectable;
        [BoxGroup("Pool"), LabelText("Free camera"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable FreeCameraPISelectable;
        [BoxGroup("Pool"), LabelText("Clone camera"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable CloneCameraSelectable;

        /// <summary>
        /// Selection checks, one per choice above. CloneCameraSelectable has no check among them.
        /// </summary>
        [BoxGroup("Pool"), LabelText("Check student selection"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable NextStudentCameraPOSelectable;
        [BoxGroup("Pool"), LabelText("Check instructor selection"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable NextInstructorCameraPOSelectable;
        [BoxGroup("Pool"), LabelText("Check driving selection"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable DrivingCameraPOSelectable;
        [BoxGroup("Pool"), LabelText("Check free selection"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable FreeCameraPOSelectable;

        [BoxGroup("Pool"), LabelText("Minimap Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable MinimapSelectable;
    }
}
