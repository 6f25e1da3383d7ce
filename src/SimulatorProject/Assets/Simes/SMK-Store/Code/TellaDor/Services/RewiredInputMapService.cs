using System.Linq;
using Rewired;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Switches the Rewired maps of the input player ("InputPlayerName"): the maps of a category (e.g. "Camera"), the
    /// keyboard's layout (its maps in one layout enabled, those in the others disabled), all its keyboard or mouse maps.
    /// </summary>
    public class RewiredInputMapService : IInputMapService
    {
        [Inject(Id = "InputPlayerName")]
        private string inputPlayerName;

        private Player player;

        public void Initialize()
        {
            player = ReInput.players.GetPlayer(inputPlayerName);
        }

        public void SetLayoutEnabled(string layout)
        {
            foreach (var map in player.controllers.maps.GetAllMaps(ControllerType.Keyboard))
            {
                map.enabled = LayoutName(map) == layout;
            }
        }

        public bool IsLayoutEnabled(string layout)
        {
            return player.controllers.maps.GetAllMaps(ControllerType.Keyboard).Any(map => map.enabled && LayoutName(map) == layout);
        }

        public bool IsPlayerEnabled(string playerName)
        {
            var named = ReInput.players.GetPlayer(playerName);
            return named != null && named.isPlaying;
        }

        public string[] GetAllLayouts()
        {
            return ReInput.mapping.MapLayouts(ControllerType.Keyboard).Select(layout => layout.name).ToArray();
        }

        public void SetMapEnabled(string map, bool isEnabled)
        {
            player.controllers.maps.SetMapsEnabled(isEnabled, map);
        }

        public void SetKeyboardMapEnabled(bool isEnabled)
        {
            SetAllMapsEnabled(ControllerType.Keyboard, isEnabled);
        }

        public void SetMouseMapEnabled(bool isEnabled)
        {
            SetAllMapsEnabled(ControllerType.Mouse, isEnabled);
        }

        public string[] GetAllAssignedMaps()
        {
            return player.controllers.maps.GetAllMaps().Select(map => ReInput.mapping.GetMapCategory(map.categoryId).name).Distinct().ToArray();
        }

        private void SetAllMapsEnabled(ControllerType controllerType, bool isEnabled)
        {
            foreach (var map in player.controllers.maps.GetAllMaps(controllerType))
            {
                map.enabled = isEnabled;
            }
        }

        private static string LayoutName(ControllerMap map)
        {
            return ReInput.mapping.GetLayout(map.controllerType, map.layoutId).name;
        }
    }
}
