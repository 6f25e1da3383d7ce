/*
 * On entry, stores the FSM string variableValue in the context service under variableName and then
 * finishes. It is the write counterpart of GetContextStringVariableAction.
 */
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Util;


namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK ContextService")]
    [Tooltip("Set variable to context")]

    public class SetContextStringVariableAction : ContextFsmStateAction
    {
        public String variableName;
        public FsmString variableValue;

        public override void ExecuteContextOperation()
        {
            ContextService.SetVariableValue<String>(variableName,variableValue.Value);

            // make sure to call this or your action will never exit!
            Finish();
        }
    }

}
