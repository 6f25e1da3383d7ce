// Stand-in for the Rewired Input Manager (the component of the "Rewired Input Manager" GameObject) and its data
// (Rewired.Data.UserData, what the Rewired editor stores): the actions, the map categories and layouts, the custom
// controllers and their elements, and the players with the custom controllers they get at start and the maps that tie
// the elements of those controllers, or the keys of the keyboard and the mouse's buttons, to actions. A player with a
// keyboard (mouse) map gets the keyboard (mouse) at start.
// The host fills userData before the component wakes (add it to an inactive GameObject, then activate it); on Awake
// it initializes ReInput, on Update it reads the frame's input, on destroy it shuts Rewired down.
using System.Collections.Generic;
using System.Linq;
using Rewired.Data;
using UnityEngine;

namespace Rewired
{
    public class InputManager : MonoBehaviour
    {
        public UserData userData = new UserData();

        private void Awake()
        {
            if (ReInput.isReady)
            {
                Debug.LogWarning("Rewired: a Rewired Input Manager is already initialized; this one [" + name + "] is destroyed");
                Destroy(gameObject);
                return;
            }

            ReInput.Initialize(this, userData);
        }

        private void Update()
        {
            if (ReInput.Owner == this)
            {
                ReInput.Update();
            }
        }

        private void OnDestroy()
        {
            if (ReInput.Owner == this)
            {
                ReInput.Shutdown();
            }
        }
    }
}

namespace Rewired.Data
{
    public class UserData
    {
        private readonly List<InputAction> actions = new List<InputAction>();
        private readonly List<CustomControllerData> customControllers = new List<CustomControllerData>();
        private readonly List<PlayerData> players = new List<PlayerData>();
        private readonly List<InputMapCategory> mapCategories = new List<InputMapCategory> { new InputMapCategory(0, "Default") };
        private readonly List<KeyValuePair<ControllerType, InputLayout>> layouts = new List<KeyValuePair<ControllerType, InputLayout>>();

        public UserData()
        {
            foreach (ControllerType type in System.Enum.GetValues(typeof(ControllerType)))
            {
                AddLayout(type, "Default");
            }
        }

        public IEnumerable<InputAction> Actions => actions;

        /// <summary>The map categories; "Default" is always there.</summary>
        public IEnumerable<InputMapCategory> MapCategories => mapCategories;

        /// <summary>The map layouts of each type of controller; each type has "Default".</summary>
        public IEnumerable<KeyValuePair<ControllerType, InputLayout>> Layouts => layouts;

        public InputMapCategory AddMapCategory(string name)
        {
            var added = new InputMapCategory(mapCategories.Count, name);
            mapCategories.Add(added);
            return added;
        }

        public InputLayout AddLayout(ControllerType controllerType, string name)
        {
            var added = new InputLayout(layouts.Count(layout => layout.Key == controllerType), name);
            layouts.Add(new KeyValuePair<ControllerType, InputLayout>(controllerType, added));
            return added;
        }

        public IEnumerable<CustomControllerData> CustomControllers => customControllers;

        public IEnumerable<PlayerData> Players => players;

        public InputAction AddAction(int id, string name, InputActionType type, string descriptiveName = null)
        {
            if (actions.Any(action => action.id == id))
            {
                throw new System.ArgumentException("Rewired: there is already an action with id " + id);
            }

            var added = new InputAction(id, name, type, descriptiveName);
            actions.Add(added);
            return added;
        }

        public CustomControllerData AddCustomController(string name)
        {
            var added = new CustomControllerData(customControllers.Count, name);
            customControllers.Add(added);
            return added;
        }

        public PlayerData AddPlayer(int id, string name)
        {
            if (players.Any(player => player.id == id))
            {
                throw new System.ArgumentException("Rewired: there is already a player with id " + id);
            }

            var added = new PlayerData(id, name);
            players.Add(added);
            return added;
        }
    }

    /// <summary>A kind of custom controller: its axes and buttons, with ids in the order they are added.</summary>
    public class CustomControllerData
    {
        private readonly List<ControllerElementIdentifier> elements = new List<ControllerElementIdentifier>();

        internal CustomControllerData(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; }

        public string name { get; }

        public IEnumerable<ControllerElementIdentifier> Elements => elements;

        /// <summary>Adds an axis; returns its element identifier id.</summary>
        public int AddAxis(string name) => Add(name, ControllerElementType.Axis);

        /// <summary>Adds a button; returns its element identifier id.</summary>
        public int AddButton(string name) => Add(name, ControllerElementType.Button);

        private int Add(string name, ControllerElementType type)
        {
            var element = new ControllerElementIdentifier(elements.Count, name, type);
            elements.Add(element);
            return element.id;
        }
    }

    public class PlayerData
    {
        private readonly List<KeyValuePair<CustomControllerData, string>> customControllers = new List<KeyValuePair<CustomControllerData, string>>();
        private readonly List<ControllerMapData> maps = new List<ControllerMapData>();

        internal PlayerData(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; }

        public string name { get; }

        /// <summary>The custom controllers the player gets at start, with their tags.</summary>
        public IEnumerable<KeyValuePair<CustomControllerData, string>> CustomControllers => customControllers;

        public IEnumerable<ControllerMapData> Maps => maps;

        /// <summary>Gives the player a custom controller of that kind at start; its tag is the kind's name unless given.</summary>
        public PlayerData AssignCustomController(CustomControllerData controller, string tag = null)
        {
            customControllers.Add(new KeyValuePair<CustomControllerData, string>(controller, tag ?? controller.name));
            return this;
        }

        /// <summary>Adds a map of the player's custom controller of that kind, in a map category.</summary>
        public ControllerMapData AddCustomControllerMap(CustomControllerData controller, bool enabled = true, string category = "Default")
        {
            var map = new ControllerMapData(ControllerType.Custom, controller, enabled, category, "Default");
            maps.Add(map);
            return map;
        }

        /// <summary>Adds a keyboard map, in a map category and a keyboard layout; the player gets the keyboard.</summary>
        public ControllerMapData AddKeyboardMap(bool enabled = true, string category = "Default", string layout = "Default")
        {
            var map = new ControllerMapData(ControllerType.Keyboard, null, enabled, category, layout);
            maps.Add(map);
            return map;
        }

        /// <summary>Adds a mouse map, in a map category; the player gets the mouse.</summary>
        public ControllerMapData AddMouseMap(bool enabled = true, string category = "Default")
        {
            var map = new ControllerMapData(ControllerType.Mouse, null, enabled, category, "Default");
            maps.Add(map);
            return map;
        }
    }

    public class ControllerMapData
    {
        private readonly List<(int actionId, string elementName, bool invert)> entries = new List<(int, string, bool)>();

        internal ControllerMapData(ControllerType controllerType, CustomControllerData controller, bool enabled, string category, string layout)
        {
            this.controllerType = controllerType;
            Controller = controller;
            this.enabled = enabled;
            categoryName = category;
            layoutName = layout;
        }

        public ControllerType controllerType { get; }

        /// <summary>The custom controller the map is for; null for a keyboard or mouse map.</summary>
        public CustomControllerData Controller { get; }

        public string categoryName { get; }

        public string layoutName { get; }

        public bool enabled { get; }

        public IEnumerable<(int actionId, string elementName, bool invert)> Entries => entries;

        /// <summary>Ties the controller's element of that name to the action.</summary>
        public ControllerMapData Map(int actionId, string elementName, bool invert = false)
        {
            entries.Add((actionId, elementName, invert));
            return this;
        }

        /// <summary>Ties a key of the keyboard to the action: pressed it gives 1, or -1 for the negative pole of an axis.</summary>
        public ControllerMapData MapKey(int actionId, KeyCode key, Pole axisContribution = Pole.Positive)
        {
            return Map(actionId, key.ToString(), axisContribution == Pole.Negative);
        }
    }
}
