/*
 * Cycles which child telemetry panel shows its data on each button press, once the main vehicle is
 * ready. Panels, including inactive ones, are collected when the vehicle becomes ready. The button
 * handler is removed on destroy with the same code 89 it was added with.
 */
using TellaDor.Services;
using Zenject;
using UnityEngine;

namespace VehicleDynamics 
{
    public class TelemetryGUIController : MonoBehaviour
    {
        private IVehicleService vehicleService;
        private IInputService inputService;

        private ExtendedTelemetryGUI[] telemetries;

        private int count;
        private int index;

        [Inject]
        private void Inject(IVehicleService vehicleService, IInputService inputService)
        {
            this.vehicleService = vehicleService;
            this.inputService = inputService;
        }

        private void Start()
        {
            // Starting at -1 makes the first press show panel 0.
            index = -1;
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            inputService.SubscribeButtonPressed(OnButtonPressed, 89);

            telemetries = GetComponentsInChildren<ExtendedTelemetryGUI>(true);
            count = telemetries.Length;
        }

        private void OnButtonPressed(InputEventData obj)
        {
            NextVehicle();
        }

        private void NextVehicle()
        {
            index++;
            // The cycle has count + 1 steps, and the last one hides all panels. With 3 panels,
            // presses give 0, 1, 2, none, then 0 again; with no panels, nothing is ever shown.
            index %= count + 1;

            foreach (var t in telemetries)
            {
                t.ShowData(false);
            }

            if (index < count)
            {
                telemetries[index].ShowData(true);
            }
        }

        private void OnDestroy()
        {
            if (inputService != null)
            {
                inputService.UnsubscribeButtonPressed(OnButtonPressed, 89);
            }
        }
    }
}
