// Stand-in for the Rewired Input Manager (the component of the "Rewired Input Manager" GameObject) and its data
// (Rewired.Data.UserData, what the Rewired editor stores): the actions, the custom controllers and their elements,
// and the players with the custom controllers they get at start and the maps that tie those elements to actions.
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

        public IEnumerable<InputAction> Actions => actions;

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

        /// <summary>Adds a map of the player's custom controller of that kind.</summary>
        public ControllerMapData AddCustomControllerMap(CustomControllerData controller, bool enabled = true)
        {
            var map = new ControllerMapData(controller, enabled);
            maps.Add(map);
            return map;
        }
    }

    public class ControllerMapData
    {
        private readonly List<(int actionId, string elementName, bool invert)> entries = new List<(int, string, bool)>();

        internal ControllerMapData(CustomControllerData controller, bool enabled)
        {
            Controller = controller;
            this.enabled = enabled;
        }

        public CustomControllerData Controller { get; }

        public bool enabled { get; }

        public IEnumerable<(int actionId, string elementName, bool invert)> Entries => entries;

        /// <summary>Ties the controller's element of that name to the action.</summary>
        public ControllerMapData Map(int actionId, string elementName, bool invert = false)
        {
            entries.Add((actionId, elementName, invert));
            return this;
        }
    }
}
