/*
 * Context action that clears and drops the exercise statistics and removes SessionID, keeping
 * ExerciseID and the training manager state, then finishes.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
    [TooltipAttribute("Clear exercise params from context")]
    [ActionCategory("SMK ContextService")]
    public class ContextExerciseParamClear : ContextFsmStateAction
    {
        public override void ExecuteContextOperation()
        {
            ContextService.CurrentExerciseStatistics?.Clear();
            ContextService.CurrentExerciseStatistics = null;
            ContextService.ClearVariable("SessionID");
            Finish();
        }
    }
}
