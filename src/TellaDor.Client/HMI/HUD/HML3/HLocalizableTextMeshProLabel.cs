/*
 * Localizes the sibling TextMeshProUGUI the same way, using its current text as the lookup key,
 * immediately or once the service is ready, with optional uppercasing.
 */
using UnityEngine;
using TMPro;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD {
	public class HLocalizableTextMeshProLabel : MonoBehaviour {

        public bool inAllCaps;

        private ILocalizationService _localizationService;
		private bool _subscribed;

		[Inject]
		private void Localize(ILocalizationService localizationService) {
			_localizationService = localizationService;
			if (_localizationService.IsServiceReady) {
				LocalizeLabel();
			} else {
				_localizationService.OnServiceReady += HandleLocalizationServiceReady;
				// Only the not-ready path subscribes, so only that path needs removal in
				// OnDestroy.
				_subscribed = true;
			}
		}
		
		private void HandleLocalizationServiceReady (IService service) {
			LocalizeLabel();
		}
		
		private void LocalizeLabel() {
			TextMeshProUGUI currentText = GetComponent<TextMeshProUGUI>();
		    // The text is overwritten in place, so a later call would use the translated string as
		    // the key.
		    currentText.text = inAllCaps ? _localizationService.Get(currentText.text).ToUpper() : _localizationService.Get(currentText.text);
		}
		
		private void OnDestroy() {
			if (_subscribed) {
				_localizationService.OnServiceReady -= HandleLocalizationServiceReady;
			}
		}
	}
}
