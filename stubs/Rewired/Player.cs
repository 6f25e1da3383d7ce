// Stand-in for Rewired's Player: the actions of one user, worked out once a frame from the enabled maps of the
// controllers assigned to it (an action takes the value of largest magnitude among its elements; a button action is
// pressed while a button element is pressed or an axis element is past the button dead zone), with their pressed,
// just pressed/released and timed press states, and the input event delegates raised from them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public sealed class Player
    {
        /// <summary>How far an axis element must move before it presses a button action.</summary>
        private const float ButtonDeadZone = 0.5f;

        private readonly Dictionary<int, ActionState> states = new Dictionary<int, ActionState>();
        private readonly List<EventDelegate> delegates = new List<EventDelegate>();
        private float time;

        internal Player(int id, string name, IEnumerable<InputAction> actions)
        {
            this.id = id;
            this.name = name;
            descriptiveName = name;
            foreach (var action in actions)
            {
                states[action.id] = new ActionState(action);
            }

            controllers = new ControllerHelper(this);
        }

        public int id { get; }

        public string name { get; }

        public string descriptiveName { get; }

        /// <summary>Whether the player is playing: a player that is not gets no input from its controllers.</summary>
        public bool isPlaying { get; set; } = true;

        public ControllerHelper controllers { get; }

        public float GetAxis(int actionId) => State(actionId)?.value ?? 0f;

        public bool GetButton(int actionId) => State(actionId)?.pressed ?? false;

        public bool GetButtonDown(int actionId)
        {
            var state = State(actionId);
            return state != null && state.pressed && !state.wasPressed;
        }

        public bool GetButtonUp(int actionId)
        {
            var state = State(actionId);
            return state != null && !state.pressed && state.wasPressed;
        }

        /// <summary>Whether the button of any action is held.</summary>
        public bool GetAnyButton() => states.Values.Any(state => state.pressed);

        /// <summary>How long the button has been held without a break, 0 when it is not held.</summary>
        public float GetButtonTimePressed(int actionId)
        {
            var state = State(actionId);
            return state != null && state.pressed ? time - state.pressTime : 0f;
        }

        /// <summary>Whether the button has been held for at least the time.</summary>
        public bool GetButtonTimedPress(int actionId, float time)
        {
            var state = State(actionId);
            return state != null && state.pressed && this.time - state.pressTime >= time;
        }

        /// <summary>Whether the button reached the held time this frame.</summary>
        public bool GetButtonTimedPressDown(int actionId, float time)
        {
            var state = State(actionId);
            return state != null && state.pressed && this.time - state.pressTime >= time && (!state.wasPressed || state.heldBefore < time);
        }

        /// <summary>
        /// Whether the button was released this frame after being held for at least the time, and no more than
        /// expireIn seconds after it reached that time.
        /// </summary>
        public bool GetButtonTimedPressUp(int actionId, float time, float expireIn)
        {
            var state = State(actionId);
            return state != null && !state.pressed && state.wasPressed && state.heldFor >= time && state.heldFor - time <= expireIn;
        }

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId)
        {
            if (callback == null || State(actionId) == null)
            {
                return;
            }

            delegates.Add(new EventDelegate(callback, updateLoop, eventType, actionId));
        }

        public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId)
        {
            delegates.RemoveAll(d => d.callback == callback && d.updateLoop == updateLoop && d.eventType == eventType && d.actionId == actionId);
        }

        private ActionState State(int actionId)
        {
            ActionState state;
            return states.TryGetValue(actionId, out state) ? state : null;
        }

        /// <summary>Reads the actions of this frame from the enabled maps of the player's controllers.</summary>
        internal void UpdateInput(float now)
        {
            time = now;
            var contributions = controllers.maps.EnabledMaps()
                .Where(map => isPlaying && controllers.ContainsController(map.controller))
                .SelectMany(map => map.AllMaps.Select(aem => new { aem, value = map.controller.GetElementValue(aem.elementIdentifierId) * (aem.invert ? -1f : 1f) }))
                .ToLookup(item => item.aem.actionId);
            foreach (var state in states.Values)
            {
                float value = 0f;
                bool pressed = false;
                foreach (var item in contributions[state.action.id])
                {
                    if (Math.Abs(item.value) > Math.Abs(value))
                    {
                        value = item.value;
                    }

                    pressed |= item.aem.elementType == ControllerElementType.Button ? item.value != 0f : Math.Abs(item.value) >= ButtonDeadZone;
                }

                state.Update(value, pressed, now);
            }
        }

        /// <summary>Raises the input event delegates of this frame.</summary>
        internal void RaiseInputEvents()
        {
            foreach (var d in delegates.ToList())
            {
                if (!delegates.Contains(d))
                {
                    continue;
                }

                var state = states[d.actionId];
                bool raise;
                switch (d.eventType)
                {
                    case InputActionEventType.ButtonJustPressed:
                        raise = state.pressed && !state.wasPressed;
                        break;
                    case InputActionEventType.ButtonJustReleased:
                        raise = !state.pressed && state.wasPressed;
                        break;
                    default:
                        raise = state.value != 0f || state.lastValue != 0f;
                        break;
                }

                if (raise)
                {
                    d.callback(new InputActionEventData(this, state.action, d.eventType, d.updateLoop, state.pressed, state.value));
                }
            }
        }

        private sealed class ActionState
        {
            public readonly InputAction action;
            public float value;
            public float lastValue;
            public bool pressed;
            public bool wasPressed;
            public float pressTime;
            public float lastUpdate;

            /// <summary>How long the button had been held at the previous frame.</summary>
            public float heldBefore;

            /// <summary>How long the button was held, until this frame.</summary>
            public float heldFor;

            public ActionState(InputAction action)
            {
                this.action = action;
            }

            public void Update(float newValue, bool newPressed, float now)
            {
                heldBefore = pressed ? lastUpdate - pressTime : 0f;
                lastUpdate = now;
                lastValue = value;
                wasPressed = pressed;
                value = newValue;
                pressed = newPressed;
                if (pressed && !wasPressed)
                {
                    pressTime = now;
                }

                heldFor = wasPressed || pressed ? now - pressTime : 0f;
            }
        }

        private sealed class EventDelegate
        {
            public readonly Action<InputActionEventData> callback;
            public readonly UpdateLoopType updateLoop;
            public readonly InputActionEventType eventType;
            public readonly int actionId;

            public EventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId)
            {
                this.callback = callback;
                this.updateLoop = updateLoop;
                this.eventType = eventType;
                this.actionId = actionId;
            }
        }

        /// <summary>The controllers assigned to the player and their maps.</summary>
        public sealed class ControllerHelper
        {
            private readonly Player player;
            private readonly List<Controller> controllers = new List<Controller>();

            internal ControllerHelper(Player player)
            {
                this.player = player;
                maps = new MapHelper();
            }

            public MapHelper maps { get; }

            /// <summary>Assigns the controller to the player, taking it from the other players if asked.</summary>
            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (controller == null || controllers.Contains(controller))
                {
                    return;
                }

                if (removeFromOtherPlayers && ReInput.isReady)
                {
                    foreach (var other in ReInput.players.AllPlayers.Where(p => p != player))
                    {
                        other.controllers.controllers.Remove(controller);
                    }
                }

                controllers.Add(controller);
            }

            /// <summary>The player's controller of that type with that tag, null if there is none.</summary>
            public T GetControllerWithTag<T>(string tag) where T : Controller
            {
                return controllers.OfType<T>().FirstOrDefault(controller => controller.tag == tag);
            }

            internal bool ContainsController(Controller controller) => controllers.Contains(controller);
        }

        public sealed class MapHelper
        {
            private readonly List<ControllerMap> maps = new List<ControllerMap>();

            public void SetAllMapsEnabled(bool state)
            {
                foreach (var map in maps)
                {
                    map.enabled = state;
                }
            }

            /// <summary>Enables or disables the maps of that category, of every controller.</summary>
            public void SetMapsEnabled(bool state, string categoryName)
            {
                foreach (var map in maps.Where(map => ReInput.mapping.GetMapCategory(map.categoryId)?.name == categoryName))
                {
                    map.enabled = state;
                }
            }

            /// <summary>Enables or disables the maps of that type of controller in that category and layout.</summary>
            public void SetMapsEnabled(bool state, ControllerType controllerType, string categoryName, string layoutName)
            {
                foreach (var map in maps.Where(map => map.controllerType == controllerType && ReInput.mapping.GetMapCategory(map.categoryId)?.name == categoryName &&
                                                      ReInput.mapping.GetLayout(controllerType, map.layoutId)?.name == layoutName))
                {
                    map.enabled = state;
                }
            }

            public IEnumerable<ControllerMap> GetAllMaps() => maps;

            public IEnumerable<ControllerMap> GetAllMaps(ControllerType controllerType) => maps.Where(map => map.controllerType == controllerType);

            internal void AddMap(ControllerMap map) => maps.Add(map);

            internal IEnumerable<ControllerMap> EnabledMaps() => maps.Where(map => map.enabled);
        }
    }
}
