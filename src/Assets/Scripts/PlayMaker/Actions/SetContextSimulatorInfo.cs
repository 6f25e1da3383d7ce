using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Util;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK ContextService")]
    [Tooltip("Set Simulator info in context")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class SetContextSimulatorInfo : ContextFsmStateAction
    {
        [UIHint(UIHint.FsmObject)]
        public FsmObject SimulatorInfo;

        /// <summary>
        /// OnEnter is where we handle the main work of the action.
        /// </summary>
        public override void ExecuteContextOperation()
        {
            // Any value that is not a SimulatorInfo, including null, leaves the context unchanged,
            // but the action still finishes.
            if (ObjectUtil.IsNotNull(SimulatorInfo) && SimulatorInfo.Value is SimulatorInfo)
            {
                ContextService.CurrentSimulatorInfo = (SimulatorInfo)(object)SimulatorInfo.Value;                               
                // The three fields are also stored as separate string context variables under
                // these fixed names.
                ContextService.SetVariableValue<string>("Simulator_HWID", ((SimulatorInfo)(object)SimulatorInfo.Value).HWID);
                ContextService.SetVariableValue<string>("Simulator_Serial_Number", ((SimulatorInfo)(object)SimulatorInfo.Value).SerialNumber);
                ContextService.SetVariableValue<string>("Simulator_IP", ((SimulatorInfo)(object)SimulatorInfo.Value).IP);
            }
            // make sure to call this or your action will never exit!
            Finish();
        }
    }
}
