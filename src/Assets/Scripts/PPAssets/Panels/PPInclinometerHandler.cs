/*
 * Turns the pitch and roll needles of an inclinometer from bus readings. InitializeComponent
 * destroys the panel when the main vehicle's UserVehiclePickup has activeInclinometer set to
 * false, and otherwise subscribes to the Pitching and Rolling keys. OnDisable removes those
 * subscriptions.
 */
using TellaDor.Socrates;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class PPInclinometerHandler : TruckPanelHandler
	{
		HDES_IG_InclinometerPanel _descInclinometerPanel;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            base.InitializeComponent(screen, descriptor);

			if(!hpo.MainVehicle.GetComponentInVehicle<UserVehiclePickup>().activeInclinometer)
			{ 
				Destroy(gameObject);
				return;
			}
			
			_descInclinometerPanel = (HDES_IG_InclinometerPanel)descriptor;
			SubscribeToBus();
			SetInitialValues();
		}

		private T GetValue<T>(DataBusKey id, T defaultValue) {
			DataBusObject dataBusObject;
			if (!databus.TryRead(id, out dataBusObject))
				return defaultValue;

			return (T)dataBusObject.Value;
		}
		private void SetInitialValues() {
		}

		private void SubscribeToBus() {
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.Pitching, SetPitching);
			databus.SubscribeOnChangeValue(DataBusKey.Rolling, SetRolling);
		}

		private void UnsubscribeToBus() {
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.Pitching, SetPitching);
			databus.UnsubscribeOnChangeValue(DataBusKey.Rolling, SetRolling);
		}

		private void SetPitching(DataBusObject dataBusObject) {
			var degrees = (float)dataBusObject.Value;

			// Readings are clamped to ±50 degrees and negated before the rotation about z. A
			// reading of 65 becomes 50 and gives a z angle of -50, and a reading of -20 gives 20.
			// SetRolling applies the same rule.
			if (degrees > 50)
				degrees = 50;
			else if (degrees < -50)
				degrees = -50;

			_descInclinometerPanel.Pitching.transform.rotation = Quaternion.Euler(0, 0, degrees * -1);
		}

		private void SetRolling(DataBusObject dataBusObject) {
			var degrees = (float)dataBusObject.Value;

			if (degrees > 50)
				degrees = 50;
			else if (degrees < -50)
				degrees = -50;

			_descInclinometerPanel.Rolling.rectTransform.rotation = Quaternion.Euler(0, 0, degrees * -1);
		}

		void OnDisable() {
			UnsubscribeToBus();
		}

	}
}
