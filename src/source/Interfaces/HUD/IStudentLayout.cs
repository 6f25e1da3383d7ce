/*
 * Reports whether a layout shows the student panel background.
 */
namespace TellaDor.HUD
{
	public interface IStudentLayout
	{
		bool showStudentPanelBackground { get; }
	}

}
