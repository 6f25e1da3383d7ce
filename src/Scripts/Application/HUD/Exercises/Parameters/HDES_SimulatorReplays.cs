using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
	public class HDES_SimulatorReplays : AbstractHComponentDescriptor
	{
		[BoxGroup("Simulator"), LabelText("Serial Number Text"), ChildGameObjectsOnly, Required] public Text SerialNumberText;
		[BoxGroup("Simulator"), LabelText("Simulator IP Text"), ChildGameObjectsOnly, Required] public Text SimulatorPIText;

		[BoxGroup("Replays"), LabelText("Replays Grid"), ChildGameObjectsOnly, Required] public VerticalLayoutGroup Grid;

		[BoxGroup("Buttons"), LabelText("Back Button"), ChildGameObjectsOnly, Required] public Button BackButton;
		[BoxGroup("Buttons"), LabelText("Update Button"), ChildGameObjectsOnly, Required] public Button UpdateButton;
	}
}
