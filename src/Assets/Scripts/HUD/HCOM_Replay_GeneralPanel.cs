/*
 * Fills the replay screen's header panel and wires its exit button. InitializeComponent copies the
 * simulator serial number and IP from context variables and the date, hour and student name from
 * the current replay header, and a click on the exit button fires ExitGUIControlSignal.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_Replay_GeneralPanel : AbstractHComponent
    {
        private HDES_Replay_GeneralPanel generalPanelDescriptor;

        private ISceneReplayService _sceneReplayService;

        private IContextService _contextService;

        private ExitGUIControlSignal _exitGUIControlSignal;

        [Inject]
        private void Initialize(ISceneReplayService sceneReplayService, IContextService contextService, ExitGUIControlSignal exitGUIControlSignal)
        {
            _sceneReplayService = sceneReplayService;
            _contextService = contextService;
            _exitGUIControlSignal = exitGUIControlSignal;
        }

        /// <summary>
        /// Header fields equal to "-" count as missing, so those labels keep their existing text.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            generalPanelDescriptor = (HDES_Replay_GeneralPanel)descriptor;

            if (ObjectUtil.IsNotNull(_contextService.GetVariableValue<string>("Remote_Serial_Number")))
            {
                generalPanelDescriptor.SimulatorText.text = _contextService.GetVariableValue<string>("Remote_Serial_Number");
            }

            if (ObjectUtil.IsNotNull(_contextService.GetVariableValue<string>("Remote_IP")))
            {
                generalPanelDescriptor.IPText.text = "IP " + _contextService.GetVariableValue<string>("Remote_IP");
            }

            if (!_sceneReplayService.CurrentReplayHeader.Date.Equals("-"))
            {
                generalPanelDescriptor.DateText.text = _sceneReplayService.CurrentReplayHeader.Date;
            }

            if (!_sceneReplayService.CurrentReplayHeader.Hour.Equals("-"))
            {
                generalPanelDescriptor.HourText.text = _sceneReplayService.CurrentReplayHeader.Hour;
            }

            if (!_sceneReplayService.CurrentReplayHeader.StudentName.Equals("-"))
            {
                generalPanelDescriptor.StudentNameText.text = _sceneReplayService.CurrentReplayHeader.StudentName;
            }

            generalPanelDescriptor.ExitSession.onClick.AddListener(OnReplayClosing);
        }

        public override void ShowComponent(object screenData)
        { }

        /// <summary>
        /// Removes the listener added in InitializeComponent.
        /// </summary>
        void OnDestroy()
        {
            generalPanelDescriptor.ExitSession.onClick.RemoveListener(OnReplayClosing);
        }

        private void OnReplayClosing()
        {
            _exitGUIControlSignal.Fire();
        }
    }
}
