/*
 * Wires a browser-style window with two switchable views. It holds a switch button and the menu
 * that button controls, two toggles that choose between the views, and a title text. It also holds
 * back and forward navigation buttons with their separator, and one canvas group per view. All ten
 * fields are Required, so the inspector flags any left empty, and each must come from this
 * object's children.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_SocratesAndTelemetryPanel : AbstractHComponentDescriptor
    {
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Minimize/Maximize browser button"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public UnityEngine.UI.Button SwitchButton;
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("The Browser Menu Panel which turns on/off when SwitchButton is pressed"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public GameObject SwitchMenu;
        /// <summary>
        /// The two MultiImageToggle fields line up with the two canvas groups at the end, one
        /// toggle per view. This class holds no switching logic of its own.
        /// </summary>
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Toggle for selecting Socrates IG Window"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public MultiImageToggle SocratesToggle;
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Toggle for selecting Telemetry IG Window"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public MultiImageToggle TelemetryAndCamToggle;
        /// <summary>
        /// TitleText is a single text shared by both views, not one per view.
        /// </summary>
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Title of our inner window"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public UnityEngine.UI.Text TitleText;
        /// <summary>
        /// The two navigation buttons and the separator are separate references, so each can be
        /// enabled or hidden on its own.
        /// </summary>
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Back button to navigate forward at the page history"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public UnityEngine.UI.Button BackNavigationButton;
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Forward button to navigate forward at the page history"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public UnityEngine.UI.Button ForwardNavigationButton;
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Separator for the Navigation Buttons"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public GameObject NavigationSeparator;
        /// <summary>
        /// As CanvasGroups, each view can be faded or made non-interactive without deactivating its
        /// object.
        /// </summary>
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Socrates window for Instructor Panel toggle"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public CanvasGroup SocratesBrowserGroup;
        [BoxGroup("Data When selected Minimize Maximize Browser Snipe"), LabelText("Telemetry window for Instructor Panel toggle"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public CanvasGroup TelemetryCamGroup;
    }
}
