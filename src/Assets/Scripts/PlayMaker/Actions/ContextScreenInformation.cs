using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.HUD;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Packs the inspector settings and the two FSM object inputs into a new HUDInfoScreenData and
    /// hands it out through ScreenDataContainer.
    /// </summary>
    [ActionCategory("SMK InfoScreen")]
    [Tooltip("Sets positioning and display screen")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class ContextScreenInformation : ContextFsmStateAction
    {
        public bool background;
        public FsmObject ScreenDataContainer;
        public FsmObject StatisticsScreenData;
        public FsmObject EndResults;
        public UnityEngine.Vector3 posX;

        /// <summary>
        /// OnEnter is where we handle the main work of the action.
        /// </summary>
        public override void ExecuteContextOperation()
        {
            HUDInfoScreenData data = new HUDInfoScreenData();
            data.background = background;
            data.position = posX;                      
            // The "as" casts give null when the FSM value is missing or of another type, instead
            // of throwing.
            data.statsScreenData = StatisticsScreenData.Value as HUDExcerciseStatisticsScreenData;
            data.exerciseResults = EndResults.Value as ExerciseResult;

            ScreenDataContainer.Value = data;

            // make sure to call this or your action will never exit!
            Finish();
        }
    }
}
