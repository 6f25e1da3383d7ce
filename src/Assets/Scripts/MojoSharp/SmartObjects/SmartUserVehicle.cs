/*
 * Runs the OnStall and OnHit scripts for the main user vehicle. Start hooks into the vehicle
 * service, either at once if it is ready or through its OnServiceReady event, to fetch the engine,
 * input, gearbox and rigidbody components and listen for collisions. When the orchestrator reports
 * load complete, a coroutine polls every 0.1 seconds in simulation mode and runs OnStall on each
 * change from not stalled to stalled. Hard collisions run OnHit.
 */
using System.Collections;
using MojoSharp.SmartObjects.Attributes;
using TellaDor.Services;
using Zenject;

namespace MojoSharp.SmartObjects
{
    public class SmartUserVehicle : SmartObject
    {

        #region Signals

        [SmartMethod("Method Executed On User Vehicle Stalled")]
        public void OnStall()
        {
            Execute("OnStall");
        }
        
        [SmartMethod("Method Executed On User Vehicle Hitted")]
        public void OnHit()
        {
            Execute("OnHit");
        }
        #endregion

        [Inject] private VehicleDynamics.IVehicleService vehicleService;
        
        [Inject] private IOrchestrator orchestrator;
        
        [Inject] private TellaDor.SimulatorModes.ISimulatorModes simMode;
        
        private VehicleDynamics.IEngine engine;
        private VehicleDynamics.IVehicleInput input;
        private VehicleDynamics.IGearbox gearbox;

        private VehicleDynamics.IVehicleRigidbody rigidBody = null;

        private bool prevStalledStatus;

        public override void Start()
        {
            base.Start();

            if (vehicleService.IsServiceReady)
            {
                // Passing null tells Initialize there is no event to unsubscribe from.
                Initialize(null);
            }
            else
            {
                vehicleService.OnServiceReady += Initialize;
            }
            
            orchestrator.OnLoadComplete += OnLoadComplete;
        }

        private void OnLoadComplete()
        {
            // The coroutine reads engine, input and gearbox, so Initialize must have run before
            // load completes.
            StartCoroutine(CheckStalled());
        }

        private void Initialize(IService service)
        {
            if (service != null)
            {
                // Unsubscribing here fetches the components and attaches the collision handler
                // only once.
                service.OnServiceReady -= Initialize;
            }
            
            engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();
            input = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
            gearbox = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IGearbox>();
            
            rigidBody = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleRigidbody>();
            rigidBody.OnVehicleCollision += OnCollision;
        }
        
        private void OnCollision(VehicleDynamics.CollisionData data)
        {
            if (data.Type == VehicleDynamics.CollisionData.CollisionType.Hard)
            {
                OnHit();
            }
        }
        
        private IEnumerator CheckStalled()
        {
            if (!simMode.IsSimulationMode())
            {
                // Outside simulation mode the coroutine ends at once and OnStall never runs.
                yield break;
            }
            
            var waitTime = new UnityEngine.WaitForSeconds(0.1f);
            
            while (true)
            {
                // prevStalledStatus starts false, so a vehicle already stalled at the first check
                // runs OnStall once; staying stalled does not repeat it, and recovering only
                // updates the flag.
                if (IsStalled() != prevStalledStatus)
                {
                    prevStalledStatus = IsStalled();
                    
                    if (IsStalled())
                    {
                        OnStall();
                    }
                }
                
                yield return waitTime;
            }
        }

        private bool IsStalled()
        {
            return engine.IsStalled() && input.KeyState() != 1 && gearbox.Gear() != 0;
        }

        private void OnDestroy()
        {
            StopAllCoroutines();

            // rigidBody stays null if the service never became ready, and then there is no handler
            // to remove.
            if (rigidBody == null)
            {
                return;
            }
            
            rigidBody.OnVehicleCollision -= OnCollision;
        }

    }
}
