/*
 * Context action that puts the current exercise statistics into new statistics screen data and
 * stores it in ScreenDataContainer, creating a fresh instance on each entry.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.PlayMaker.Actions
{
    [HutongGames.PlayMaker.TooltipAttribute("Convert exercise Statistics stored in context to screendata")]
    [ActionCategory("SMK ContextService")]
    public class ContextExercisesStatisticsToScreenData : ContextFsmStateAction
    {
        public FsmObject ScreenDataContainer;

        public override void ExecuteContextOperation()
        {
            var screenData = ScriptableObject.CreateInstance<HUDExcerciseStatisticsScreenData>();
            screenData.Stats = ContextService.CurrentExerciseStatistics;

            ScreenDataContainer.Value = screenData;
            Finish();
        }
    }
}
