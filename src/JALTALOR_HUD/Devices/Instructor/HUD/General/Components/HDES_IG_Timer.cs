/*
 * Holds four separate texts for a mm:ss readout, one per digit: tens and units of minutes, then
 * tens and units of seconds. A time of 07:45 puts 0, 7, 4 and 5 into them in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_IG_Timer : AbstractHComponentDescriptor
    {
        [BoxGroup("Data When selected IG Timer"), LabelText("Ten Minute Text"), ChildGameObjectsOnly] public Text tenMinute;
        [BoxGroup("Data When selected IG Timer"), LabelText("Unit Minute Text"), ChildGameObjectsOnly] public Text unitMinute;
        [BoxGroup("Data When selected IG Timer"), LabelText("Ten Second Text"), ChildGameObjectsOnly] public Text tenSecond;
        [BoxGroup("Data When selected IG Timer"), LabelText("Unit Second Text"), ChildGameObjectsOnly] public Text unitSecond; 
    }
}
