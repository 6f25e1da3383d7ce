using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;

namespace TellaDor.Services
{
    /// <summary>
    /// Raises the input service's events of a Rewired player: for each action with subscribers it registers one Rewired
    /// input event delegate per kind of event (axis changed, button pressed, button released) and hands the event on to
    /// every subscriber of that action as an InputEventData.
    /// </summary>
    public class InputEventSystem
    {
        private readonly Player player;

        private readonly Dictionary<int, Action<InputEventData>> axisEvents = new Dictionary<int, Action<InputEventData>>();
        private readonly Dictionary<int, Action<InputEventData>> buttonPressedEvents = new Dictionary<int, Action<InputEventData>>();
        private readonly Dictionary<int, Action<InputEventData>> buttonReleasedEvents = new Dictionary<int, Action<InputEventData>>();

        private readonly Action<InputActionEventData> onAxis;
        private readonly Action<InputActionEventData> onButtonPressed;
        private readonly Action<InputActionEventData> onButtonReleased;

        public InputEventSystem(Player player)
        {
            this.player = player;
            onAxis = data => Raise(axisEvents, data);
            onButtonPressed = data => Raise(buttonPressedEvents, data);
            onButtonReleased = data => Raise(buttonReleasedEvents, data);
        }

        public void SubscribeAxis(Action<InputEventData> callback, int actionId)
        {
            Subscribe(axisEvents, onAxis, InputActionEventType.AxisActiveOrJustInactive, callback, actionId);
        }

        public void SubscribeButtonPressed(Action<InputEventData> callback, int actionId)
        {
            Subscribe(buttonPressedEvents, onButtonPressed, InputActionEventType.ButtonJustPressed, callback, actionId);
        }

        public void SubscribeButtonReleased(Action<InputEventData> callback, int actionId)
        {
            Subscribe(buttonReleasedEvents, onButtonReleased, InputActionEventType.ButtonJustReleased, callback, actionId);
        }

        public void UnsubscribeAxis(Action<InputEventData> callback, int actionId)
        {
            Unsubscribe(axisEvents, onAxis, InputActionEventType.AxisActiveOrJustInactive, callback, actionId);
        }

        public void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId)
        {
            Unsubscribe(buttonPressedEvents, onButtonPressed, InputActionEventType.ButtonJustPressed, callback, actionId);
        }

        public void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId)
        {
            Unsubscribe(buttonReleasedEvents, onButtonReleased, InputActionEventType.ButtonJustReleased, callback, actionId);
        }

        /// <summary>
        /// One line per subscribed action and kind of event: the action and its subscribers.
        /// </summary>
        public string[] GetEventsInfo()
        {
            return EventsInfo("Axis", axisEvents)
                .Concat(EventsInfo("ButtonPressed", buttonPressedEvents))
                .Concat(EventsInfo("ButtonReleased", buttonReleasedEvents))
                .ToArray();
        }

        private void Subscribe(Dictionary<int, Action<InputEventData>> events, Action<InputActionEventData> handler,
            InputActionEventType eventType, Action<InputEventData> callback, int actionId)
        {
            Action<InputEventData> callbacks;
            if (!events.TryGetValue(actionId, out callbacks))
            {
                player.AddInputEventDelegate(handler, UpdateLoopType.Update, eventType, actionId);
            }

            events[actionId] = callbacks + callback;
        }

        private void Unsubscribe(Dictionary<int, Action<InputEventData>> events, Action<InputActionEventData> handler,
            InputActionEventType eventType, Action<InputEventData> callback, int actionId)
        {
            Action<InputEventData> callbacks;
            if (!events.TryGetValue(actionId, out callbacks))
            {
                return;
            }

            callbacks -= callback;
            if (callbacks != null)
            {
                events[actionId] = callbacks;
                return;
            }

            events.Remove(actionId);
            player.RemoveInputEventDelegate(handler, UpdateLoopType.Update, eventType, actionId);
        }

        private static void Raise(Dictionary<int, Action<InputEventData>> events, InputActionEventData data)
        {
            Action<InputEventData> callbacks;
            if (events.TryGetValue(data.actionId, out callbacks) && callbacks != null)
            {
                callbacks(new InputEventData(data.actionId, data.GetButton(), data.GetAxis()));
            }
        }

        private static IEnumerable<string> EventsInfo(string kind, Dictionary<int, Action<InputEventData>> events)
        {
            return events.Select(item => string.Format("{0} [{1}]: {2}", kind, item.Key,
                string.Join(", ", item.Value.GetInvocationList().Select(d => (d.Target == null ? d.Method.DeclaringType.Name : d.Target.GetType().Name) + "." + d.Method.Name))));
        }
    }
}
