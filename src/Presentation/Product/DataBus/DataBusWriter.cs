/*
 * Publishes the main vehicle's state onto the shared data bus every frame. Zenject injection runs
 * Init, which registers with the orchestrator and disables the component. InitializeInScene then
 * caches vehicle parts, hooks the infraction, breakdown and button events, builds the list of
 * per-component writers and re-enables the component, so Update only runs once that list exists.
 * Each frame Update writes speed, position, wipers, pitch, adherence and the break-door flag, then
 * calls every writer in list order. Event handlers write their payloads when their events arrive,
 * and FinalizeInScene undoes the subscriptions and disposes the writers.
 */
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Bus;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using TellaDor.Util;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Components;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Zenject;
using Debug = TellaDor.Util.Debug;

public class DataBusWriter : MonoBehaviour, IInitializeInScene, IFinalizeInScene
{
	[Inject]
	private IDataBusService bus;
	[Inject]
	private IInputService input;
	[Inject]
	private IVehicleService vehicleService;
	[Inject]
	private IVehicleLightsController lightController;
	[Inject]
	private IVehicleWiperManager _wiperManager;
    [Inject]
    private IInfractionService infractionService;
    [Inject]
    private IVehicleWiperManager vehiclewiper;
	[Inject]
	private IOrchestrator orchestrator;
	[Inject]
	private ITrafficService trafficService;
	[Inject]
	private IConfiguration configurationService;

	[InjectOptional]
	private IDeformableMeshesOperationsService miningOperationService;
	[InjectOptional]
	private IPassengersService passengersService;    
    [Inject]
	private IContextService contextService;
	[Inject]
	private ISimulatorModes simulatorModes;

	/// <summary>
	/// Vehicle parts cached by InitializeInScene; Update, Pitch and Adherence read them without
	/// asking the vehicle service again.
	/// </summary>
	private IVehicle vehicleQuery;
	private IEngine engine;
	private IBreakdownController breakdownController;
	private bool[] doorsState;
	/// <summary>
	/// Stays null when the main vehicle's dynamics object is not a Vehicle, and Pitch and Adherence
	/// then return 0.
	/// </summary>
	private VehiclePhysics.VehicleBase vehicleBase;
	private IWheels wheels;
	/// <summary>
	/// Input action ids for the three buttons handled here; the same id must be passed to subscribe
	/// and to unsubscribe, or the handler stays registered.
	/// </summary>
	private const int actionBreakDoor = 178;
	private const int actionRestore = 198;
	private const int actionBelt = 32;

    /// <summary>
    /// _isBreakDoor records a break-door press since the last restore; _isBreakDoorDataBus records
    /// whether the button handler already wrote true while the engine ran. Update uses both to
    /// decide what to write each frame.
    /// </summary>
    private bool _isBreakDoor;
    private bool _isBreakDoorDataBus;
    
    /// <summary>
    /// Null before InitializeInScene and after FinalizeInScene; Update indexes it without a check,
    /// so the component must stay disabled while it is null.
    /// </summary>
    private List<IBusWriter> writers;

	[Inject]
	private void Init()
	{
		SubscribeToFlow(orchestrator);
		enabled = false;
	}
	public void SubscribeToFlow(IOrchestrator orchestrator)
	{
		orchestrator.SubscribeInitializeInScene(this);
		orchestrator.SubscribeFinalizeInScene(this);
	}
	public void InitializeInScene()
	{
		infractionService.SubscribeAnyInfraction(OnInfraction);
		input.SubscribeButtonPressed(BreakDoorEvent, actionBreakDoor);
		input.SubscribeButtonPressed(RestoreAllEvent, actionRestore);
		input.SubscribeButtonPressed(SeatBeltEngaged, actionBelt);

		// Every later lookup in this method and in CreateWriters goes through this object, so it
		// must be set before CreateWriters runs.
		vehicleQuery = vehicleService.MainVehicle.Dynamics;

		engine = vehicleQuery.GetInteriorComponent<IEngine>();

        Vehicle vehicle = vehicleQuery as Vehicle;
        
        vehicleBase = vehicle != null ? vehicle.VehicleBase : null;

        wheels = vehicleQuery.GetInteriorComponent<IWheels>();

        breakdownController = vehicleService.MainVehicle.BreakdownController;
        // Breakdown and repair share one handler and one bus key; a reader can tell them apart
        // only from the Breakdown payload.
        breakdownController.OnBrokendown += OnVehicleBreakdown;
        breakdownController.OnRepaired += OnVehicleBreakdown;

        bus.Write(DataBusKey.VehicleStaticInfo, vehicleService.StaticInfo);        
        
		CreateWriters();

		// Enabled last, after every cached field and the writer list are in place.
		enabled = true;
	}

	private void SeatBeltEngaged(InputEventData obj)
	{
		// Writes whatever GetButton reports at the moment of the event.
		var setted = obj.GetButton();
		bus.Write(DataBusKey.Belt, setted);
	}

	private void CreateWriters()
	{
		// Update calls the writers in this list order, so if two writers wrote the same key, the
		// later one's value would be the one left on the bus.
		writers = new List<IBusWriter>();

		AddWriter(ComponentWriter<IEngine, EngineWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IBulldozer, BulldozerWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IGearbox, GearboxWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IKickstand, KickstandWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IFuelTank, FuelTankWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IFifthWheel, FifthWheelWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IGearPreselector, GearPreselectorWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IAids, AidsWriter>.Create(bus, vehicleQuery));
		AddWriter(DoorsWriter.Create(bus, vehicleService));
		AddWriter(ComponentWriter<ISensorController, SensorControllerWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<ISnowPlow, SnowPlowWriter>.Create(bus, vehicleQuery));
		AddWriter(VehicleInputWriter.Create(bus, vehicleService, input));
		if (!simulatorModes.IsInstructorMode()) // the instructor's bus holds the trainee's lights, which FogManagerPI writes, not its own vehicle's
			AddWriter(LightsWriter.Create(bus, lightController));
		AddWriter(ComponentWriter<ISpeedControlDevice, SpeedControlDeviceWriter>.Create(bus, vehicleQuery));
		AddWriter(ExtendedLightsWriter.Create(bus, vehicleService, lightController));

		AddWriter(SceneryCargoManagerWriter.Create(bus, miningOperationService));
		AddWriter(ComponentWriter<ICargo, CargoWriter>.CreateWithFirstFound(bus, vehicleService));

		AddWriter(ComponentWriter<IDumper, DumperWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IInclinometer, InclinometerWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<ITransfer, TransferWriter>.Create(bus, vehicleQuery));

		AddWriter(ComponentWriter<IWheelLoader, WheelLoaderWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IStabilizers, StabilizersWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IExcavator, ExcavatorWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IRipper, RipperWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IMachineryBlade, MachineryBladeWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IBackhoeLoader, BackhoeLoaderWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IFork, ForkControllerWriter>.Create(bus, vehicleQuery));

		AddWriter(ComponentWriter<IDragForce, WindWriter>.Create(bus, vehicleQuery));

		AddWriter(TrafficWriter.Create(bus, trafficService, configurationService, contextService));
		AddWriter(PassengersWriter.Create(bus, passengersService));

		AddWriter(ComponentWriter<IRampControl, RampWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IBrakes, BrakesWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<ILifter, AGXForkWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IInchingPedal, InchingPedalWriter>.Create(bus, vehicleQuery));

		AddWriter(ComponentWriter<IDeadMan, DeadmanPedalWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IExtendedBrakes, ExtendedBrakesWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IIgnitionController, IgnitionWriter>.Create(bus, vehicleQuery));

		AddWriter(ComponentWriter<IRabbitTurtleControl, RabbitTurtleModeWriterOneSignal>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<ILiftAGXSensorController, LiftAGXSensorWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IRigidFrameHaulerBrakes, RigidFrameHaulerBrakesWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<ITracks, TracksWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IExcavatorLoader, ExcavatorLoaderWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IAutoSpeedMode, AutoSpeedModeWriter>.Create(bus, vehicleQuery));
		AddWriter(ComponentWriter<IHydraulicRPMControl, HydraulicRPMControlWriter>.Create(bus, vehicleQuery));
	}

	private void AddWriter(IBusWriter writer)
	{
		// Null results are dropped, so a factory that returns null adds nothing and Update and
		// DisposeWriters never meet a null entry.
		if (writer!= null)
		{
			writers.Add(writer);
		}
	}
	public void FinalizeInScene()
	{
		// Returns when InitializeInScene never ran or this method already ran, since writers is
		// only non-null between the two; the unsubscribes below rely on breakdownController, which
		// initialization sets.
		if (writers == null) return;
		infractionService.UnSubscribeAnyInfraction(OnInfraction);
		breakdownController.OnBrokendown -= OnVehicleBreakdown;
        breakdownController.OnRepaired -= OnVehicleBreakdown;
        input.UnsubscribeButtonPressed(BreakDoorEvent, actionBreakDoor);
		input.UnsubscribeButtonPressed(RestoreAllEvent, actionRestore);
		input.UnsubscribeButtonPressed(SeatBeltEngaged, actionBelt);

		DisposeWriters();
		enabled = false;
	}
	private void Update()
	{
		// These keys are written every frame, so on-write subscribers on the bus fire each frame,
		// while on-change subscribers fire only when the value differs.
		bus.Write(DataBusKey.Velocity, vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour());
		bus.Write(DataBusKey.UserPosition, vehicleQuery.VehicleTransform.Position);
		bus.Write(DataBusKey.WiperStatus, _wiperManager.GetWiperStatus()); 
        bus.Write(DataBusKey.Wipers, vehiclewiper.GetWiperStatus());

        bus.Write(DataBusKey.Inclination, Pitch());
        bus.Write(DataBusKey.Adherence, Adherence());

		if (engine != null)
        {
			// Applies only to vehicles with an engine. While the engine runs and a press is
			// pending that the handler did not publish (the engine was off at the press), true is
			// written. The flag is not set here, so this repeats every frame until restore. When
			// the engine stops with a press pending, false is written each frame, and after a
			// restart the first branch writes true again.
			if (engine.IsWorking() && _isBreakDoor && !_isBreakDoorDataBus)
            {
                bus.Write(DataBusKey.BreakDoor, _isBreakDoor);
            }
			else if (!engine.IsWorking() && _isBreakDoor)
			{
				_isBreakDoorDataBus = false;
				bus.Write(DataBusKey.BreakDoor, _isBreakDoorDataBus);
			}
        }

        for (int i = 0; i < writers.Count; i++)
		{
			writers[i].Write();
		}
	}

	private void BreakDoorEvent(InputEventData inputEventData)
	{
		// The press is remembered even with the engine off; Update publishes it once the engine
		// runs.
		_isBreakDoor = true;
		if(engine != null && engine.IsWorking())
        {
			_isBreakDoorDataBus = true;
			bus.Write(DataBusKey.BreakDoor, _isBreakDoorDataBus);
		}
		
    }

    /// <summary>
    /// Turns the x Euler angle, which Unity reports between 0 and 360, into a signed value and
    /// flips its sign. For example 350 becomes -10 and is returned as 10, while 20 is returned as
    /// -20.
    /// </summary>
    private float Pitch()
    {
        if (vehicleBase == null)
            return 0;

        float pitch = vehicleBase.transform.rotation.eulerAngles.x;

        if (pitch > 180)
        {
            pitch -= 360;
            return pitch *= -1;
        }
        else if (pitch < -90)
            pitch = -90;

        return pitch *= -1;
    }

    /// <summary>
    /// Averages ground grip over vehicleBase.wheelCount, counting a wheel with no ground material
    /// as 0. For example four wheels, three with grips 1, 1 and 0.5 and one without a material,
    /// give 2.5 / 4 = 0.625.
    /// </summary>
    private float Adherence()
    {
        if (vehicleBase == null)
            return 0;

        float adherence = 0;
        foreach (var ws in wheels.WheelStates())
        {
            if (ObjectUtil.IsNotNull(ws.groundMaterial))
                adherence += ws.groundMaterial.grip;
        }

        return adherence / vehicleBase.wheelCount;
    }

    private void RestoreAllEvent(InputEventData inputEventData)
	{
        // Clears both flags, so neither branch in Update writes the flag until the next press, and
        // publishes false at once.
        _isBreakDoor = false;
        _isBreakDoorDataBus = false;
        bus.Write(DataBusKey.BreakDoor, _isBreakDoorDataBus);
	}

	private void OnInfraction(InfractionEventData obj)
	{
		bus.Write(DataBusKey.Infraction, obj);
	}

	private void OnVehicleBreakdown(Breakdown obj)
	{
		bus.Write(DataBusKey.Breakdown, obj);
	}

	private void DisposeWriters()
	{
		// Each writer is disposed before the list is dropped; setting writers to null is what
		// makes a second FinalizeInScene return early.
		for (int i = 0; i < writers.Count; i++)
		{
			writers[i].Dispose();
		}
		writers.Clear();
		writers = null;
	}
}
