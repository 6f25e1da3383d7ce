using TellaDor.Common.ScenarioCommon;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
	/// <summary>
	/// A row of the remote simulator's replays list: shows one session (date, hour, student, scenery, vehicle);
	/// its load button copies the session's replay and telemetry files from the simulator and sends the FSM event.
	/// </summary>
	public class HFsmPIReplays : HWidget
	{
		public string fsmEvent = "Replay";

		[Inject]
		private ProductFsmFactory playmakerFSMGameObject;

		[Inject]
		private IRemoteFileService _remoteFileService;

		[Inject]
		private IContextService _contextService;

		public Text dateText;
		public Text hourText;
		public Text studentNameText;
		public Text sceneryText;
		public Text vehicleText;
		public Button loadReplayButton;
		public Image backgroundImage;

		public SessionInfo _SessionInfo { get; private set; }

		void Start()
		{
			if (loadReplayButton != null)
				loadReplayButton.onClick.AddListener(LoadReplay);
		}

		void OnDestroy()
		{
			if (loadReplayButton != null)
				loadReplayButton.onClick.RemoveListener(LoadReplay);
		}

		private void LoadTextFields()
		{
			if (_SessionInfo == null)
				return;

			SetText(dateText, _SessionInfo.Date);
			SetText(hourText, _SessionInfo.Hour);
			SetText(studentNameText, _SessionInfo.StudentName);
			SetText(sceneryText, _SessionInfo.Scenery);
			SetText(vehicleText, _SessionInfo.Vehicle);

			if (backgroundImage != null)
				backgroundImage.color = _SessionInfo.RowIndex % 2 == 0 ? HUDDefaultConstants.BackgroundColorRow : Color.white;
		}

		private static void SetText(Text label, string value)
		{
			if (label != null)
				label.text = value;
		}

		private void LoadReplay()
		{
			if (_SessionInfo == null)
				return;

			string ip = _contextService.GetVariableValue<string>("Remote_IP");
			_remoteFileService.DownloadRemoteReplay(ip, _SessionInfo.SessionId);

			GameObject productFSMDispatcherGO = playmakerFSMGameObject.CreateSimulatorFsm();
			PlayMakerFSM pmFSM = productFSMDispatcherGO.GetComponent<PlayMakerFSM>();
			pmFSM.SendEvent(fsmEvent);
		}

		public override void ApplyData(object data)
		{
			DataObject = data;
			_SessionInfo = data as SessionInfo;
			LoadTextFields();
		}

		public override void RefreshData(object data)
		{
			if (!(data is SessionInfo))
				return;

			DataObject = data;
			_SessionInfo = (SessionInfo)data;
			LoadTextFields();
		}
	}
}
