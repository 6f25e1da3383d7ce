/*
 * Unity component that puts one Rewired player behind the IInputService interface. Initialize
 * selects the player whose name equals the injected name and disables every map of the other
 * players. It also caches the Axis and Button actions, builds an InputEventSystem for the player,
 * hands unassigned joysticks to it and initializes any optional mappers before reporting ready.
 * Every frame, Update lets each mapper run its MapCheck. Queries go straight to the player.
 * Subscribe and unsubscribe calls first check the action id against the cached actions, then
 * delegate to the event system. Initialize must run before any other member, because player,
 * inputEventSystem and logger are only set there.
 */
using UnityEngine;
using Rewired;
using System.Collections.Generic;
using System;
using System.Linq;
using Zenject;
using TellaDor.Log;
using TellaDor.Exceptions;

namespace TellaDor.Services
{
    public class RewiredInputSystem : MonoBehaviour, IInputService, IInitializable
    {
        /// <summary>
        /// Filled from the Zenject binding that carries the id "InputPlayerName".
        /// </summary>
        [Inject(Id = "InputPlayerName")]
        private string inputPlayerName;

        /// <summary>
        /// Optional, so it stays null when nothing is bound; InitMappers and Update check for that.
        /// </summary>
        [InjectOptional]
        private List<IMapper> mapperList;

        /// <summary>
        /// Stays null when no player name matches inputPlayerName.
        /// </summary>
        private Player player;
        private InputEventSystem inputEventSystem;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        
        public string ServiceName
        {
            get
            {
                return "Rewired Input System";
            }
        }

        private List<InputAction> axis = new List<InputAction>();
        private List<InputAction> buttons = new List<InputAction>();

        /// <summary>
        /// Assigned only inside Initialize, not at construction.
        /// </summary>
        private IExtendedLogger logger;
        private readonly string logTag = "Input";

        public RewiredInputSystem()
        {
            IsServiceReady = false;
        }
       
        public bool IsServiceReady
        {
            get;
            private set;
        }

        /// <summary>
        /// Same as Initialize; every call repeats all steps and raises OnServiceReady again.
        /// </summary>
        public void GlobalInitialization()
        {
            Initialize();
        }

        /// <summary>
        /// GetPlayer runs first because the event system and AddJosticks both need the player. The
        /// action lists are filled before the mappers run, so id checks made during mapper setup
        /// see them.
        /// </summary>
        public void Initialize()
        {
            GetPlayer();
            axis = GetActionsByType(InputActionType.Axis);
            buttons = GetActionsByType(InputActionType.Button);
            inputEventSystem = new InputEventSystem(player);
            AddJosticks();
            InitMappers();
            logger = LogManager.Instance.GetLogger();
            IsServiceReady = true;

            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }
        }

        private void InitMappers()
        {
            if (ObjectUtil.IsNull(mapperList))
            {
                return;
            }

            foreach (var mapper in mapperList)
            {
                mapper.Initilize(this);
            }

        }

        /// <summary>
        /// Visits every player. A name match is kept, so if several players share the name the last
        /// one wins. Every other player has all its maps disabled, leaving only the chosen player's
        /// maps active.
        /// </summary>
        private void GetPlayer()
        {
            for (var i = 0; i < ReInput.players.allPlayerCount; i++)
            {
                var tempPlayer = ReInput.players.AllPlayers[i];
                if (string.Equals(tempPlayer.name, inputPlayerName))
                {
                    player = tempPlayer ;
                }else{
                    tempPlayer.controllers.maps.SetAllMapsEnabled(false);
                }
            }

        }

        /// <summary>
        /// Only joysticks not yet assigned to any player are added; joysticks already assigned keep
        /// their current player.
        /// </summary>
        private void AddJosticks()
        {
            foreach (Joystick joystick in ReInput.controllers.Joysticks) {
                if (ReInput.controllers.IsJoystickAssigned(joystick)) continue; // joystick is already assigned to a Player
                player.controllers.AddController(joystick, false);
            }
        }

        /// <summary>
        /// Called by Unity once per frame; each mapper's MapCheck runs in list order.
        /// </summary>
        private void Update()
        {
            if (ObjectUtil.IsNull(mapperList))
            {
                return;
            }

            foreach (var mapper in mapperList)
            {
                mapper.MapCheck();
            }
        }

        #region buttons

        public bool GetAnyButton()
        {
            return player.GetAnyButton();
        }

        public bool GetButton(int actionButton)
        {
            return player.GetButton(actionButton);
        }

        public bool GetButtonUp(int actionButton)
        {
            return player.GetButtonUp(actionButton);
        }

        public bool GetButtonDown(int actionButton)
        {
            return player.GetButtonDown(actionButton);
        }

        public float GetButtonTimePressed(int actionButton)
        {
            return player.GetButtonTimePressed(actionButton);
        }

        public bool GetButtonTimedPressUp(int actionId, float time, float maxTime)
        {
            return player.GetButtonTimedPressUp(actionId, time,maxTime);
        }

        public bool GetButtonTimedPressDown(int actionId, float pressedTime)
        {
            return player.GetButtonTimedPressDown(actionId, pressedTime);
        }

        public bool GetButtonTimedPress(int actionId, float pressedTime)
        {
            return player.GetButtonTimedPress(actionId, pressedTime);
        }

        #endregion

        #region axis

        public float GetAxis(int actionAxisName)
        {
            return player.GetAxis(actionAxisName);
        }

        /// <summary>
        /// An unknown id throws before anything is registered; the same check guards every
        /// subscribe and unsubscribe method.
        /// </summary>
        public void SubscribeAxis(Action<InputEventData> callback, int actionId)
        {
            CheckActionNameInSystemInt(actionId);
            inputEventSystem.SubscribeAxis(callback, actionId);
        }

        public void SubscribeButtonPressed(Action<InputEventData> callback, int actionId)
        {
            CheckActionNameInSystemInt(actionId);
            inputEventSystem.SubscribeButtonPressed(callback, actionId);
        }

        public void SubscribeButtonReleased(Action<InputEventData> callback, int actionId)
        {
            CheckActionNameInSystemInt(actionId);
            inputEventSystem.SubscribeButtonReleased(callback, actionId);
        }

        public void UnsubscribeAxis(Action<InputEventData> callback, int actionId)
        {
            CheckActionNameInSystemInt(actionId);
            inputEventSystem.UnsubscribeAxis(callback, actionId);
        }

        public void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId)
        {
            CheckActionNameInSystemInt(actionId);
            inputEventSystem.UnsubscribeButtonPressed(callback, actionId);
        }

        public void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId)
        {
            CheckActionNameInSystemInt(actionId);
            inputEventSystem.UnsubscribeButtonReleased(callback, actionId);
        }

        #endregion

        /// <summary>
        /// Accepts an id only if it belongs to a cached Axis or Button action; ids of other action
        /// types are rejected. For example, an id matching neither list produces an
        /// InputActionException that is logged and thrown.
        /// </summary>
        private void CheckActionNameInSystemInt(int actionId)
        {
            bool axis = IsAxis(actionId);
            bool button = IsButton(actionId);

            if (!axis && !button)
            {
                InputActionException ex = new InputActionException(actionId.ToString());
                logger.LogException(ex);
                logger.LogError(logTag, ex.ToString());
                throw ex;
            }
        }

        private bool IsAxis(int actionId)
        {
            return GetActionAxis().Contains(actionId);
        }

        private bool IsButton(int actionId)
        {
            return GetActionButtons().Contains(actionId);
        }

        /// <summary>
        /// Builds a fresh array from the cache on every call, so IsAxis and IsButton rebuild and
        /// scan it linearly each time.
        /// </summary>
        public int[] GetActionAxis()
        {
            return axis.Select(inputAction => inputAction.id).ToArray();
        }

        public int[] GetActionButtons()
        {
            return buttons.Select(inputAction => inputAction.id).ToArray();
        }

        /// <summary>
        /// Takes a snapshot of the mapping's actions of the given type; actions added to the
        /// mapping after Initialize are not seen.
        /// </summary>
        private List<InputAction> GetActionsByType(InputActionType actionType)
        {
            return ReInput.mapping.Actions.Where(inputAccion => inputAccion.type == actionType).ToList();
        }

        public string[] GetEventsInfo()
        {
            return inputEventSystem.GetEventsInfo();
        }
    }
}
