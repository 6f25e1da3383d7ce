/*
 * Context action that clears all data held by the injected context service and finishes at once.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
    [TooltipAttribute("Clear all data from context")]
    [ActionCategory("SMK ContextService")]
    public class ContextClear : ContextFsmStateAction
    {
        public override void ExecuteContextOperation()
        {
            ContextService.Clear();
            Finish();
        }
    }
}
