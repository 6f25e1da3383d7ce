/*
 * Holds ten required child selectables in two boxes. Vehicles holds restore, accident, damaged
 * vehicle and emergency vehicle. Traffic holds pedestrian, bike and four animals: pig, dog, cow
 * and horse.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_Traffic : AbstractHComponentDescriptor
    {
        /// <summary>
        /// RestoreSelectable shares the Vehicles box but is separate from the three vehicle events
        /// that follow it.
        /// </summary>
        [BoxGroup("Vehicles"), LabelText("Restore"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable RestoreSelectable;
        
        [BoxGroup("Vehicles"), LabelText("Accident"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable AccidentSelectable;
        [BoxGroup("Vehicles"), LabelText("Damaged Vehicle"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable DamagedVehicleSelectable;
        [BoxGroup("Vehicles"), LabelText("Emergency Car"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable EmergencyVehicleSelectable;

        /// <summary>
        /// Each traffic kind is its own field, so adding a kind means a new field and a new
        /// inspector assignment.
        /// </summary>
        [BoxGroup("Traffic"), LabelText("Pedestrian"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable PedestrianSelectable;
        [BoxGroup("Traffic"), LabelText("Pig"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable PigSelectable;
        [BoxGroup("Traffic"), LabelText("Dog"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable DogSelectable;
        [BoxGroup("Traffic"), LabelText("Bike"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable BikeSelectable;
        [BoxGroup("Traffic"), LabelText("Cow"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable CowSelectable;

        [BoxGroup("Traffic"), LabelText("Horse"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable HorseSelectable;
    }
}
