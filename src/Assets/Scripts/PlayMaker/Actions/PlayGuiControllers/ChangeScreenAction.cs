using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Shows a screen of the GUI service (a state of its GUI manager configuration) with the screen data that the
    /// flow's actions left in a variable ("to view in the screen"); the screen's own components send the FSM its
    /// events (the CPF entry, the menu and dialog buttons).
    /// </summary>
    [ActionCategory("SMK GUI")]
    public class ChangeScreenAction : FsmStateAction
    {
        [Inject]
        private IGUIService _guiService;

        [RequiredField]
        public FsmString screenName;

        [HutongGames.PlayMaker.Tooltip("Data shown by the screen's components")]
        public FsmObject screenData;

        public override void OnEnter()
        {
            _guiService.ChangeScreen(screenName.Value, screenData == null ? null : screenData.Value);
            Finish();
        }
    }
}
