/*
 * Runs the final batch process when the state is entered, then finishes the action immediately.
 */
using HutongGames.PlayMaker;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK SimFleet")]
    public class RestartSimulatorAction : FsmStateAction
    {
        #region Public Methods

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteFinalBatchProcess.Run();
            Finish();
        }

        #endregion Public Methods
    }
}
