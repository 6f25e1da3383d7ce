using UnityEngine.UI;

namespace TellaDor.HUD
{
	/// <summary>
	/// Results screen: the two menu levels (results groups, then the parameters of a group),
	/// back/accept buttons, the pass/fail subtitle and the response time bar with its digits.
	/// </summary>
	public class HDES_Results : AbstractHComponentDescriptor
	{
		public LayoutGroup GridLevel1;
		public LayoutGroup GridLevel2;

		public Selectable BackButton;
		public Selectable AcceptButton;

		public Text SubtittleText;

		public Image TimeBar;
		public Image TenMinute;
		public Image UnitMinute;
		public Image TenSecond;
		public Image UnitSecond;
	}
}
