/*
 * Reports when a vehicle is ready to use, which depends only on its cargo. Initialize marks it
 * ready at once if the settings have no cargo; otherwise it waits for the cargo's first
 * load-change event. SetReady sets IsReady and calls the optional callback.
 */
using System;
using VehicleDynamics;

namespace TellaDor.Vehicles
{
    public class VehicleReadyHelper
    {
        private ICargo cargo;
        private Action readyCallback;
        private const int CARGO_READY_COUNT = 1;
        /// <summary>
        /// Never reset and compared with ==, so only the first load-change event on this instance
        /// calls SetReady; later events only push the count past 1.
        /// </summary>
        private int cargoReadyCount;
        public bool IsReady { get; private set; }

        public VehicleReadyHelper()
        {
            IsReady = false;
        }

        public void Initialize(SerializedSettings settings, IVehicle vehicle, Action callback)
        {
            // Fetches the cargo from the vehicle's interior components and forwards it.
            Initialize(settings, vehicle.GetInteriorComponent<ICargo>(), callback);
        }

        public void Initialize(SerializedSettings settings, ICargo cargoQuery, Action callback)
        {
            IsReady = false;
            cargo = cargoQuery;
            readyCallback = callback;

            if (!settings.CargoSettings.hasCargo)
            {
                // Without cargo the callback runs synchronously inside Initialize, before it
                // returns.
                SetReady();
                return;
            }

            // Waits for the first load change; the handler stays subscribed after readiness.
            cargo.OnLoadChanged += OnLoadChanged;
        }

        private void OnLoadChanged()
        {
            cargoReadyCount++;
            if (cargoReadyCount == CARGO_READY_COUNT)
            {
                SetReady();
            }
        }

        void SetReady()
        {
            IsReady = true;
            // A null callback is allowed; only IsReady changes then.
            if (readyCallback != null)
            {
                readyCallback();
            }
        }
    }
}
