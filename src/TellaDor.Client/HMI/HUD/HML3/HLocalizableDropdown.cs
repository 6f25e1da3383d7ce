/*
 * Replaces each option text of the sibling Dropdown with its localized string, using the current
 * text as the lookup key, either right at injection or once the localization service reports
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD {
	public class HLocalizableDropdown : MonoBehaviour {

        public bool inAllCaps;

        private ILocalizationService _localizationService;
        private bool _subscribed;


        [Inject]
        private void Localize(ILocalizationService localizationService) {
	        _localizationService = localizationService;
			if (_localizationService.IsServiceReady) {
				LocalizeDropdown();
			} else {
				_localizationService.OnServiceReady += HandleLocalizationServiceReady;
				// Records the subscription so that OnDestroy removes the handler only when it was
				// added.
				_subscribed = true;
			}
	    }
		
		private void HandleLocalizationServiceReady (IService service) {
			LocalizeDropdown();
		}

		private void LocalizeDropdown() {
			// Each call feeds the current option text back in as the key, so running it a second
			// time would look up already translated text.
			foreach (Dropdown.OptionData optionData in GetComponent<Dropdown>().options)
			{
                if (inAllCaps)
                    optionData.text = _localizationService.Get(optionData.text).ToUpper();
                else
				    optionData.text = _localizationService.Get(optionData.text);
			}
		}
		
		private void OnDestroy() {
			if (_subscribed) {
				_localizationService.OnServiceReady -= HandleLocalizationServiceReady;
            }
		}

	}
}
