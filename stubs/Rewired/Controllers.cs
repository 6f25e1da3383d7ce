// Stand-in for Rewired's controllers and maps: a Controller has elements (axes and buttons) that report values;
// a Joystick is a hardware device and reports nothing pressed here, the Keyboard reports the keys that
// UnityEngine.Input holds, the Mouse its mouse buttons and the pointer's moves, a CustomController reports what code sets into it. A ControllerMap ties the elements of a
// player's controller to actions (ActionElementMap); it belongs to a map category and a layout (InputMapCategory,
// InputLayout), by which code enables and disables maps.
using System.Collections.Generic;
using System.Linq;
using Rewired.Data;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public enum ControllerElementType
    {
        Axis,
        Button
    }

    /// <summary>An element (axis or button) that a controller has: its id and name.</summary>
    public sealed class ControllerElementIdentifier
    {
        internal ControllerElementIdentifier(int id, string name, ControllerElementType elementType)
        {
            this.id = id;
            this.name = name;
            this.elementType = elementType;
        }

        public int id { get; }

        public string name { get; }

        public ControllerElementType elementType { get; }
    }

    public abstract class Controller
    {
        protected Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }

        public int id { get; }

        public string name { get; }

        public string tag { get; set; }

        public ControllerType type { get; }

        /// <summary>The value of an element: 1 or 0 for a button, the position for an axis.</summary>
        internal abstract float GetElementValue(int elementIdentifierId);

        /// <summary>The element of that name, null if the controller has none.</summary>
        internal abstract ControllerElementIdentifier FindElement(string elementName);
    }

    /// <summary>The keyboard: one button element per key (its id is the KeyCode), pressed while UnityEngine.Input holds the key.</summary>
    public sealed class Keyboard : Controller
    {
        internal Keyboard(int id) : base(id, "Keyboard", ControllerType.Keyboard)
        {
        }

        internal override float GetElementValue(int elementIdentifierId) => UnityEngine.Input.GetKey((UnityEngine.KeyCode)elementIdentifierId) ? 1f : 0f;

        internal override ControllerElementIdentifier FindElement(string elementName)
        {
            UnityEngine.KeyCode key;
            return System.Enum.TryParse(elementName, out key) && key != UnityEngine.KeyCode.None ? new ControllerElementIdentifier((int)key, key.ToString(), ControllerElementType.Button) : null;
        }
    }

    /// <summary>
    /// The mouse: its buttons (ids 0, 1, 2: left, right, middle), pressed while UnityEngine.Input holds them, and its
    /// horizontal and vertical axes (ids 3, 4): the pixels that the pointer moved since the frame before.
    /// </summary>
    public sealed class Mouse : Controller
    {
        private static readonly string[] Buttons = { "Left Mouse Button", "Right Mouse Button", "Middle Mouse Button" };
        private static readonly string[] Axes = { "Mouse Horizontal", "Mouse Vertical" };

        private UnityEngine.Vector3 position = UnityEngine.Input.mousePosition;
        private UnityEngine.Vector3 move;
        private int frame = -1;

        internal Mouse(int id) : base(id, "Mouse", ControllerType.Mouse)
        {
        }

        internal override float GetElementValue(int elementIdentifierId)
        {
            if (elementIdentifierId < Buttons.Length)
            {
                return UnityEngine.Input.GetMouseButton(elementIdentifierId) ? 1f : 0f;
            }

            if (frame != UnityEngine.Time.frameCount)
            {
                frame = UnityEngine.Time.frameCount;
                move = UnityEngine.Input.mousePosition - position;
                position = UnityEngine.Input.mousePosition;
            }

            return elementIdentifierId == Buttons.Length ? move.x : move.y;
        }

        internal override ControllerElementIdentifier FindElement(string elementName)
        {
            int button = System.Array.IndexOf(Buttons, elementName);
            int axis = System.Array.IndexOf(Axes, elementName);
            return button >= 0 ? new ControllerElementIdentifier(button, elementName, ControllerElementType.Button)
                : axis >= 0 ? new ControllerElementIdentifier(Buttons.Length + axis, elementName, ControllerElementType.Axis) : null;
        }
    }

    /// <summary>A category of maps (e.g. "Default", "Camera").</summary>
    public sealed class InputMapCategory
    {
        internal InputMapCategory(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; }

        public string name { get; }
    }

    /// <summary>A layout of the maps of a type of controller (e.g. a keyboard layout).</summary>
    public sealed class InputLayout
    {
        internal InputLayout(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; }

        public string name { get; }
    }

    /// <summary>Which way an element moves an axis action.</summary>
    public enum Pole
    {
        Positive,
        Negative
    }

    /// <summary>A joystick device. There is no input hardware here: its elements report nothing pressed.</summary>
    public sealed class Joystick : Controller
    {
        internal Joystick(int id, string name) : base(id, name, ControllerType.Joystick)
        {
        }

        internal override float GetElementValue(int elementIdentifierId) => 0f;

        internal override ControllerElementIdentifier FindElement(string elementName) => null;
    }

    /// <summary>A controller whose element values are set by code, usually in ReInput.InputSourceUpdateEvent.</summary>
    public sealed class CustomController : Controller
    {
        private readonly List<ControllerElementIdentifier> elements;
        private readonly Dictionary<int, float> values = new Dictionary<int, float>();
        private readonly HashSet<string> unknownNames = new HashSet<string>();

        internal CustomController(int id, CustomControllerData source, string tag) : base(id, source.name, ControllerType.Custom)
        {
            this.tag = tag;
            elements = source.Elements.ToList();
        }

        public IList<ControllerElementIdentifier> ElementIdentifiers => elements.AsReadOnly();

        public void SetButtonValue(string name, bool value) => Set(Find(name, ControllerElementType.Button), value ? 1f : 0f);

        public void SetButtonValueById(int buttonIdentifierId, bool value) => Set(Find(buttonIdentifierId, ControllerElementType.Button), value ? 1f : 0f);

        public void SetAxisValue(string name, float value) => Set(Find(name, ControllerElementType.Axis), value);

        public void SetAxisValueById(int axisIdentifierId, float value) => Set(Find(axisIdentifierId, ControllerElementType.Axis), value);

        internal override ControllerElementIdentifier FindElement(string elementName) => elements.FirstOrDefault(e => e.name == elementName);

        internal override float GetElementValue(int elementIdentifierId)
        {
            float value;
            return values.TryGetValue(elementIdentifierId, out value) ? value : 0f;
        }

        private void Set(ControllerElementIdentifier element, float value)
        {
            if (element != null)
            {
                values[element.id] = element.elementType == ControllerElementType.Axis ? UnityEngine.Mathf.Clamp(value, -1f, 1f) : value;
            }
        }

        private ControllerElementIdentifier Find(string name, ControllerElementType type)
        {
            var element = elements.FirstOrDefault(e => e.elementType == type && e.name == name);
            if (element == null && unknownNames.Add(type + " " + name))
            {
                UnityEngine.Debug.LogWarning("Rewired: custom controller [" + this.name + "] has no " + type.ToString().ToLowerInvariant() + " named [" + name + "]");
            }

            return element;
        }

        private ControllerElementIdentifier Find(int id, ControllerElementType type)
        {
            var element = elements.FirstOrDefault(e => e.elementType == type && e.id == id);
            if (element == null && unknownNames.Add(type + " #" + id))
            {
                UnityEngine.Debug.LogWarning("Rewired: custom controller [" + name + "] has no " + type.ToString().ToLowerInvariant() + " with id " + id);
            }

            return element;
        }
    }

    /// <summary>Ties an element of a controller to an action.</summary>
    public sealed class ActionElementMap
    {
        internal ActionElementMap(int actionId, ControllerElementIdentifier element, bool invert)
        {
            this.actionId = actionId;
            elementIdentifierId = element.id;
            elementIdentifierName = element.name;
            elementType = element.elementType;
            this.invert = invert;
        }

        public int actionId { get; }

        public int elementIdentifierId { get; }

        public string elementIdentifierName { get; }

        public ControllerElementType elementType { get; }

        /// <summary>Whether the element's value is negated for the action.</summary>
        public bool invert { get; }
    }

    /// <summary>The action element maps of one controller of a player; only enabled maps feed the player's actions.</summary>
    public sealed class ControllerMap
    {
        private readonly List<ActionElementMap> maps = new List<ActionElementMap>();

        internal ControllerMap(int id, Controller controller, ControllerMapData data, IList<InputAction> actions, int categoryId, int layoutId)
        {
            this.id = id;
            this.controller = controller;
            this.categoryId = categoryId;
            this.layoutId = layoutId;
            enabled = data.enabled;
            foreach (var entry in data.Entries)
            {
                var element = controller.FindElement(entry.elementName);
                if (element == null || actions.All(a => a.id != entry.actionId))
                {
                    UnityEngine.Debug.LogWarning("Rewired: map of controller [" + controller.name + "] ties unknown element [" +
                                                 entry.elementName + "] or action " + entry.actionId + "; the entry is ignored");
                    continue;
                }

                maps.Add(new ActionElementMap(entry.actionId, element, entry.invert));
            }
        }

        internal Controller controller { get; }

        public int id { get; }

        public int controllerId => controller.id;

        public int categoryId { get; }

        public int layoutId { get; }

        public ControllerType controllerType => controller.type;

        public bool enabled { get; set; }

        public IEnumerable<ActionElementMap> AllMaps => maps;

        public IEnumerable<ActionElementMap> ButtonMaps => maps.Where(map => map.elementType == ControllerElementType.Button);

        public IEnumerable<ActionElementMap> AxisMaps => maps.Where(map => map.elementType == ControllerElementType.Axis);
    }
}
