using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Util;


namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK ContextService")]
    [Tooltip("Set exercise parameters in context")]
    public class SetContextExercisesParamAction : ContextFsmStateAction
    {
        public FsmObject ExerciseParameterToStoreIn;

        public override void ExecuteContextOperation()// main work
        {
            // The cast through object throws when the FSM value is not an IExerciseConfiguration.
            // A null value is stored as null.
            ContextService.SetVariableValue("Exercise_Configuration",
            (IExerciseConfiguration)(object)ExerciseParameterToStoreIn.Value);

            // make sure to call this or your action will never exit!
            Finish();
        }
    }
 }
