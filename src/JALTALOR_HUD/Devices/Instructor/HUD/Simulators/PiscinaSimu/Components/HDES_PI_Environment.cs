/*
 * Collects environment buttons in three regions: six weather options typed as
 * EnvironmentSelectable, four times of day, and three precipitation intensities typed as plain UI
 * Selectable. All thirteen are required children drawn in one Selectables box, so the regions
 * exist only in the source, not in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    //PI_Environment
    public class HDES_PI_Environment : AbstractHComponentDescriptor
    {
        #region Weather
        /// <summary>
        /// Weather buttons are typed EnvironmentSelectable, so only a component of that type can be
        /// assigned here; a plain Selectable will not fit these six fields.
        /// </summary>
        [BoxGroup("Selectables"), LabelText("Sunny Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public EnvironmentSelectable SunnyButton;
        [BoxGroup("Selectables"), LabelText("Rainy Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public EnvironmentSelectable RainyButton;
        [BoxGroup("Selectables"), LabelText("Cloudy Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public EnvironmentSelectable CloudyButton;
        [BoxGroup("Selectables"), LabelText("Frozen Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public EnvironmentSelectable FrozenButton;
        [BoxGroup("Selectables"), LabelText("Hail Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public EnvironmentSelectable HailButton;
        [BoxGroup("Selectables"), LabelText("Snow Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public EnvironmentSelectable SnowButton;
        #endregion

        #region Hour
        /// <summary>
        /// Times of day have one button each: day, sunset, night and dawn. They are declared with
        /// the fully qualified UnityEngine.UI.Selectable type.
        /// </summary>
        [BoxGroup("Selectables"), LabelText("Day Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable DayButton;
        [BoxGroup("Selectables"), LabelText("Sunset Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable SunsetButton;
        [BoxGroup("Selectables"), LabelText("Night Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable NightButton;
        [BoxGroup("Selectables"), LabelText("Dawn Button Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable DawnButton;
        #endregion

        #region Precipitation
        /// <summary>
        /// Precipitation intensity has three steps. A further step would need both a new field here
        /// and its assignment in the inspector.
        /// </summary>
        [BoxGroup("Selectables"), LabelText("Low Level Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable LowIntensityButton;
        [BoxGroup("Selectables"), LabelText("Medium Level Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable ModerateIntensityButton;
        [BoxGroup("Selectables"), LabelText("High Level Selectable"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable HighIntensityButton;
        #endregion
    }
}
