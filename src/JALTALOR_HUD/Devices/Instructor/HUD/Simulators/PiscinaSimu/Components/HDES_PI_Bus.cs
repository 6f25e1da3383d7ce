/*
 * Exposes five required child selectables for passenger requests. There is a stop request and an
 * upload request each for common and handicapped passengers, plus one selectable that releases
 * requests. Every field repeats the Bus title and sits in the Stop Requests box.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_Bus : AbstractHComponentDescriptor
    {
        [Title("Bus"), BoxGroup("Stop Requests"), LabelText("Common Request On"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable StopRequestedForCommonSelectable;
        [Title("Bus"), BoxGroup("Stop Requests"), LabelText("Handicapped Request On"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable StopRequestedForHandicappedSelectable;
        
        [Title("Bus"), BoxGroup("Stop Requests"), LabelText("Common Upload Request On"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable UploadRequestedForCommonSelectable;
        [Title("Bus"), BoxGroup("Stop Requests"), LabelText("Handicapped Upload Request On"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable UploadRequestedForHandicappedSelectable;
        [Title("Bus"), BoxGroup("Stop Requests"), LabelText("Remove Common Requests"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable ReleaseRequestsSelectable;

    }
}
