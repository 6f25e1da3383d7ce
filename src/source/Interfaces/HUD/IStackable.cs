/*
 * Contract for elements that can be sent back or brought to the front.
 */
namespace TellaDor.HUD
{
    public interface IStackable
    {
        void GoBack();

		void GoFront();
    }
}
