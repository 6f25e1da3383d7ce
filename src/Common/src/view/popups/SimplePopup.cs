/*
 * A generic popup panel that fills its labels from IPopupData, configures the accept and cancel
 * buttons, and schedules timed behaviour. Zenject injects its dependencies through Construct,
 * which also records whether VR is active. Awake caches the root RectTransform, which GoBack and
 * GoFront use to dim or restore the panel. Show localizes the texts, wires the callback and the
 * parsed signal into each button's HDialogButton, starts timers, optionally moves the popup onto
 * the VR HUD pivot, and finally selects firtSelectedObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{
	public class SimplePopup : MonoBehaviour, IPopupPanel 
	{
		public Text						titleLabel;
		public Text						messageLabel;
		
		public GameObject				acceptButton;
		public GameObject				cancelButton;
		
		private ILocalizationService 	_localization;
		
		protected IGUIService			_guiService;
		private IAWSCameraService 		_cameraService;
		public IGUIService				guiManager { get; set; }
		public IGUIService				GUIService	{ get { return _guiService; } }
		
		protected RectTransform	rootPanel;
		private bool _isVRActive;
		
		[Zenject.Inject]
		private void Construct(ILocalizationService localization, IGUIService guiService, [Zenject.InjectOptional] IAWSCameraService cameraService)
		{
			_localization = localization;
			_guiService = guiService;
			_cameraService = cameraService;

			_isVRActive = guiService.IsVRActive;
		}

		protected virtual void Awake() 
		{
			this.rootPanel = gameObject.GetComponent<RectTransform>();
		}
		
		public virtual void Show( IPopupData data )
		{
			Show(data, null);
		}
		
		public virtual void Show( IPopupData data, Func<string, bool> callback )
		{
			int acceptButton 	= 	1;	
			int cancelButton 	= 	2;
			
			if (this.titleLabel != null)
			{
				this.titleLabel.gameObject.SetActive(!string.IsNullOrEmpty(data.title));
				this.titleLabel.text 		= 	this._localization.Get(data.title);
			}

			if (this.acceptButton != null)
			{
				HDialogButton buttonSignal 	= 	this.acceptButton.GetComponent<HDialogButton>();
				buttonSignal.signalCallback	= 	callback;
				// Enum.Parse throws if the signal string is not a DIALOG_SIGNAL member name.
				buttonSignal.DialogSignal 	= 	(DIALOG_SIGNAL) Enum.Parse(typeof(DIALOG_SIGNAL), data.acceptButtonSignal);	
				
				// The accept timer starts only when an accept button exists, even if the bitmask
				// then hides that button.
				if (data.closeAt > 0)
				{
					StartCoroutine (WaitForClose (buttonSignal, data));
				}

				this.acceptButton.gameObject.SetActive((data.buttons & acceptButton) == acceptButton);

			}
			
			if (this.cancelButton != null)
			{
				HDialogButton buttonSignal 	= 	this.cancelButton.GetComponent<HDialogButton>();
				buttonSignal.signalCallback	= 	callback;
				buttonSignal.DialogSignal 	= 	(DIALOG_SIGNAL) Enum.Parse(typeof(DIALOG_SIGNAL), data.cancelButtonSignal);	
				
				this.cancelButton.gameObject.SetActive((data.buttons & cancelButton) == cancelButton);
			}
			
			// Auto-close applies only to popups without buttons; it waits closeAt seconds, which
			// may be zero.
			if (data.buttons == 0 && data.autoClose)
			{
				StartCoroutine(AutoClose(data));
			}
			
			if (this.messageLabel != null)
			{
				this.messageLabel.text 		= 	this._localization.Get (data.message);
			}

			// Needs ShowInVR, VR active at injection time, a camera service, a child Canvas, and a
			// main logic camera that implements IVRLogicCameraExtension; without all of them the
			// popup stays where it is.
			if (data.ShowInVR && _isVRActive && _cameraService != null)
			{
				Canvas canvas = GetComponentInChildren<Canvas>();

				if (canvas != null)
				{
					IVRLogicCameraExtension vrLogicCamera = _cameraService.MainLogicCamera as IVRLogicCameraExtension;

					if (vrLogicCamera != null)
					{
						canvas.worldCamera = vrLogicCamera.VRHudCamera;
						TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vrLogicCamera.HudPivot, transform);
					}
				}	
			}

			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firtSelectedObject);

		}
		
		IEnumerator WaitForClose(HDialogButton defaultSignalButton, IPopupData data)
		{
			// After the delay, a callback that returns true, or no callback at all, makes the GUI
			// service evaluate the accept signal; a false return leaves the popup open.
			yield return new WaitForSeconds (data.closeAt);
			
			if(defaultSignalButton.signalCallback != null)
			{
				if (defaultSignalButton.signalCallback(defaultSignalButton.DialogSignal.ToString()))
				{
					this.guiManager.EvaluatePopupSignal(data.acceptButtonSignal);
				}
			}
			else
			{
				this.guiManager.EvaluatePopupSignal(data.acceptButtonSignal);
			}
		}
		
		IEnumerator AutoClose(IPopupData data)
		{
			yield return new WaitForSeconds (data.closeAt);
			this.guiManager.CloseLastPopup();
		}

		public virtual void Close() {}

		public virtual void GoBack()
		{
			if (this.rootPanel != null)
			{
				var canvasGroup = this.rootPanel.GetComponent<CanvasGroup>();
				if ( canvasGroup != null) {
					canvasGroup.alpha = 0.2f;
				}
			}
		}

		public virtual void GoFront()
		{
			if (this.rootPanel != null)
			{
				var canvasGroup = this.rootPanel.GetComponent<CanvasGroup>();
				if ( canvasGroup != null) {
					canvasGroup.alpha = 1.0f;
				}
			}
		}
		
		public GameObject firtSelectedObject
		{ 
			// Prefers the accept button, then the cancel button, then the popup itself, even when
			// the chosen button is inactive.
			get 
			{ 
				if (acceptButton != null) 
					return acceptButton; 
				if (cancelButton != null) 
					return cancelButton; 
				
				return gameObject; 
			} 
		}
	}
}
