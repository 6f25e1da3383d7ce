/*
 * Turns cargo, spawn, fuel reserve, full-repair and wind events into EventHistoryLog entries and
 * passes each one to OnEvent. The constructor stores the services and then calls Init, which
 * subscribes the private handlers. Dispose removes the same handlers. Each handler builds its log
 * through a factory method that stamps the time manager's current time and fills a localized body.
 * The cargo entry is the only one built from live data: it sums the load weight of the main
 * vehicle and all trailers before formatting.
 */
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Vehicles;
using System;
using VehicleDynamics;

namespace TellaDor.EventLog {
    public class VehicleEventLogFactory : IEventFactory {
        private IVehicleService vehicleService;
        /// <summary>
        /// Holds the first vehicle's cargo found in Init, used only to subscribe and unsubscribe;
        /// CreateLoadChangeEvent queries the cargo components again on its own.
        /// </summary>
        private ICargo cargoQuery;

        private IPhysicEnvironmentService physicEnvironment;
        private ILocalizationService localization;
        private IInfractionService infractionService;
        private IFuelTank fuelTank;

        /// <summary>
        /// Receives every log built here; handlers build nothing unless this delegate passes the
        /// ObjectUtil.IsNotNull check.
        /// </summary>
        public event Action<EventHistoryLog> OnEvent;
        private SMKTimeManager _smkTimeManager;

        public VehicleEventLogFactory(ILocalizationService localization, IVehicleService vehicleService,
            SMKTimeManager smkTimeManager, IPhysicEnvironmentService physicEnvironment) {

            this.localization = localization;
            this.vehicleService = vehicleService;
            _smkTimeManager = smkTimeManager;
            this.physicEnvironment = physicEnvironment;

            // Init dereferences vehicleService.MainVehicle and physicEnvironment, so the
            // assignments above must run before it.
            Init();
        }

        public void Init() {
            // The break subscribes only to the first vehicle that exposes ICargo, so load changes
            // on later vehicles raise no event here.
            foreach (IUserVehicle item in vehicleService) {
                ICargo cargo = item.Dynamics.GetInteriorComponent<ICargo>();
                if (cargo != null) {
                    cargoQuery = cargo;
                    cargoQuery.OnLoadChanged += OnCargoChanged;
                    break;
                }
            }

            fuelTank = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFuelTank>();

            vehicleService.MainVehicle.BreakdownController.OnRepairedAll += this.OnRepairedAll;

            vehicleService.OnCompletedSpawn += OnCompletedSpawn;
            physicEnvironment.OnChangeWindDirection += OnChangeWindDirection;
            fuelTank.OnReserve += OnReserve;
        }

        public void Dispose() {
            // cargoQuery stays null when no vehicle had cargo during Init, so it is checked before
            // unsubscribing.
            if (cargoQuery != null) cargoQuery.OnLoadChanged -= OnCargoChanged;
            vehicleService.OnCompletedSpawn -= OnCompletedSpawn;
            physicEnvironment.OnChangeWindDirection -= OnChangeWindDirection;
            fuelTank.OnReserve -= OnReserve;
            vehicleService.MainVehicle.BreakdownController.OnRepairedAll -= this.OnRepairedAll;
        }

        private void OnChangeWindDirection(PhysicEnvironmentService.WindDirection direction) {
            if (ObjectUtil.IsNotNull(OnEvent)) {
                OnEvent(CreateWindDirectionChangedEvent(direction));
            }
        }

        private void OnCargoChanged() {
            if (ObjectUtil.IsNotNull(OnEvent)) {
                OnEvent(CreateLoadChangeEvent());
            }
        }

        private void OnCompletedSpawn() {
            if (ObjectUtil.IsNotNull(OnEvent)) {
                OnEvent(CreateSpawnEvent());
            }
        }

        private void OnReserve() {
            if (ObjectUtil.IsNotNull(OnEvent)) {
                OnEvent(CreateFuelLevelEvent());
            }
        }

        private void OnBusStopRequest(bool request) {
            if (ObjectUtil.IsNotNull(OnEvent)) {
                OnEvent(CreateBusStopEvent());
            }
        }

        private void OnDoorToggled(int num, Door door) {
        }

        private void OnRepairedAll() {
            if (ObjectUtil.IsNotNull(OnEvent)) {
                OnEvent(CreateAllBreakDownRepairedEvent());
            }
        }
        #region Factory Methods
        private EventHistoryLog CreateLoadChangeEvent() {
            // Builds the load-change entry with event id 7.
            EventHistoryLog evt = CreateEventHistoryLog(7);
            float fillLevel = 0f;
            float weight = 0;
            VehicleDynamics.Cargo.LoadPosition longPos = VehicleDynamics.Cargo.LoadPosition.Middle;
            VehicleDynamics.Cargo.LoadPosition latPos = VehicleDynamics.Cargo.LoadPosition.Middle;
            VehicleDynamics.Cargo.LoadPosition verPos = VehicleDynamics.Cargo.LoadPosition.Middle;

            // If the service is missing or not ready, the body is still formatted with weight 0,
            // fill level 0 and Middle on all three axes.
            if (ObjectUtil.IsNotNull(vehicleService) && vehicleService.IsServiceReady) {
                ICargo cargo = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
                if (cargo != null) {
                    weight += cargo.LoadWeight;
                    // Weight is summed and fill level keeps the largest value. Example: main cargo
                    // weight 1200 with fill 0.4 and one trailer with weight 800 and fill 0.7 give
                    // weight 2000 and fill 0.7.
                    fillLevel = (cargo.FillLevel() > fillLevel) ? cargo.FillLevel() : fillLevel;
                    // The three positions are overwritten and not combined, so the last trailer
                    // with cargo sets them, or the main vehicle if no trailer has cargo.
                    longPos = cargo.LongitudinalPosition;
                    latPos = cargo.LateralPosition;
                    verPos = cargo.VerticalPosition;
                }

                foreach (IUserVehicle trailer in vehicleService.Trailers) {
                    ICargo trailerCargos = trailer.Dynamics.GetInteriorComponent<ICargo>();
                    if (trailerCargos != null) {
                        weight += trailerCargos.LoadWeight;
                        fillLevel = (trailerCargos.FillLevel() > fillLevel) ? trailerCargos.FillLevel() : fillLevel;
                        longPos = trailerCargos.LongitudinalPosition;
                        latPos = trailerCargos.LateralPosition;
                        verPos = trailerCargos.VerticalPosition;
                    }
                }
            }

            // The localized "Cargo_Weight_Changed" template receives weight, fill level and the
            // longitudinal, lateral and vertical position texts as arguments 0 to 4.
            evt.Body = string.Format(localization.Get("Cargo_Weight_Changed"), weight, fillLevel, GetLocalizedLongitudinalPosition(longPos),
                GetLocalizedLateralPosition(latPos), GetLocalizedVerticalPosition(verPos));

            return evt;
        }

        private EventHistoryLog CreateEventHistoryLog(int eventId) {
            // Every entry built here is stamped with the time manager's current time.
            return new EventHistoryLog(eventId, _smkTimeManager.GetCurrentTime());
        }

        private string GetLocalizedLongitudinalPosition(VehicleDynamics.Cargo.LoadPosition loadPos) {
            // Unlike the lateral and vertical helpers, this one always keeps the "lon" axis, so
            // Middle yields the key "menu_load_distribution_lon_center".
            return GetLocalizedPosition(loadPos, "lon", new string[] { "back", "center", "front" });
        }

        private string GetLocalizedLateralPosition(VehicleDynamics.Cargo.LoadPosition loadPos) {
            // For Middle the axis is dropped, so lateral and vertical centers both resolve to the
            // shared key "menu_load_distribution_center".
            string axis = (loadPos == VehicleDynamics.Cargo.LoadPosition.Middle) ? string.Empty : "lat";
            return GetLocalizedPosition(loadPos, axis, new string[] { "left", "center", "right" });
        }

        private string GetLocalizedVerticalPosition(VehicleDynamics.Cargo.LoadPosition loadPos) {
            string axis = (loadPos == VehicleDynamics.Cargo.LoadPosition.Middle) ? string.Empty : "ver";
            return GetLocalizedPosition(loadPos, axis, new string[] { "bottom", "center", "top" });
        }

        /// <summary>
        /// Builds a localization key from the prefix, an optional axis and a position word:
        /// Inferior maps to positions[0], Middle to [1], Superior to [2]. Example: Superior with
        /// axis "lat" gives "menu_load_distribution_lat_right". Any other value leaves the word
        /// empty, so the key ends in "_".
        /// </summary>
        private string GetLocalizedPosition(VehicleDynamics.Cargo.LoadPosition loadPos, string axis, string[] positions) {
            string ini = "menu_load_distribution";
            string position = string.Empty;

            if (loadPos == VehicleDynamics.Cargo.LoadPosition.Middle) {
                position += positions[1];
            } else if (loadPos == VehicleDynamics.Cargo.LoadPosition.Inferior) {
                position += positions[0];
            } else if (loadPos == VehicleDynamics.Cargo.LoadPosition.Superior) {
                position += positions[2];
            }

            // An underscore is added only for a non-empty axis, so no double underscore appears
            // when the axis is dropped.
            axis = string.IsNullOrEmpty(axis) ? axis : "_" + axis;
            position = "_" + position;
            string locAppendix = ini + axis + position;

            return localization.Get(locAppendix);
        }

        private EventHistoryLog CreateSpawnEvent() {
            EventHistoryLog evt = CreateEventHistoryLog(100);
            // Body is the localized "Point" text followed directly by the ToString form of the
            // main vehicle's position.
            evt.Body = localization.Get("Point") + vehicleService.MainVehicle.Dynamics.VehicleTransform.Position.ToString();
            return evt;
        }

        private EventHistoryLog CreateFuelLevelEvent() {
            EventHistoryLog evt = CreateEventHistoryLog(112);
            evt.Body = localization.Get("lack_of_fuel");
            return evt;
        }

        private EventHistoryLog CreateBusStopEvent() {
            EventHistoryLog evt = CreateEventHistoryLog(107);
            evt.Body = localization.Get("bus_stop_request");
            return evt;
        }

        private EventHistoryLog CreateAllBreakDownRepairedEvent() {
            EventHistoryLog evt = CreateEventHistoryLog(26);
            evt.Body = localization.Get("vehicle_restored");
            return evt;
        }

        private EventHistoryLog CreateWindDirectionChangedEvent(PhysicEnvironmentService.WindDirection direction) {
            EventHistoryLog evt = CreateEventHistoryLog(253);
            // The direction is added by its enum name and is not localized.
            evt.Body = localization.Get("Locution_1518") + ": " + direction.ToString();
            return evt;
        }

        #endregion
    }
}
