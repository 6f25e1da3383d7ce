using TellaDor.Services;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action stablish rewired mode input and layout layer input scene.
    /// </summary>
    public class SetKeyboardModeAction : FsmStateAction
    {
        /// <summary>
        /// Player with his layouts useb in the exercise.
        /// </summary>
        [Tooltip("Player Rewired")]
        public PlayerInput Player = PlayerInput.Automotive;

        /// <summary>
        /// Keyboard mode to select.
        /// </summary>
        public KeyboarMode KeyboadMode;

        /// <summary>
        /// Input map service to load from scene information about mode and layout..
        /// </summary>
        [Inject]
        private IInputMapService _inputMapService;

        public override void OnEnter()
        {
            base.OnEnter();
            // Both enums are passed by their ToString names, so member names must match the names
            // the input map service knows. A disabled player keeps its layout, and the action
            // finishes either way.
            if (_inputMapService.IsPlayerEnabled(Player.ToString()))
            {
                _inputMapService.SetLayoutEnabled(KeyboadMode.ToString());
            }
            Finish();
        }
    }
}
