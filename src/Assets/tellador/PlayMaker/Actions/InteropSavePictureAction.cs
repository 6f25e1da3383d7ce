/*
 * Sends the user photo through interop and raises a continue event or an error event from the
 * result. Unlike the login and logout actions, the handler calls Fsm.Event itself instead of
 * setting nextEvent for the base update.
 */
using HutongGames.PlayMaker;
using RSG;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Interop")]
    public class SavePictureAction : InteropFsmStateAction
    {
        private readonly string logTag = typeof(SavePictureAction).ToString();

        [UIHint(UIHint.Variable)]
        public FsmEvent eventContinue;

        [UIHint(UIHint.Variable)]
        public FsmEvent eventError;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject storeInteropResultsIn;

        #region Public Methods

        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: SavePictureAction");
            // Subscribes before sending, so a result raised during SendUserPhoto is not missed.
            InteropService.OnInteropResult += HandleOnInteropResult;
            InteropService.SendUserPhoto(null);
        }

        #endregion Public Methods

        #region Private Methods

        private void HandleOnInteropResult(IInterOpResult result)
        {
            // One-shot handler: it is removed before the result is examined.
            InteropService.OnInteropResult -= HandleOnInteropResult;
            if (result.Success)
            {
                logger.Log(logTag, "Operation SavePictureAction successfull");
                logger.Log(logTag, "Raise " + eventContinue.Name);
                Fsm.Event(eventContinue);
            }
            else
            {
                logger.LogError(logTag, "Operation SavePictureAction fail");
                logger.Log(logTag, "Raise " + eventError.Name);
                // The popup data comes from the result's ToPopupData and goes into the FSM object
                // variable named by storeInteropResultsIn.
                Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = result.ToPopupData();
                Fsm.Event(eventError);
            }
        }
        #endregion Private Methods
    }
}
