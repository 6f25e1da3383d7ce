/*
 * Zenject-initializable input map contract that enables layouts by name, toggles named, keyboard
 * and mouse maps, and queries layouts, players and assigned maps.
 */
namespace TellaDor.Services
{
    public interface IInputMapService: Zenject.IInitializable
    {
        void SetLayoutEnabled(string layout);

        bool IsLayoutEnabled(string layout);

        bool IsPlayerEnabled(string player);

        string[] GetAllLayouts();

        void SetMapEnabled(string map, bool isEnabled);

        void SetKeyboardMapEnabled(bool isEnabled);

        void SetMouseMapEnabled(bool isEnabled);

        string[] GetAllAssignedMaps();
    }
}
