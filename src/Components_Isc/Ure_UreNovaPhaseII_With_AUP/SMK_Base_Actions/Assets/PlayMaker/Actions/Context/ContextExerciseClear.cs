/*
 * Context action that ends the current exercise: it clears the training manager, clears and drops
 * the exercise statistics, removes the ExerciseID and SessionID variables, then finishes.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [TooltipAttribute("Clear exercise stored in context")]
    [ActionCategory("SMK ContextService")]
    public class ContextExerciseClear : ContextFsmStateAction
    {
        [Inject] ITrainingManagerGlobalService tmService;

        public override void ExecuteContextOperation()
        {
            tmService.Clear();
            // The statistics may already be null, so they are cleared conditionally before being
            // set to null.
            ContextService.CurrentExerciseStatistics?.Clear();
            ContextService.CurrentExerciseStatistics = null;
            ContextService.ClearVariable("ExerciseID");
            ContextService.ClearVariable("SessionID");
            
            Finish();
        }
    }
}
