/*
 * Collects a CPF entered through up to eleven digit widgets and passes it to two PlayMaker state
 * machines, one for login and one for the simulator, both built by a factory right after
 * injection. InitializeComponent registers the digit buttons. ShowComponent(object) supplies the
 * read event name, the FSM string variable to fill and the form title. HandleCPF then writes the
 * joined digits into the login FSM and sends the read event to both machines. CancelCPF sends the
 * descriptor's cancel event, and ResetCPF sets every digit back to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using HutongGames.PlayMaker;
using System;
using TellaDor.Services;
using TellaDor.HUD.DataObject;

namespace TellaDor.HUD {
	public class HCOM_CPFDigits : AbstractHComponent
    {
        [Inject]
        private IContextService _contextService;
        [Inject]
        private ProductFsmFactory _playmakerFSMGameObject;
        [Inject]
        private ILocalizationService _localization;

        protected string _fsmCpfReadEvent;

        protected string _fsmCpfCancelEvent;

        protected HDES_CPFDigits _descriptorCpfDigits;

        private string _cpfStringContainer;

        private PlayMakerFSM simulatorFsm;

        private PlayMakerFSM loginFsm;


        /// <summary>
        /// Runs as an injection method once the factory is injected, so both FSMs exist before any
        /// button handler can use them.
        /// </summary>
        [Inject]
        void ResolveDependencies()
        {
            this.simulatorFsm = _playmakerFSMGameObject.CreateSimulatorFsm().GetComponent<PlayMakerFSM>();
            this.loginFsm = _playmakerFSMGameObject.CreateLoginFsm().GetComponent<PlayMakerFSM>();
        }

        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor) {
			base.InitializeComponent (screen, descriptor);		
			_descriptorCpfDigits = descriptor as HDES_CPFDigits;
			_fsmCpfCancelEvent = _descriptorCpfDigits.CPFCancelReadEventName;

			// Looks for children Digit1/Button through Digit11/Button; a missing child, or one
			// without an HWidget, is skipped without error.
			for (int i = 1; i < 12; i++) {
				var buttonTransform = this.transform.Find ("Digit" + i + "/Button");
				if (buttonTransform != null) {
					HWidget button = buttonTransform.GetComponent <HWidget> ();
					
					if (button == null){
					} else {
						button.ParentComponent = this;
						hudElements.Add (button);	
					}
				}
			}
		}

		public void CancelCPF () {
			if(this.simulatorFsm != null && this.loginFsm != null){
                this.simulatorFsm.SendEvent(this._fsmCpfCancelEvent);
                this.loginFsm.SendEvent(this._fsmCpfCancelEvent);
            }
		}

		public void HandleCPF() {
			string cpf = GetCPF ();
			logger.Log ("CPF Confirmado");

			// Nothing is sent unless both FSMs exist. If the login FSM has no string variable with
			// the stored name, the read event is still sent, just without the value.
			if(simulatorFsm != null && loginFsm != null){
				FsmString cpfVariable = loginFsm.Fsm.Variables.FindFsmString(_cpfStringContainer);
				if (cpfVariable != null) {
					cpfVariable.Value = cpf;
				}

                // _fsmCpfReadEvent stays null until ShowComponent(object) has received screen
                // data, so that call must come first.
                simulatorFsm.SendEvent(this._fsmCpfReadEvent);
                loginFsm.SendEvent(this._fsmCpfReadEvent);
			}
		}

		/// <summary>
		/// Joins each digit widget's number in hudElements order, so digits 1, 2 and 3 give "123".
		/// The exact type test skips subclasses of HUD_E_CPFDigit, and a number above 9 would add
		/// more than one character.
		/// </summary>
		public string GetCPF () {
			string result = string.Empty;

			foreach (HWidget hudElement in hudElements) {
				Type t = hudElement.GetType ();
				if (t == typeof(HUD_E_CPFDigit)) {
					result += ((HUD_E_CPFDigit)hudElement).number.ToString ();
				}
			}

			return result;
		}

		public void ResetCPF () {
			logger.Log ("Reset CPF");
			foreach (HWidget hudElement in hudElements) {
				Type t = hudElement.GetType ();

				if (t == typeof(HUD_E_CPFDigit)) {
					((HUD_E_CPFDigit)hudElement).number = 0; 
				}
			}
		}

		public override void ShowComponent (object screenData) {
			// The direct cast throws InvalidCastException for any other type. Null passes the cast
			// and is skipped by the check, which leaves the earlier event name and variable in
			// place.
			CPFScreenData screenDataCPF = (CPFScreenData)screenData;

			if (screenDataCPF != null) {
                this._fsmCpfReadEvent = screenDataCPF.CpfReadFsmEventName;
                this._cpfStringContainer = screenDataCPF.CpfStringContainer;
                this._descriptorCpfDigits.formTitle.text = _localization.Get(screenDataCPF.IsStudent ? "hud_cpf_form_student" : "hud_cpf_form_instructor");
			}
		}

		public override void ShowComponent () {
		}
	}
}
