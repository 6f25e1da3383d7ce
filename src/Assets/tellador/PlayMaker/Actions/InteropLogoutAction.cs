/*
 * Runs the interop logout and routes its result to a continue event or an error event.
 * ExecuteInteropOperation subscribes to the interop result before calling Logout. The handler sets
 * nextEvent, and on failure it also stores error popup data in an FSM object variable. Raising the
 * event is left to the base OnUpdate.
 */
using HutongGames.PlayMaker;
using RSG;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using TellaDor.UI.ScreenData;
using UnityEngine;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Interop")]
    public class LogoutAction : InteropFsmStateAction
    {
        private readonly string logTag = typeof(LogoutAction).ToString();

        [UIHint(UIHint.Variable)]
        public FsmEvent eventContinue;

        [UIHint(UIHint.Variable)]
        public FsmEvent eventError;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject storeInteropResultsIn;

        #region Public Methods

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: LogoutAction");
            // The subscription is made before Logout, so a result raised during the call is still
            // caught.
            InteropService.OnInteropResult += HandleOnInteropResult;
            InteropService.Logout();
        }

        #endregion Public Methods

        #region Private Methods

        private void HandleOnInteropResult(IInterOpResult result)
        {
            // One-shot: removing the handler here means each Logout call is handled once.
            InteropService.OnInteropResult -= HandleOnInteropResult;
            if (result.Success)
            {
                logger.Log(logTag, "Operation LogoutAction successfull");
                logger.Log(logTag, "Raise " + eventContinue.Name);
                nextEvent = eventContinue;
            }
            else
            {
                logger.LogError(logTag, "Operation LogoutAction fail");
                logger.Log(logTag, "Raise " + eventError.Name);

                PopUpData popupData = ScriptableObject.CreateInstance<PopUpData>();
                // An interrupting error gets the CANCEL button set; any other error gets OK.
                popupData.buttons = result.HasToInterrupt ? (int)PopUp.ButtonSet.CANCEL : (int)PopUp.ButtonSet.OK;
                popupData.message = result.Message;
                popupData.title = "Error";

                // Looks the variable up by name in this FSM, so storeInteropResultsIn must name an
                // object variable that exists in the owning FSM.
                Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupData;
                nextEvent = eventError;
            }
        }

        #endregion Private Methods
    }
}
