// Stand-in for the Rewired input plugin (namespace Rewired): ReInput, its entry point, holds the players, the actions
// and the controllers that the Rewired Input Manager (InputManager.cs) sets up from its data, and reads the input once
// a frame: it raises InputSourceUpdateEvent (custom controllers get their values then), then each Player works out
// its actions from its controllers and raises its input event delegates.
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired.Data;

namespace Rewired
{
    public static class ReInput
    {
        private static PlayerHelper playerHelper;
        private static MappingHelper mappingHelper;
        private static ControllerHelper controllerHelper;

        /// <summary>The Rewired Input Manager that initialized Rewired, null while Rewired is not initialized.</summary>
        internal static InputManager Owner { get; private set; }

        /// <summary>True once a Rewired Input Manager has initialized Rewired.</summary>
        public static bool isReady { get; private set; }

        /// <summary>Raised once a frame before the input is read: the time to set the values of custom controllers.</summary>
        public static event Action InputSourceUpdateEvent;

        public static PlayerHelper players => Ready(playerHelper);

        public static MappingHelper mapping => Ready(mappingHelper);

        public static ControllerHelper controllers => Ready(controllerHelper);

        private static T Ready<T>(T helper)
        {
            if (!isReady)
            {
                throw new InvalidOperationException("Rewired is not initialized. Do you have a Rewired Input Manager in the scene and enabled?");
            }

            return helper;
        }

        /// <summary>Builds the actions, the players, their custom controllers and their maps from the input manager's data.</summary>
        internal static void Initialize(InputManager owner, UserData data)
        {
            var actions = data.Actions.ToList();
            var categories = data.MapCategories.ToList();
            var layouts = data.Layouts.ToList();
            var players = new List<Player>();
            int controllerId = 0;
            int mapId = 0;
            var keyboard = new Keyboard(controllerId++);
            var mouse = new Mouse(controllerId++);
            foreach (var playerData in data.Players)
            {
                var player = new Player(playerData.id, playerData.name, actions);
                var made = new Dictionary<CustomControllerData, CustomController>();
                foreach (var assignment in playerData.CustomControllers)
                {
                    var controller = new CustomController(controllerId++, assignment.Key, assignment.Value);
                    made[assignment.Key] = controller;
                    player.controllers.AddController(controller, false);
                }

                foreach (var mapData in playerData.Maps)
                {
                    CustomController custom = null;
                    if (mapData.controllerType == ControllerType.Custom && !made.TryGetValue(mapData.Controller, out custom))
                    {
                        UnityEngine.Debug.LogWarning("Rewired: player [" + player.name + "] has a map for custom controller [" +
                                                     mapData.Controller.name + "] that is not assigned to it; the map is ignored");
                        continue;
                    }

                    var category = categories.FirstOrDefault(c => c.name == mapData.categoryName);
                    var layout = layouts.Where(l => l.Key == mapData.controllerType).Select(l => l.Value).FirstOrDefault(l => l.name == mapData.layoutName);
                    if (category == null || layout == null)
                    {
                        UnityEngine.Debug.LogWarning("Rewired: player [" + player.name + "] has a map in unknown category [" + mapData.categoryName +
                                                     "] or layout [" + mapData.layoutName + "]; the map is ignored");
                        continue;
                    }

                    Controller controller = custom ?? (mapData.controllerType == ControllerType.Mouse ? mouse : (Controller)keyboard);
                    player.controllers.AddController(controller, false);
                    player.controllers.maps.AddMap(new ControllerMap(mapId++, controller, mapData, actions, category.id, layout.id));
                }

                players.Add(player);
            }

            playerHelper = new PlayerHelper(players);
            mappingHelper = new MappingHelper(actions, categories, layouts);
            controllerHelper = new ControllerHelper(players, keyboard);
            Owner = owner;
            isReady = true;
        }

        /// <summary>Reads the input of one frame.</summary>
        internal static void Update()
        {
            if (!isReady)
            {
                return;
            }

            InputSourceUpdateEvent?.Invoke();
            float now = UnityEngine.Time.unscaledTime;
            foreach (var player in playerHelper.AllPlayers)
            {
                player.UpdateInput(now);
            }

            foreach (var player in playerHelper.AllPlayers)
            {
                player.RaiseInputEvents();
            }
        }

        internal static void Shutdown()
        {
            isReady = false;
            Owner = null;
            playerHelper = null;
            mappingHelper = null;
            controllerHelper = null;
            InputSourceUpdateEvent = null;
        }

        public sealed class PlayerHelper
        {
            private readonly List<Player> players;

            internal PlayerHelper(List<Player> players)
            {
                this.players = players;
            }

            public int allPlayerCount => players.Count;

            public IList<Player> AllPlayers => players.AsReadOnly();

            /// <summary>The player with that name, null if there is none.</summary>
            public Player GetPlayer(string name)
            {
                return players.FirstOrDefault(player => string.Equals(player.name, name));
            }

            /// <summary>The player with that id, null if there is none.</summary>
            public Player GetPlayer(int playerId)
            {
                return players.FirstOrDefault(player => player.id == playerId);
            }
        }

        public sealed class MappingHelper
        {
            private readonly List<InputAction> actions;
            private readonly List<InputMapCategory> categories;
            private readonly List<KeyValuePair<ControllerType, InputLayout>> layouts;

            internal MappingHelper(List<InputAction> actions, List<InputMapCategory> categories, List<KeyValuePair<ControllerType, InputLayout>> layouts)
            {
                this.actions = actions;
                this.categories = categories;
                this.layouts = layouts;
            }

            public IEnumerable<InputAction> Actions => actions;

            public IEnumerable<InputMapCategory> MapCategories => categories;

            /// <summary>The map category of that id, null if there is none.</summary>
            public InputMapCategory GetMapCategory(int mapCategoryId) => categories.FirstOrDefault(c => c.id == mapCategoryId);

            /// <summary>The layouts of the maps of that type of controller.</summary>
            public IList<InputLayout> MapLayouts(ControllerType controllerType) => layouts.Where(l => l.Key == controllerType).Select(l => l.Value).ToList();

            /// <summary>The layout of that id for that type of controller, null if there is none.</summary>
            public InputLayout GetLayout(ControllerType controllerType, int layoutId) => MapLayouts(controllerType).FirstOrDefault(l => l.id == layoutId);
        }

        public sealed class ControllerHelper
        {
            private readonly List<Player> players;

            // Joysticks are hardware devices: there are none to find here.
            private readonly List<Joystick> joysticks = new List<Joystick>();

            internal ControllerHelper(List<Player> players, Keyboard keyboard)
            {
                this.players = players;
                Keyboard = keyboard;
            }

            public Keyboard Keyboard { get; }

            public IList<Joystick> Joysticks => joysticks.AsReadOnly();

            /// <summary>Whether a player has the joystick.</summary>
            public bool IsJoystickAssigned(Joystick joystick)
            {
                return players.Any(player => player.controllers.ContainsController(joystick));
            }
        }
    }
}
