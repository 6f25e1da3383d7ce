/*
 * Keeps the exercise's modified parameter dictionary in step with the live simulation: the cargo's
 * fill level, load position and viscosity, and the wind direction. Zenject calls Init with four
 * services. For the vehicle service and the physics environment service, Init hooks up at once if
 * the service is ready, or else waits for its OnServiceReady event. Updates only overwrite keys
 * that ModifiedExerciseParameteres already holds, so values the exercise never declared are never
 * added. Values are stored as strings: the fill level is formatted with two decimals, and the
 * other cargo values are converted by the configuration parser service.
 */
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    public class ContextManagerScene
    {
        // --------------------------------------------------------------------------------------------| Service

        IContextService contextService;
        IVehicleService vehicleService;
        IVehicleConfigurationParserService vehicelConfigurationParserService;
        IPhysicEnvironmentService physicEnvironmentService;

        // --------------------------------------------------------------------------------------------| Field

        private ICargo cargo;

        // --------------------------------------------------------------------------------------------| Method

        #region Unity Start:

        [Inject]
        private void Init(
                IContextService context,
                IVehicleService vehicle,
                IPhysicEnvironmentService physicEnvironment,
                IVehicleConfigurationParserService vehicleConfigurationParser
            )
        {
            contextService = context;
            vehicleService = vehicle;
            vehicelConfigurationParserService = vehicleConfigurationParser;
            physicEnvironmentService = physicEnvironment;

            // A service that is already ready will not raise OnServiceReady again, so waiting on
            // the event here would never attach the cargo handler.
            if (vehicleService.IsServiceReady)
            {
                SubscribeToVehicleReady();
            }
            else
            {
                vehicleService.OnServiceReady += OnServiceReady;
            }

            // Same choice for the physics environment: subscribe to wind changes now, or defer
            // until that service reports ready.
            if (physicEnvironmentService.IsServiceReady)
            {
                SubscribeToChangesWindDirection();
            }
            else
            {
                physicEnvironmentService.OnServiceReady += OnWindServiceReady;
            }
        }

        #endregion

        #region Callback wind:

        /// <summary>
        /// Stores the display name of the new direction only when the exercise already defines
        /// WIND_DIRECTION; otherwise the change is ignored.
        /// </summary>
        private void OnChangeWindDirection(PhysicEnvironmentService.WindDirection direction)
        {
            if (contextService.ModifiedExerciseParameteres.ContainsKey("WIND_DIRECTION"))
            {
                contextService.ModifiedExerciseParameteres["WIND_DIRECTION"] = physicEnvironmentService.GetWindDirectionName(direction);
            }
        }

        #endregion

        #region Service ready:

        private void OnWindServiceReady(IService service)
        {
            // Detaching before subscribing means this setup runs at most once, even if the service
            // signals readiness again.
            physicEnvironmentService.OnServiceReady -= OnWindServiceReady;
            SubscribeToChangesWindDirection();
        }

        private void OnServiceReady(IService service)
        {
            // Removing the handler first keeps SubscribeToVehicleReady from running twice, which
            // would attach OnLoadChanged twice.
            vehicleService.OnServiceReady -= OnServiceReady;
            
            SubscribeToVehicleReady();
        }

        #endregion

        #region Utilities subscribe:

        private void SubscribeToChangesWindDirection()
        {
            physicEnvironmentService.OnServiceReady -= OnServiceReady;
            physicEnvironmentService.OnChangeWindDirection += OnChangeWindDirection;
        }

        private void SubscribeToVehicleReady()
        {

            // Looks up the cargo component inside the main vehicle; a vehicle without one leaves
            // cargo null, and no load values are ever updated.
            cargo = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICargo>();

            if (cargo != null)
            {
                cargo.OnLoadChanged += OnLoadChanged;
            }
        }


        /// <summary>
        /// Any cargo change refreshes all five load entries, not only the value that changed.
        /// </summary>
        private void OnLoadChanged()
        {
            UpdateLoad();
        }

        /// <summary>
        /// Each key is checked on its own, so an exercise that declares only WEIGHT_CHARGE gets
        /// only that entry refreshed; for example, a fill level of 0.5 is written as 0.50.
        /// </summary>
        private void UpdateLoad()
        {
            if (contextService.ModifiedExerciseParameteres.ContainsKey("WEIGHT_CHARGE"))
            {
                contextService.ModifiedExerciseParameteres["WEIGHT_CHARGE"] = cargo.FillLevel().ToString("0.00");
            }

            if (contextService.ModifiedExerciseParameteres.ContainsKey("POSITION_CHARGE"))
            {
                contextService.ModifiedExerciseParameteres["POSITION_CHARGE"] =
                    vehicelConfigurationParserService.ParseLongitudinalLoadFromDynamicsToMenu(cargo.LongitudinalPosition);
            }

            if (contextService.ModifiedExerciseParameteres.ContainsKey("LAT_POSITION_CHARGE"))
            {
                contextService.ModifiedExerciseParameteres["LAT_POSITION_CHARGE"] =
                    vehicelConfigurationParserService.ParseLateralLoadFromDynamicsToMenu(cargo.LateralPosition);
            }

            if (contextService.ModifiedExerciseParameteres.ContainsKey("VERT_POSITION_CHARGE"))
            {
                contextService.ModifiedExerciseParameteres["VERT_POSITION_CHARGE"] =
                    vehicelConfigurationParserService.ParseVerticalLoadFromDynamicsToMenu(cargo.VerticalPosition);
            }

            if (contextService.ModifiedExerciseParameteres.ContainsKey("CHARGE_VISCOSITY"))
            {
                contextService.ModifiedExerciseParameteres["CHARGE_VISCOSITY"] =
                    vehicelConfigurationParserService.ParseViscosityLevelFromDynamicsToMenu(cargo.Viscosity);
            }
        }

        #endregion
    }
}
