/*
 * A PlayMaker action that turns the vehicle's ignition key status into FSM events. Zenject
 * injection subscribes to vehicle readiness. Once the vehicle is ready, the ignition controller is
 * fetched from the main vehicle's interior, and each update fires the event that matches the
 * current status.
 */
using VehicleDynamics;

using HutongGames.PlayMaker;

using Zenject;


public class IgnitionStateAction : FsmStateAction
{

    IVehicleService _vehicleService;
    IIgnitionController _ignitionController;
    

    public FsmEvent Off;
    public FsmEvent Drive;
    public FsmEvent Ignite;

    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        _vehicleService.SubscribeVehicleReady(HandleOnVehicleReady);
    }

    public override void OnUpdate()
    {
        // Relies on HandleOnVehicleReady having already run, because _ignitionController is only
        // set there. Events left unassigned in the FSM are skipped.
        if (_ignitionController.KeyStatus == IgnitionState.Off && Off != null)
        {
            Fsm.Event(Off);
        }
        if (_ignitionController.KeyStatus == IgnitionState.Running && Drive != null)
        {
            Fsm.Event(Drive);
        }
        if (_ignitionController.KeyStatus == IgnitionState.Ignite && Ignite != null)
        {
            Fsm.Event(Ignite);
        }
    }
    
    void HandleOnVehicleReady()
    {
        _ignitionController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
    }
}
