// Stand-in for Rewired's actions: InputAction (an action of the input manager's data: id, name, axis or button),
// the input event types and the data a Player hands to its input event delegates, and the attributes that mark
// action ids (ActionIdProperty on fields, ActionIdFieldInfo on the exported action constants of Rewired.Dev).
using System;

namespace Rewired
{
    public enum InputActionType
    {
        Axis,
        Button
    }

    /// <summary>When a Player raises an input event delegate.</summary>
    public enum InputActionEventType
    {
        /// <summary>The frame the button is pressed.</summary>
        ButtonJustPressed,

        /// <summary>The frame the button is released.</summary>
        ButtonJustReleased,

        /// <summary>Every frame the axis is not zero, and the frame it goes back to zero.</summary>
        AxisActiveOrJustInactive
    }

    /// <summary>The update loop in which input event delegates run: Rewired reads the input in Update.</summary>
    public enum UpdateLoopType
    {
        Update
    }

    public sealed class InputAction
    {
        internal InputAction(int id, string name, InputActionType type, string descriptiveName)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.descriptiveName = descriptiveName ?? name;
        }

        public int id { get; }

        public string name { get; }

        public string descriptiveName { get; }

        public InputActionType type { get; }

        public override string ToString() => name;
    }

    /// <summary>What a Player hands to an input event delegate: the action and its state this frame.</summary>
    public struct InputActionEventData
    {
        private readonly bool button;
        private readonly float axis;

        internal InputActionEventData(Player player, InputAction action, InputActionEventType eventType, UpdateLoopType updateLoop, bool button, float axis)
        {
            this.player = player;
            actionId = action.id;
            actionName = action.name;
            this.eventType = eventType;
            this.updateLoop = updateLoop;
            this.button = button;
            this.axis = axis;
        }

        public Player player { get; }

        public int playerId => player.id;

        public int actionId { get; }

        public string actionName { get; }

        public InputActionEventType eventType { get; }

        public UpdateLoopType updateLoop { get; }

        public bool GetButton() => button;

        public float GetAxis() => axis;
    }

    /// <summary>Marks an int field that holds an action id; the type is the class of action constants to pick from.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionIdPropertyAttribute : UnityEngine.PropertyAttribute
    {
        public ActionIdPropertyAttribute(Type type)
        {
            this.type = type;
        }

        public Type type { get; }
    }
}

namespace Rewired.Dev
{
    /// <summary>Describes an exported action constant: the action's category and descriptive name.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ActionIdFieldInfoAttribute : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }
}
