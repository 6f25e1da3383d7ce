/*
 * Two PlayMaker actions that copy a named context variable into an FSM variable on entry and then
 * finish. One reads a bool and the other reads a string.
 */
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Util;


namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK ContextService")]
    [Tooltip("Get variable from context")]

    public class GetContextBoolVariableAction : ContextFsmStateAction
    {
        public String variableName;
        public FsmBool variableValue;

        public override void ExecuteContextOperation()
        {
            Boolean value = ContextService.GetVariableValue<Boolean>(variableName);
            variableValue.Value = value;

            // make sure to call this or your action will never exit!
            Finish();
        }
    }

    [ActionCategory("SMK ContextService")]
    [Tooltip("Get variable from context")]

    public class GetContextStringVariableAction : ContextFsmStateAction
    {
        public String variableName;
        public FsmString variableValue;

        public override void ExecuteContextOperation()
        {
            String value = ContextService.GetVariableValue<String>(variableName);
            // The fallback applies only to the name "AuthenticationType". When the context holds
            // no value, the configuration string with the same key is used. Other names can still
            // produce null.
            if(value == null && variableName == "AuthenticationType")
            {
                value = Configuration.GetStrValue("AuthenticationType");
            }
            variableValue.Value = value;

            // make sure to call this or your action will never exit!
            Finish();
        }
    }
}
