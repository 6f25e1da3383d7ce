/*
 * Builds a static table that maps each telemetry id number to a TelemetryData object bound to a
 * data-bus service, and hands out filtered views of it. GetConfig rebuilds the table through
 * LoadDefaultConfiguration on every call. It then returns two deferred LINQ sequences over the
 * table: the entries not in a filter's avoid list, and the entries whose ids appear in a babel
 * send list. GetDataForId reads the same table directly. It therefore works only after at least
 * one GetConfig call, and it returns objects from the latest rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Class for general telemetry static configuration
	/// </summary>
	public class TelemetryConfig
	{
		#region Fields

		/// <summary>
		/// Keyed by TelemetryId.Id and shared by every caller in the process; null until GetConfig
		/// first runs. Because it is filled with Dictionary.Add, each id holds exactly one entry,
		/// though several ids may point at objects that read the same data-bus key.
		/// </summary>
		private static Dictionary<int, TelemetryData> DefaultConfiguration;

		#endregion Fields

		#region Private methods

		/// <summary>
		/// To get the default configuration using databus service.
		/// </summary>
		public static void GetConfig(
			IDataBusService busService,
			TelemetryFilter filter,
			TelemetryToBabel babelids,
			out IEnumerable<TelemetryData> telemetryData,
			out IEnumerable<TelemetryData> babelTelemetryData)
		{
			// Rebuilding first gives every call fresh TelemetryData objects tied to this
			// busService. When ObjectUtil.IsNotNull says filter is absent, telemetryData is the
			// table's Values view; otherwise it is the table's keys minus filter.idsToAvoid,
			// mapped back to entries. For example, avoiding SteerSpeed's id yields every entry
			// except that one. babelTelemetryData keeps only keys that are also in
			// babelids.idsToSend, so ids listed there with no table entry are dropped, and
			// babelids must not be null. Except and Intersect keep the order of the table's keys.
			// Both results are deferred, so the set difference or intersection is computed again
			// each time a caller enumerates them.
			LoadDefaultConfiguration(busService);

			//Send the telemetry data
			telemetryData = !ObjectUtil.IsNotNull(filter) ? DefaultConfiguration.Values

				//Remove id from 2nd vehicle dependat upon 2nd vehicle activated
				: DefaultConfiguration.Keys.Except(filter.idsToAvoid).Select(id => DefaultConfiguration[id]);

			//Babel ids data calculated according the simulated item
			babelTelemetryData = DefaultConfiguration.Keys.Intersect(babelids.idsToSend).Select(id => DefaultConfiguration[id]);

		}

		/// <summary>
		/// Looks up one entry in the table built by the most recent GetConfig call, ignoring any
		/// filter passed there. It throws NullReferenceException if GetConfig has never run, and
		/// KeyNotFoundException for an id that has no Add line below.
		/// </summary>
		public static TelemetryData GetDataForId(TelemetryId id)
		{
			return DefaultConfiguration[id.Id];
		}

		/// <summary>
		/// Replaces the whole table, adding one entry per line with the given busService. Each
		/// entry is built from a DataBusKey to read and a TelemetryRules constant. Plain
		/// TelemetryData also takes the value type: bool, int or float, and Vector3 for
		/// UserPosition. DeltaTelemetryData and MultipleTelemetryData take no type argument; they
		/// must derive from TelemetryData to fit the dictionary.
		/// </summary>
		private static void LoadDefaultConfiguration(IDataBusService busService)
		{
			// Any existing table is emptied and released before a new one is made, so no entry
			// survives from an earlier call.
			if (ObjectUtil.IsNotNull(DefaultConfiguration))
			{
				DefaultConfiguration.Clear();
				DefaultConfiguration = null;
			}

			// The field is assigned before the Add calls. If any Add throws, for instance
			// ArgumentException from two lines using the same TelemetryId.Id, the table is left
			// holding only the entries added before that line.
			DefaultConfiguration = new Dictionary<int, TelemetryData>();
			// The only entry declared with Vector3; every other plain TelemetryData below uses
			// bool, int or float.
			DefaultConfiguration.Add(TelemetryId.UserPosition.Id, new TelemetryData(busService, DataBusKey.UserPosition, TelemetryRules.USER_POSITION, typeof(Vector3)));
			DefaultConfiguration.Add(TelemetryId.Velocity.Id, new TelemetryData(busService, DataBusKey.Velocity, TelemetryRules.VELOCITY, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.VelocityNormalized.Id, new TelemetryData(busService, DataBusKey.VelocityNormalized, TelemetryRules.VELOCITY_NORMALIZED, typeof(float)));
			// SteerPosition and the next line's SteerSpeed read the same DataBusKey.SteerPosition
			// under different rules, so changing the key here does not move SteerSpeed.
			DefaultConfiguration.Add(TelemetryId.SteerPosition.Id, new TelemetryData(busService, DataBusKey.SteerPosition, TelemetryRules.STEERER_POSITION, typeof(float)));
			// The only DeltaTelemetryData in the table; unlike the plain entries, it is built
			// without a value type.
			DefaultConfiguration.Add(TelemetryId.SteerSpeed.Id, new DeltaTelemetryData(busService, DataBusKey.SteerPosition, TelemetryRules.STEERER_SPEED));
			DefaultConfiguration.Add(TelemetryId.GasPedal.Id, new TelemetryData(busService, DataBusKey.GasPedal, TelemetryRules.GAS_PEDAL, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BrakePedal.Id, new TelemetryData(busService, DataBusKey.BrakePedal, TelemetryRules.BRAKE_PEDAL, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.ClutchPedal.Id, new TelemetryData(busService, DataBusKey.ClutchPedal, TelemetryRules.CLUTCH_PEDAL, typeof(float)));
			// GearShift and ManualGear further down both read DataBusKey.Gear as int, under
			// different ids and TelemetryRules constants.
			DefaultConfiguration.Add(TelemetryId.GearShift.Id, new TelemetryData(busService, DataBusKey.Gear, TelemetryRules.GEAR, typeof(int)));
			DefaultConfiguration.Add(TelemetryId.Belt.Id, new TelemetryData(busService, DataBusKey.Belt, TelemetryRules.BELT, typeof(bool)));
			// Indicators is the first of four MultipleTelemetryData entries, with Asr, Esp and
			// HandThrottle. Each reads an array of data-bus keys and takes two
			// MultipleTelemetryData methods as arguments in place of a value type. Here the array
			// holds the left blinker key, then the right one.
			DefaultConfiguration.Add(TelemetryId.Indicators.Id, new MultipleTelemetryData(busService, new DataBusKey[] { DataBusKey.LeftBlinkerLights, DataBusKey.RightBlinkerLights }, TelemetryRules.INDICATORS, MultipleTelemetryData.EvaluateAsORString, MultipleTelemetryData.EvaluatAsIncrementalValueDependingOnPosition));
			DefaultConfiguration.Add(TelemetryId.WarningLights.Id, new TelemetryData(busService, DataBusKey.WarningLights, TelemetryRules.WARNING_LIGHTS, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.PositionLights.Id, new TelemetryData(busService, DataBusKey.PositionLights, TelemetryRules.POSITION_LIGHTS, typeof(bool)));
			// TelemetryId names and DataBusKey names do not always match: DipLights reads
			// BeamLights, and HighBeam reads FullBeamLights. Trace a value by the bus key passed,
			// not by the id name.
			DefaultConfiguration.Add(TelemetryId.DipLights.Id, new TelemetryData(busService, DataBusKey.BeamLights, TelemetryRules.DIP_LIGHTS, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.HighBeam.Id, new TelemetryData(busService, DataBusKey.FullBeamLights, TelemetryRules.HIGH_BEAM, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.HandBrake.Id, new TelemetryData(busService, DataBusKey.HandBrake, TelemetryRules.HAND_BRAKE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.WindshieldWipers.Id, new TelemetryData(busService, DataBusKey.Wipers, TelemetryRules.WINDSHIELD_WIPERS, typeof(int)));
			DefaultConfiguration.Add(TelemetryId.MotorStatus.Id, new TelemetryData(busService, DataBusKey.MotorStatus, TelemetryRules.MOTOR_STATUS, typeof(bool)));
			// MotorRotation and the later RPM entry both read DataBusKey.RPM as float; both stay
			// in the table unless a filter removes one.
			DefaultConfiguration.Add(TelemetryId.MotorRotation.Id, new TelemetryData(busService, DataBusKey.RPM, TelemetryRules.MOTOR_ROTATION, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.RpmNormalized.Id, new TelemetryData(busService, DataBusKey.RpmNormalized, TelemetryRules.RPM_NORMALIZED, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.MotorWTem.Id, new TelemetryData(busService, DataBusKey.MotorWTem, TelemetryRules.MOTOR_WTEM, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.MotorOilTem.Id, new TelemetryData(busService, DataBusKey.MotorOilTem, TelemetryRules.MOTOR_OIL_TEM, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.EngineTorque.Id, new TelemetryData(busService, DataBusKey.EngineTorque, TelemetryRules.ENGINE_TORQUE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.Retarder.Id, new TelemetryData(busService, DataBusKey.Retarder, TelemetryRules.RETARDER, typeof(int)));
			DefaultConfiguration.Add(TelemetryId.FuelConsumption.Id, new TelemetryData(busService, DataBusKey.FuelConsumption, TelemetryRules.FUEL_CONSUMPTION, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.AverageFuelConsumption.Id, new TelemetryData(busService, DataBusKey.AverageFuelConsumption, TelemetryRules.AVERAGE_FUEL, typeof(float)));
			// Another name mismatch: BrakeTrailer reads IsTrailerBrake, and TrailerDoor further
			// down reads IsTrailerDoorOpen.
			DefaultConfiguration.Add(TelemetryId.BrakeTrailer.Id, new TelemetryData(busService, DataBusKey.IsTrailerBrake, TelemetryRules.BRAKE_TRAILER, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.BusFrontDoor.Id, new TelemetryData(busService, DataBusKey.BusFrontDoor, TelemetryRules.BUS_FRONT_DOOR, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.BusBackDoors.Id, new TelemetryData(busService, DataBusKey.BusBackDoors, TelemetryRules.BUS_BACK_DOOR, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.TrailerDoor.Id, new TelemetryData(busService, DataBusKey.IsTrailerDoorOpen, TelemetryRules.TRAILER_DOOR, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FifthWheel.Id, new TelemetryData(busService, DataBusKey.FifthWheel, TelemetryRules.FIFTH_WHEEL, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FrontFogLights.Id, new TelemetryData(busService, DataBusKey.FrontFogLights, TelemetryRules.FRONT_FOG_IGLHTS, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.RearFogLights.Id, new TelemetryData(busService, DataBusKey.RearFogLights, TelemetryRules.REAR_FOG_LIGHTS, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.GearInSecuencial.Id, new TelemetryData(busService, DataBusKey.GearInSecuencial, TelemetryRules.SEQUENTIAL_GEAR, typeof(int)));
			// The second reader of DataBusKey.Gear, typed int like GearShift above.
			DefaultConfiguration.Add(TelemetryId.ManualGear.Id, new TelemetryData(busService, DataBusKey.Gear, TelemetryRules.MANUAL_GEAR, typeof(int)));
			DefaultConfiguration.Add(TelemetryId.Range.Id, new TelemetryData(busService, DataBusKey.Range, TelemetryRules.RANGE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.Emissions.Id, new TelemetryData(busService, DataBusKey.Emissions, TelemetryRules.EMISSIONS, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.FuelRate.Id, new TelemetryData(busService, DataBusKey.FuelRate, TelemetryRules.FUEL_RATE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.Abs.Id, new TelemetryData(busService, DataBusKey.Abs, TelemetryRules.ABS, typeof(bool)));
			// Asr and Esp use the same pair of methods, EvaluatePositionString with
			// EvaluatAsIncrementalValueDependingOnPositionPriority. Each reads its base key
			// followed by its Engaged key.
			DefaultConfiguration.Add(TelemetryId.Asr.Id, new MultipleTelemetryData(busService, new DataBusKey[] { DataBusKey.Asr, DataBusKey.AsrEngaged }, TelemetryRules.ASR, MultipleTelemetryData.EvaluatePositionString, MultipleTelemetryData.EvaluatAsIncrementalValueDependingOnPositionPriority));
			DefaultConfiguration.Add(TelemetryId.Esp.Id, new MultipleTelemetryData(busService, new DataBusKey[] { DataBusKey.Esp, DataBusKey.EspEngaged }, TelemetryRules.ESP, MultipleTelemetryData.EvaluatePositionString, MultipleTelemetryData.EvaluatAsIncrementalValueDependingOnPositionPriority));
			DefaultConfiguration.Add(TelemetryId.DifferentialLock.Id, new TelemetryData(busService, DataBusKey.DifferentialLock, TelemetryRules.DIFFERENTIAL_LOCK, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FrontBrake.Id, new TelemetryData(busService, DataBusKey.FrontBrake, TelemetryRules.FRONT_BRAKE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.RearBrake.Id, new TelemetryData(busService, DataBusKey.RearBrake, TelemetryRules.REAR_BRAKE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.Kickstand.Id, new TelemetryData(busService, DataBusKey.KickStand, TelemetryRules.KICKSTAND, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.SnowVolume.Id, new TelemetryData(busService, DataBusKey.SnowVolume, TelemetryRules.SNOW_VOLUME, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.RightShovelAngle.Id, new TelemetryData(busService, DataBusKey.RightShovelAngle, TelemetryRules.RIGHT_SHOVEL_ANGLE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.LeftShovelAngle.Id, new TelemetryData(busService, DataBusKey.LeftShovelAngle, TelemetryRules.LEFT_SHOVEL_ANGLE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.ShovelHeight.Id, new TelemetryData(busService, DataBusKey.ShovelHeight, TelemetryRules.SHOVEL_HEIGHT, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.AmountOfSalt.Id, new TelemetryData(busService, DataBusKey.AmountOfSalt, TelemetryRules.AMOUNT_SALT, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.RotaryLight.Id, new TelemetryData(busService, DataBusKey.RotaryLight, TelemetryRules.ROTARY_LIGHT, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FloatingMode.Id, new TelemetryData(busService, DataBusKey.FloatingMode, TelemetryRules.FLOATING_MODE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.SaltSpread.Id, new TelemetryData(busService, DataBusKey.SaltSpread, TelemetryRules.SALT_SPREAD, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.Rolling.Id, new TelemetryData(busService, DataBusKey.Rolling, TelemetryRules.ROLLING, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.Pitching.Id, new TelemetryData(busService, DataBusKey.Pitching, TelemetryRules.PITCHING, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.TwoH.Id, new TelemetryData(busService, DataBusKey.TwoH, TelemetryRules.TWO_H, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FourH.Id, new TelemetryData(busService, DataBusKey.FourH, TelemetryRules.FOUR_H, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FourL.Id, new TelemetryData(busService, DataBusKey.FourL, TelemetryRules.FOUR_L, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FuelConsumptionInKmPerLiter.Id, new TelemetryData(busService, DataBusKey.FuelConsumptionInKmPerLiter, TelemetryRules.FUEL_CONSUMPTION_IN_Km_L, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.AverageFuelConsumptionInKmPerLiter.Id, new TelemetryData(busService, DataBusKey.AverageFuelConsumptionInKmPerLiter, TelemetryRules.AVERAGE_FUEL_CONSUMPTION_IN_Km_L, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.WindIntensity.Id, new TelemetryData(busService, DataBusKey.WindIntensity, TelemetryRules.WIND_INTENSITY, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.Inclination.Id, new TelemetryData(busService, DataBusKey.Inclination, TelemetryRules.INCLINATION, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.Adherence.Id, new TelemetryData(busService, DataBusKey.Adherence, TelemetryRules.ADHERENCE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.TrafficIntensity.Id, new TelemetryData(busService, DataBusKey.TrafficIntensity, TelemetryRules.TRAFFIC_INTENSITY, typeof(float)));
			// LoadLevel and CurrentLoadingPercent further down both read DataBusKey.CargoFillRate
			// as float, under different rules.
			DefaultConfiguration.Add(TelemetryId.LoadLevel.Id, new TelemetryData(busService, DataBusKey.CargoFillRate, TelemetryRules.LOAD_LEVEL, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BucketLocked.Id, new TelemetryData(busService, DataBusKey.LockedBucket, TelemetryRules.BUCK_LOCK, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.RabbitTurtle.Id, new TelemetryData(busService, DataBusKey.RabbitMode, TelemetryRules.RAB_TURT, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.FrontWorkLights.Id, new TelemetryData(busService, DataBusKey.FrontWorkLights, TelemetryRules.F_WORK_LIGHTS, typeof(bool)));
			// RearWorkLights and the later BackWorkLights entry both read
			// DataBusKey.BackWorkLights as bool.
			DefaultConfiguration.Add(TelemetryId.RearWorkLights.Id, new TelemetryData(busService, DataBusKey.BackWorkLights, TelemetryRules.R_WORK_LIGHTS, typeof(bool)));
			// HandThrottle reads IdleControl then HandAccelerator with EvaluateSimpleFloatToString
			// and EvaluatAsHigherValue. It is the only entry using that pair of methods.
			DefaultConfiguration.Add(TelemetryId.HandThrottle.Id, new MultipleTelemetryData(busService, new DataBusKey[] { DataBusKey.IdleControl, DataBusKey.HandAccelerator }, TelemetryRules.HAND_THROTT, MultipleTelemetryData.EvaluateSimpleFloatToString, MultipleTelemetryData.EvaluatAsHigherValue));
			DefaultConfiguration.Add(TelemetryId.Decelerator.Id, new TelemetryData(busService, DataBusKey.Decelerator, TelemetryRules.DECEL, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.SideShift.Id, new TelemetryData(busService, DataBusKey.BHLSideshift, TelemetryRules.SIDE_SHIFT, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.LStabilizerRatio.Id, new TelemetryData(busService, DataBusKey.LeftStabilizerRatio, TelemetryRules.L_STABILIZER, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.RStabilizerRatio.Id, new TelemetryData(busService, DataBusKey.RightStabilizerRatio, TelemetryRules.R_STABILIZER, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.RipperLift.Id, new TelemetryData(busService, DataBusKey.RipperLift, TelemetryRules.RIPPER_LIFT, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.RipperTilt.Id, new TelemetryData(busService, DataBusKey.RipperTilt, TelemetryRules.RIPPER_TILT, typeof(float)));
			// AutomaticMode and the later AutomaticGear entry both read DataBusKey.AutomaticGear
			// as int.
			DefaultConfiguration.Add(TelemetryId.AutomaticMode.Id, new TelemetryData(busService, DataBusKey.AutomaticGear, TelemetryRules.AUTO_MODE, typeof(int)));
			DefaultConfiguration.Add(TelemetryId.BLSwingPosition.Id, new TelemetryData(busService, DataBusKey.Swing, TelemetryRules.BL_SWING, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BLStickPosition.Id, new TelemetryData(busService, DataBusKey.Stick, TelemetryRules.BL_STICK, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BLBoomPosition.Id, new TelemetryData(busService, DataBusKey.ExcavatorBoom, TelemetryRules.BL_BOOM, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BLBucketPosition.Id, new TelemetryData(busService, DataBusKey.ExcavatorBucket, TelemetryRules.BL_BUCKET, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.WLBoomPosition.Id, new TelemetryData(busService, DataBusKey.WheelLoaderBoom, TelemetryRules.WL_BOOM, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.WLBucketPosition.Id, new TelemetryData(busService, DataBusKey.WheelLoaderBucket, TelemetryRules.WL_BUCKET, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BDZBoomPosition.Id, new TelemetryData(busService, DataBusKey.BladeBoom, TelemetryRules.BDZ_BOOM, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BDZBucketPosition.Id, new TelemetryData(busService, DataBusKey.BladeBucket, TelemetryRules.BDZ_BUCKET, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BucketOpening.Id, new TelemetryData(busService, DataBusKey.BucketOpening, TelemetryRules.BUCKET_OPENING, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.CurrentLoadingPercent.Id, new TelemetryData(busService, DataBusKey.CargoFillRate, TelemetryRules.LOAD_PERCENT, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.SandUnloaded.Id, new TelemetryData(busService, DataBusKey.SandUnloadedOnGround, TelemetryRules.SAND_UNLOAD, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.BackhoeMode.Id, new TelemetryData(busService, DataBusKey.BackhoeMode, TelemetryRules.BACK_HOE_MODE, typeof(int)));
			// Shares DataBusKey.RPM with MotorRotation above, with its own rule constant.
			DefaultConfiguration.Add(TelemetryId.RPM.Id, new TelemetryData(busService, DataBusKey.RPM, TelemetryRules.RPM, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.EnginePower.Id, new TelemetryData(busService, DataBusKey.EnginePower, TelemetryRules.ENGINE_POWER, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.AutomaticGear.Id, new TelemetryData(busService, DataBusKey.AutomaticGear, TelemetryRules.AUTOMATIC_GEAR, typeof(int)));
			DefaultConfiguration.Add(TelemetryId.ExtendedRamp.Id, new TelemetryData(busService, DataBusKey.ExtendedRamp, TelemetryRules.EXTENDED_RAMP, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.ForkLift.Id, new TelemetryData(busService, DataBusKey.LiftValue, TelemetryRules.FORK_LIFT, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.ForkTilt.Id, new TelemetryData(busService, DataBusKey.TiltValue, TelemetryRules.FORK_TILT, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.ForkSideshift.Id, new TelemetryData(busService, DataBusKey.SideShiftValue, TelemetryRules.FORK_SIDE, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.InchingPedal.Id, new TelemetryData(busService, DataBusKey.InchingPedal, TelemetryRules.INCHING, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.CargosMoved.Id, new TelemetryData(busService, DataBusKey.CargosMoved, TelemetryRules.CARGOS_MOVED, typeof(int)));
			DefaultConfiguration.Add(TelemetryId.FuelConsumptionLiterHour.Id, new TelemetryData(busService, DataBusKey.FuelConsumptionLiterHour, TelemetryRules.FUEL_CONSUMPTION_LITERHOUR, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.TurtleMode.Id, new TelemetryData(busService, DataBusKey.TurtleMode, TelemetryRules.TURTLE_MODE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.BackWorkLights.Id, new TelemetryData(busService, DataBusKey.BackWorkLights, TelemetryRules.BACK_WORK_LIGHTS, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.MassLoaded.Id, new TelemetryData(busService, DataBusKey.MassLoaded, TelemetryRules.MASS_LOADED, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.EcoMode.Id, new TelemetryData(busService, DataBusKey.EcoMode, TelemetryRules.ECO_MODE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.PowerMode.Id, new TelemetryData(busService, DataBusKey.PowerMode, TelemetryRules.POWER_MODE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.HighPowerMode.Id, new TelemetryData(busService, DataBusKey.HighPowerMode, TelemetryRules.HIGH_POWER_MODE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.AguilonMode.Id, new TelemetryData(busService, DataBusKey.AguilonMode, TelemetryRules.AGUILON_MODE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.BoomPriority.Id, new TelemetryData(busService, DataBusKey.BoomPriority, TelemetryRules.BOOM_PRIORITY, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.SwingPriority.Id, new TelemetryData(busService, DataBusKey.SwingPriority, TelemetryRules.SWING_PRIORITY, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.HeavyLoadMode.Id, new TelemetryData(busService, DataBusKey.HeavyLoadMode, TelemetryRules.HEAVY_LOAD_MODE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.DumpPosition.Id, new TelemetryData(busService, DataBusKey.DumpPosition, TelemetryRules.DUMP_POSITION, typeof(float)));
			DefaultConfiguration.Add(TelemetryId.LoadDumpBrake.Id, new TelemetryData(busService, DataBusKey.LoadDumpBrake, TelemetryRules.LOAD_DUMP_BRAKE, typeof(bool)));
			DefaultConfiguration.Add(TelemetryId.AutoSpeedMode.Id, new TelemetryData(busService, DataBusKey.AutoSpeedMode, TelemetryRules.AUTO_SPEED_MODE, typeof(int)));
			// A new telemetry value is added as another line like these, using a TelemetryId.Id
			// not already used above, since a repeated id makes Add throw and cuts the table
			// short.
			DefaultConfiguration.Add(TelemetryId.IdleMode.Id, new TelemetryData(busService, DataBusKey.IdleMode, TelemetryRules.IDLE_MODE, typeof(bool)));
		}
		#endregion Private methods
	}
}
