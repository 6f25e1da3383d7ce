/*
 * FSM action that reads the string value for configurationKey from the injected configuration into
 * storeConfigurationValueIn, then finishes.
 */
using HutongGames.PlayMaker;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Configuration")]
    public class GetConfigurationValueAction : BaseConfigurationAction
    {
        public string configurationKey;
        public FsmString storeConfigurationValueIn;

        public override void OnEnter()
        {
            storeConfigurationValueIn.Value = Configuration.GetStrValue(configurationKey);
            Finish();
        }
    }
}
