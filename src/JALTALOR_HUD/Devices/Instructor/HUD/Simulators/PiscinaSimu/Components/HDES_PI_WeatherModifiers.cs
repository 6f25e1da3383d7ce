/*
 * Gathers seven required child selectables for road and visibility modifiers: fog, oil,
 * aquaplaning, degraded asphalt, dust cloud, snow chains and lateral adherence, all in the
 * Exercises box. Five names end in Button and two in Selectable, but all seven have the Selectable
 * type.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    //PI_WeatherModifiers
    public class HDES_PI_WeatherModifiers : AbstractHComponentDescriptor
    {
        [BoxGroup("Exercises"), LabelText("Fog"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable FogButton;
        [BoxGroup("Exercises"), LabelText("Oil"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable OilButton;
        [BoxGroup("Exercises"), LabelText("Aquaplaning"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable AquaplaningButton;
        [BoxGroup("Exercises"), LabelText("Degraded Asphalt"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable DegradedAsphaltButton;
        [BoxGroup("Exercises"), LabelText("Dust Cloud"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable DustCloudButton;
        [BoxGroup("Exercises"), LabelText("Snow Chains"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable ChainsSelectable;
        [BoxGroup("Exercises"), LabelText("Lateral Adherence"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LatAdherenceSelectable;
    }
}
