/*
 * Context action that wraps the current exercise configuration and the original parameters from
 * the context in confirm-screen data and stores it in ScreenDataContainer.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Services ;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [HutongGames.PlayMaker.TooltipAttribute("Convert exercise parameters stored in context to screendata")]
    [ActionCategory("SMK ContextService")]
    public class ContextExercisesParamsToScreenData : ContextFsmStateAction
    {
        public FsmObject ScreenDataContainer;

        public override void ExecuteContextOperation()
        {
            // A new instance is created on each entry, so the FSM variable always receives a fresh
            // object.
            var screenData = ScriptableObject.CreateInstance<HUDExerciseConfirmScreenData>();
            screenData.ExerciseConfiguration = ContextService.CurrentExerciseConfiguration;
            screenData.Params = ContextService.OriginalExerciseParameteres;

            ScreenDataContainer.Value = screenData;
            Finish();
        }
    }
}
