using System;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
	/// <summary>
	/// Button of a dialog (popup): a click sends its signal to the popup's callback and, when the callback lets it
	/// (or there is none), to the GUI service, which closes the popups.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class HDialogButton : MonoBehaviour
	{
		[SerializeField]
		private DIALOG_SIGNAL _dialogSignal = DIALOG_SIGNAL.ACCEPT;

		[Inject]
		private IGUIService _guiService = null;

		public Func<string, bool> signalCallback { get; set; }

		public DIALOG_SIGNAL DialogSignal
		{
			get { return _dialogSignal; }
			set { _dialogSignal = value; }
		}

		private void Awake()
		{
			GetComponent<Button>().onClick.AddListener(SendSignal);
		}

		private void OnDestroy()
		{
			Button button = GetComponent<Button>();
			if (button != null)
				button.onClick.RemoveListener(SendSignal);
		}

		public void SendSignal()
		{
			string signal = _dialogSignal.ToString();

			if (signalCallback == null || signalCallback(signal))
			{
				_guiService.EvaluatePopupSignal(signal);
			}
		}
	}
}
