using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;
using StandInEngine = UnityEngine.StandIn.Engine;
using static Host.Fields;

namespace Host
{
    /// <summary>
    /// The trainee's controls on the vehicle prefabs that <see cref="VehiclePrefabs"/> built: the input hosts on each
    /// root (<see cref="EveryInputController"/>, and the hosts of a kind's own modules) with the modules that the kind
    /// uses switched on, as the prefab's author would have ticked them. A module reads the interior component of its
    /// kind, so only the modules whose component the vehicle has are on. The rider's camera pivot of the motorbike rolls
    /// with the lean, and the car's cockpit has the piece of each variant of the product.
    /// </summary>
    public static class VehicleInputPrefabs
    {
        public static void Build(VehiclePiecesCollection collection)
        {
            var kinds = new Dictionary<string, Action<MotorVehiclePieceCollection>>
            {
                { "Actros", Truck }, { "Leon", Car }, { "Citaro", Bus }, { "Hilux", Pickup }, { "LindeH30", Forklift },
                { "Cat950M", WheelLoader }, { "Cat432F", BackhoeLoader }, { "EX5500", Excavator }, { "D6", Dozer },
                { "EH5000", Hauler }, { "TgsSnowPlow", SnowPlough }, { "BW213", Steamroller }, { "CB500", Motorcycle }, { "DRF450", ReachStacker },
            };

            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                foreach (var pieces in collection.MotorVehicles)
                {
                    kinds[pieces.name](pieces);
                }

                foreach (var trailer in collection.Trailers)
                {
                    SemiTrailer(trailer.rootPrefab.prefab);
                }
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }
        }

        #region Vehicle kinds

        /// <summary>The truck: the road controls and the retarder lever (its semi-trailer has its own).</summary>
        private static void Truck(MotorVehiclePieceCollection pieces)
        {
            var input = Road(pieces.rootPrefab.prefab);
            Retarder(input.brakesInput);
        }

        /// <summary>The car: the road controls; its cockpit has the steering wheel of each variant of the product (with
        /// the OYD option or without), shown as the product has it.</summary>
        private static void Car(MotorVehiclePieceCollection pieces)
        {
            Road(pieces.rootPrefab.prefab);
            foreach (var (name, oyd) in new[] { ("SteeringWheel", false), ("SteeringWheelOYD", true) })
            {
                var wheel = new GameObject(name);
                wheel.transform.SetParent(pieces.model3DPrefab.prefab.transform, false);
                wheel.transform.localPosition = new Vector3(-0.4f, 1.0f, 0.6f);
                Set(wheel.AddComponent<InterchangeablePiece>(), "_availableOYD", oyd);
            }
        }

        /// <summary>The bus: the truck's controls and the passenger doors, whose second button also works the ramp.</summary>
        private static void Bus(MotorVehiclePieceCollection pieces)
        {
            var root = pieces.rootPrefab.prefab;
            Retarder(Road(root).brakesInput);
            On(root.AddComponent<MotorVehicleInput>().doorsWithramp);
        }

        /// <summary>The pickup: the road controls and its 4x4 transfer, differential lock and chains.</summary>
        private static void Pickup(MotorVehiclePieceCollection pieces)
        {
            var root = pieces.rootPrefab.prefab;
            Road(root);
            On(root.AddComponent<PickupInput>().pickup4x4Input);
        }

        /// <summary>The forklift: the road controls, its fork levers, the inching pedal and the dead man's pedal.</summary>
        private static void Forklift(MotorVehiclePieceCollection pieces)
        {
            var root = pieces.rootPrefab.prefab;
            Road(root);
#pragma warning disable 618 // ForkInput drives the IFork that the forklift's fork piece is.
            On(root.AddComponent<ForkliftInput>().forkInput);
#pragma warning restore 618
            Set(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[] { On(new InchingPedalComponentInput()), On(new DeadManComponentInput()) });
        }

        /// <summary>The reach stacker: the road controls and its spreader's lift and tilt levers (the forklift's).</summary>
        private static void ReachStacker(MotorVehiclePieceCollection pieces)
        {
            var root = pieces.rootPrefab.prefab;
            Road(root);
            On(root.AddComponent<ReachStackerInput>().spreaderInput);
        }

        /// <summary>The wheel loader: pedal or hand throttle, the road controls and the loader's boom and bucket.</summary>
        private static void WheelLoader(MotorVehiclePieceCollection pieces)
        {
            var input = Road(pieces.rootPrefab.prefab, twoThrottles: true);
            On(input.wheelLoaderInput);
        }

        /// <summary>The backhoe loader: the wheel loader's controls, the back excavator arm, the seat it is worked from
        /// and the stabilizers.</summary>
        private static void BackhoeLoader(MotorVehiclePieceCollection pieces)
        {
            var input = Road(pieces.rootPrefab.prefab, twoThrottles: true);
            On(input.wheelLoaderInput);
            On(input.excavatorInput);
            On(input.backhoeLoaderInput);
            On(input.stabilizersInput);
        }

        /// <summary>The mining excavator: its ignition (started with the sticks blocked), arm, tracks (one joystick),
        /// power modes and hand accelerator, rabbit/turtle speed and the breakdowns.</summary>
        private static void Excavator(MotorVehiclePieceCollection pieces)
        {
            var input = pieces.rootPrefab.prefab.AddComponent<EveryInputController>();
            On(input.hydraulicExcavatorIgnitionInput);
            On(input.excavatorLoaderInput);
            SingleJoystick(On(input.tracksInput));
            On(input.hydraulicRpmModeInput);
            On(input.rabbitTurtleInput);
            Breakdowns(input.breakdownInput, true);
        }

        /// <summary>The dozer: the key, the tracks (one joystick), the blade and the ripper, and its own module: the hand
        /// accelerator (its idle control), the decelerator, the brakes and the gears.</summary>
        private static void Dozer(MotorVehiclePieceCollection pieces)
        {
            var root = pieces.rootPrefab.prefab;
            var input = root.AddComponent<MachineryInput>();
            On(input.ignitionInput);
            SingleJoystick(On(input.tracksInput));
            On(input.machineryBladeInput);
            On(input.ripperInput);
            Set(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[] { On(new BulldozerInput()) });
        }

        /// <summary>The mining hauler: the road controls without aids or clutch, its own brakes, the dump body, the
        /// safety speed limiter and the auto speed modes.</summary>
        private static void Hauler(MotorVehiclePieceCollection pieces)
        {
            var input = pieces.rootPrefab.prefab.AddComponent<EveryInputController>();
            On(input.steeringWheelInput);
            Axis(input.axisInput, RewiredActions.Vehicle_Throttle, InputData.Throttle);
            Gears(input.gearInput);
            On(input.vehicleKeyInput);
            Breakdowns(input.breakdownInput, true);
            On(input.rigidFrameHaulerBrakes).serviceBrakeID = RewiredActions.Vehicle_Brake;
            On(input.rigidFrameHaulerInput);
            On(input.safetySpeedLimiterInput);
            On(input.autoSpeedMode);
        }

        /// <summary>The snow plough: the truck's controls, its blades and the salt spreader.</summary>
        private static void SnowPlough(MotorVehiclePieceCollection pieces)
        {
            var input = Road(pieces.rootPrefab.prefab);
            Retarder(input.brakesInput);
            On(input.snowPlowInput);
        }

        private static void Steamroller(MotorVehiclePieceCollection pieces)
        {
            Road(pieces.rootPrefab.prefab);
        }

        /// <summary>The motorbike: twist grip, clutch lever, sequential gears, both brakes, key with its kill switch and
        /// kickstand, lean, kickstand, push manoeuvre and falling off; its rider's camera pivot rolls with the lean.</summary>
        private static void Motorcycle(MotorVehiclePieceCollection pieces)
        {
            var input = pieces.rootPrefab.prefab.AddComponent<MotorcycleInput>();
            Axis(input.steeringWheel, RewiredActions.Vehicle_Wheel, InputData.Steering);
            Axis(input.throttle, RewiredActions.Vehicle_Throttle, InputData.Throttle);
            Axis(input.clutch, RewiredActions.Vehicle_Clutch, InputData.Clutch);
            On(input.ignition);
            On(input.geabox);
            Axis(input.frontBrake, RewiredActions.Motorcycle_FrontBrake, InputData.Brake);
            Axis(input.rearBrake, RewiredActions.Motorcycle_RearBrake, InputData.Handbrake);
            On(input.lean);
            On(input.kickstand);
            On(input.maneuver);
            On(input.fallOff);
            pieces.cameraPivotPrefab.prefab.AddComponent<MotorbikeDriverCameraPivotBehaviour>();
        }

        /// <summary>The semi-trailer: its brakes follow the tractor's pedal or the trailer brake lever; its load.</summary>
        private static void SemiTrailer(GameObject root)
        {
            var input = root.AddComponent<EveryInputController>();
            On(input.trailerBrakesInput).trailerBrakeAxis = RewiredActions.Trailer_TrailerBrake;
            On(input.cargoInput);
        }

        #endregion

        #region Modules

        /// <summary>
        /// The controls of a road vehicle: steering wheel, throttle pedal (or, with two throttles, the pedal and the
        /// hand accelerator), clutch, brake and hand brake, gearbox, key, driving aids, speed control and breakdowns.
        /// </summary>
        private static EveryInputController Road(GameObject root, bool twoThrottles = false)
        {
            var input = root.AddComponent<EveryInputController>();
            On(input.steeringWheelInput).steeringWheelId = RewiredActions.Vehicle_Wheel;
            if (twoThrottles)
            {
                On(input.twoThrottleModesInput);
            }
            else
            {
                Axis(input.axisInput, RewiredActions.Vehicle_Throttle, InputData.Throttle);
            }

            Axis(input.thresholdAxisInput, RewiredActions.Vehicle_Clutch, InputData.Clutch);
            On(input.brakesInput).brakeAxis = RewiredActions.Vehicle_Brake;
            input.brakesInput.handBrakeAxis = RewiredActions.Vehicle_Handbrake;
            Gears(input.gearInput);
            On(input.vehicleKeyInput);
            On(input.aidsInput);
            On(input.speedControlInput);
            Breakdowns(input.breakdownInput);
            return input;
        }

        /// <summary>The gear lever (R, N, 1-8), the sequential shift, the preselector of the range (GearPreselector
        /// negates the value it is given: up is -1), the automatic selector (P, R, N, D) and its mode shift.</summary>
        private static void Gears(GearInput gears)
        {
            On(gears);
            var stick = new[]
            {
                RewiredActions.Gearbox_GearR1, RewiredActions.Gearbox_GearN, RewiredActions.Gearbox_Gear1, RewiredActions.Gearbox_Gear2,
                RewiredActions.Gearbox_Gear3, RewiredActions.Gearbox_Gear4, RewiredActions.Gearbox_Gear5, RewiredActions.Gearbox_Gear6,
                RewiredActions.Gearbox_Gear7, RewiredActions.Gearbox_Gear8,
            };
            gears.gearStick = stick.Select((action, i) => new BaseInputModule.SeveralInputToValue { name = "Gear" + (i - 1), actionsId = new[] { action }, value = i - 1 }).ToList();
            gears.gearShift = new[]
            {
                new BaseInputModule.InputToValue("Up", 1, RewiredActions.Gearbox_FullGearUp),
                new BaseInputModule.InputToValue("Down", -1, RewiredActions.Gearbox_FullGearDown),
            };
            gears.preselectorShiftUnit = new List<BaseInputModule.InputToValue>
            {
                new BaseInputModule.InputToValue("Up", -1, RewiredActions.Gearbox_MidGearUp),
                new BaseInputModule.InputToValue("Down", 1, RewiredActions.Gearbox_MidGearDown),
            };
            gears.automaticStick = new List<BaseInputModule.InputToValue>
            {
                new BaseInputModule.InputToValue("P", (int)Gearbox.AutomaticGear.P, RewiredActions.Gearbox_Parking),
                new BaseInputModule.InputToValue("R", (int)Gearbox.AutomaticGear.R, RewiredActions.Gearbox_Reverse),
                new BaseInputModule.InputToValue("N", (int)Gearbox.AutomaticGear.N, RewiredActions.Gearbox_Neutral),
                new BaseInputModule.InputToValue("D", (int)Gearbox.AutomaticGear.D, RewiredActions.Gearbox_Drive),
            };
            gears.automaticShiftUnit = new List<BaseInputModule.InputToValue>
            {
                new BaseInputModule.InputToValue("Up", 1, RewiredActions.Gearbox_AutomaticModeUp),
                new BaseInputModule.InputToValue("Down", -1, RewiredActions.Gearbox_AutomaticModeDown),
            };
        }

        /// <summary>The retarder lever's positions 0-5.</summary>
        private static void Retarder(BrakesInput brakes)
        {
            var positions = new[]
            {
                RewiredActions.Vehicle_Retarder0, RewiredActions.Vehicle_Retarder1, RewiredActions.Vehicle_Retarder2,
                RewiredActions.Vehicle_Retarder3, RewiredActions.Vehicle_Retarder4, RewiredActions.Vehicle_Retarder5,
            };
            brakes.retarderPositions = positions.Select((action, i) => new BaseInputModule.InputToValue("Retarder" + i, i, action)).ToList();
        }

        /// <summary>
        /// The mining machines' own failures (EX5500, EH5000), which their dashboards' lamps and gauges show: their actions and
        /// breakdown ids (HighTracksTension, 424, has no breakdown id). The instructor's machine panel offers them too.
        /// </summary>
        internal static readonly (int action, Id breakdown)[] MachineFailures =
        {
            (RewiredActions.Breakdown_HighCoolingLiquidTemperature, Id.HighCoolingLiquidTemperature),
            (RewiredActions.Breakdown_LowMotorOilPreassure, Id.LowMotorOilPreassure),
            (RewiredActions.Breakdown_HighMotorOilTemperature, Id.HighMotorOilTemperature),
            (RewiredActions.Breakdown_MissingCoolingLiquidTemperatureFeedback, Id.MissingCoolingLiquidTemperatureFeedback),
            (RewiredActions.Breakdown_LowTransmissionOilTemperature, Id.LowTransmissionOilTemperature),
            (RewiredActions.Breakdown_HighHydraulicOilTemperature, Id.HighHydraulicOilTemperature),
        };

        /// <summary>The breakdown buttons of the instructor's keys (toggle one each), and "repair all"; a mining machine's
        /// own failures too (MachineFailures).</summary>
        private static void Breakdowns(BreakdownInput breakdowns, bool machine = false)
        {
            On(breakdowns).repairAll = RewiredActions.Breakdown_FixAll;
            var keys = new (int action, Id breakdown)[]
            {
                (RewiredActions.Breakdown_No_Fuel, Id.NoFuel), (RewiredActions.Breakdown_Wheel_Puncture, Id.Puncture),
                (RewiredActions.Breakdown_Break_Brakes, Id.BrakeFailure), (RewiredActions.Breakdown_Overheating, Id.Overheating),
                (RewiredActions.Breakdown_Break_Lights, Id.LightsFailure), (RewiredActions.Breakdown_Break_Clutch, Id.ClutchBroken),
                (RewiredActions.Breakdown_Break_Motor, Id.EngineFailure), (RewiredActions.Breakdown_Break_Steer, Id.SteeringBroken),
                (RewiredActions.Breakdown_Blowout_Left_Tire, Id.BlowoutLeftTire),
            };
            keys = machine ? keys.Concat(MachineFailures).ToArray() : keys;
            breakdowns.breakdownList = keys.Select(key => new BreakdownInput.Element { actionId = key.action, breakdownId = key.breakdown }).ToList();
        }

        private static void Axis(AxisInput axis, int action, int inputData)
        {
            On(axis).inputActionId = action;
            axis.axisId = inputData;
        }

        /// <summary>The tracks of a machine worked with one joystick (forwards and sideways) rather than one per track.</summary>
        private static void SingleJoystick(TracksInput tracks)
        {
            Set(tracks, "jostickMode", TracksInput.JostickMode.Single);
        }

        private static T On<T>(T module) where T : BaseInputModule
        {
            module.enabled = true;
            return module;
        }

        #endregion
    }
}
