/*
 * Collects the parts of a parking sensor display: one image per side, two images for the distance
 * digits, and three canvas groups for the body, the header and the whole panel. Every field must
 * come from this object's children.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{

    public class HDES_IG_ParkingSensorPanel : AbstractHComponentDescriptor
    {
        [BoxGroup("Data When selected IG Parking Sensor Panel"), LabelText("Left Sensor Image"), ChildGameObjectsOnly] public Image LeftSensorImage;
        [BoxGroup("Data When selected IG Parking Sensor Panel"), LabelText("Right Sensor Image"), ChildGameObjectsOnly] public Image RightSensorImage;

        /// <summary>
        /// Distance is split into a units image and a decimals image. This class does no
        /// conversion; it only holds the two targets.
        /// </summary>
        [BoxGroup("Data When selected IG Parking Sensor Panel"), LabelText("Unit Distance Image"), ChildGameObjectsOnly] public Image UnitDistanceImage;
        [BoxGroup("Data When selected IG Parking Sensor Panel"), LabelText("Decimal Distance Image"), ChildGameObjectsOnly] public Image DecimalDistanceImage;

        /// <summary>
        /// As separate canvas groups, the body, the header and the whole panel can each be faded or
        /// made non-interactive on their own.
        /// </summary>
        [BoxGroup("Data When selected IG Parking Sensor Panel"), LabelText("Parking Sensor Body"), ChildGameObjectsOnly] public CanvasGroup ParkingSensorBody;
        [BoxGroup("Data When selected IG Parking Sensor Panel"), LabelText("Parking Sensor Header"), ChildGameObjectsOnly] public CanvasGroup ParkingSensorHeader;

        [BoxGroup("Data When selected IG Parking Sensor Panel"), LabelText("Parking Sensor Canvas"), ChildGameObjectsOnly] public CanvasGroup ParkingSensorPanel;
    }
}
