/*
 * Shows replay session details through six texts (title, simulator folder, machine IP, date, hour
 * and student name) and an exit button in a separate Session box.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{       
    public class HDES_Replay_GeneralPanel : AbstractHComponentDescriptor
    {
        [BoxGroup("Title"), LabelText("General Panel Title Text"), ChildGameObjectsOnly] public Text Title;
        [BoxGroup("Title"), LabelText("Folder Selected On Replay Text"), ChildGameObjectsOnly] public Text SimulatorText;
        [BoxGroup("Title"), LabelText("Ip Of The Machine On Replay Text"), ChildGameObjectsOnly] public Text IPText;
        [BoxGroup("Title"), LabelText("Date When Replay Happened On Text"), ChildGameObjectsOnly] public Text DateText;
        [BoxGroup("Title"), LabelText("Hour When Replay Happened On Text"), ChildGameObjectsOnly] public Text HourText;
        [BoxGroup("Title"), LabelText("Student Name On Replay Text"), ChildGameObjectsOnly] public Text StudentNameText;

        /// <summary>
        /// ExitSession is a Button, not a Selectable, so it exposes onClick for wiring the exit
        /// action.
        /// </summary>
        [BoxGroup("Session"), LabelText("Button To Exit Current Session On Text"), ChildGameObjectsOnly] public Button ExitSession;
    }
}
