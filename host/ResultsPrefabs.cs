using System.Collections.Generic;
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Configuration;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Statistics;
using UnityEngine;
using StandInEngine = UnityEngine.StandIn.Engine;

namespace Host
{
    /// <summary>
    /// The assets of the exercise's results, in their plainest working form: the "infractions" prefab that the
    /// infraction service instantiates for each exercise (the rule-based detectors of the vehicles' and machines' driving
    /// errors: overturn at 60 degrees, operators within 5 m..., a snow plough too fast in the snow, and an FSM-scripted
    /// infraction that the exercise's script declares through its FSM), and the product's statistics filter (the
    /// statistics that the product keeps of each exercise).
    /// </summary>
    public static class ResultsPrefabs
    {
        /// <summary>The FSM-scripted infraction's FSM variable: true while the exercise's script sees it committed.</summary>
        public const string IsInfraction = "IsInfraction";

        public static void Build(SimulatorInstaller installer, IConfiguration configuration)
        {
            installer.InfractionsPrefab = Infractions();
            if (!string.IsNullOrEmpty(configuration.ProductModel.ProductStatisticsFilter))
            {
                Resources.Register(configuration.ProductModel.ProductStatisticsFilter, StatisticsFilter());
            }
        }

        private static GameObject Infractions()
        {
            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                var prefab = new GameObject("Infractions");
                prefab.AddComponent<Infractions>();
                Detector<GearShiftAccelerationInfraction>(prefab, InfractionId.WrongGearShift, Category.Praxis);
                Detector<NeutralGearDrivingInfraction>(prefab, InfractionId.NeutralGearDriving, Category.Praxis).SpeedInMetersPerSec = 1f;
                Detector<FreeAccelerationInfraction>(prefab, InfractionId.FreeAcceleration, Category.Praxis);
                Detector<EngineStartWithActivatedTransmissionInfraction>(prefab, InfractionId.EngineStartInGear, Category.Praxis);
                Fields.Set(Detector<OverturnInfraction>(prefab, InfractionId.Overturn, Category.Infraction), "inclinationForInfraction", 60f);
                Detector<InclinationInfraction>(prefab, InfractionId.Inclination, Category.Praxis);
                Detector<KickstandInfracction>(prefab, InfractionId.Kickstand, Category.Praxis);
                Detector<DrivingWithLifterRaisedInfraction>(prefab, InfractionId.DrivingWithLifterRaised, Category.Praxis);
                Detector<EngineStopedWithElevatedForkInfraction>(prefab, InfractionId.EngineStopedWithElevatedFork, Category.Praxis);
                Detector<ForkliftOperationWithCargoInfraction>(prefab, InfractionId.ForkliftOperationWithCargo, Category.Praxis);
                Detector<ParkWithBucketRaisedInfraction>(prefab, InfractionId.ParkWithBucketRaised, Category.Praxis);
                Detector<PowerLineCollisionInfraction>(prefab, InfractionId.PowerLineCollision, Category.Infraction);
                Fields.Set(Detector<OperatorsSecurityDistanceInfraction>(prefab, InfractionId.OperatorsSecurityDistance, Category.Infraction), "SecurityDistance", 5f);
                Detector<OffroadInfraction>(prefab, InfractionId.Offroad, Category.Infraction);
                Detector<RotaryLightsInfraction>(prefab, InfractionId.RotaryLights, Category.Praxis);
                SpeedRemovingSnow(prefab);

                var scripted = new GameObject("ExerciseRule");
                scripted.transform.SetParent(prefab.transform);
                Detector<ContinuousInfraction>(scripted, InfractionId.ExerciseRule, Category.Infraction);
                var fsm = scripted.AddComponent<PlayMakerFSM>().Fsm;
                fsm.Name = "ExerciseRule";
                fsm.AddState("Watch", new TellaDor.PlayMaker.Actions.Infraction { isInfraction = new FsmBool(IsInfraction), everyFrame = true });
                TrafficScene.AddTrafficInfractions(prefab);
                return prefab;
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }
        }

        /// <summary>A snow plough's blades in the snow (over 2 cm of it, for a second) while it goes faster than half the
        /// road's 50 km/h, or 40 km/h (CheckSpeedRemovingSnow, on the speed of the vehicle's body, tagged "Player"): a praxis
        /// error, once until it slows down.</summary>
        private static void SpeedRemovingSnow(GameObject prefab)
        {
            var owner = new GameObject("SpeedRemovingSnow");
            owner.transform.SetParent(prefab.transform);
            Detector<DiscreteInfraction>(owner, InfractionId.SpeedRemovingSnow, Category.Praxis);
            var fsm = owner.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "SpeedRemovingSnow";
            var vehicle = new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject("Vehicle") };
            fsm.AddState("Watch", new FindGameObject { withTag = "Player", store = new FsmGameObject("Vehicle") },
                new GetSpeed { gameObject = vehicle, storeResult = new FsmFloat("Speed"), everyFrame = true },
                new CheckSpeedRemovingSnow
                {
                    vehicleSpeed = new FsmFloat("Speed"), maxRoadSpeed = new FsmFloat("RoadSpeed") { Value = 50f / 3.6f }, roadSpeedPercentage = 0.5f,
                    maxAllowedSpeed = 40f / 3.6f, negligibleHDif = 0.02f, confirmationTime = 1f, sendInfractionEvent = FsmEvent.GetFsmEvent("TOO_FAST"),
                });
            fsm.AddState("TooFast", new TellaDor.PlayMaker.Actions.Infraction { isInfraction = new FsmBool("TooFast") { Value = true } });
            fsm.AddTransition("Watch", "TOO_FAST", "TooFast");
            fsm.AddTransition("TooFast", FsmEvent.Finished.Name, "Watch");
            owner.AddComponent<FsmInjector>();
        }

        private static T Detector<T>(GameObject owner, InfractionId id, Category category) where T : InfractionMonobehaviour
        {
            var detector = owner.AddComponent<T>();
            typeof(InfractionMonobehaviour).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(detector, id);
            typeof(InfractionMonobehaviour).GetField("category", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(detector, category);
            return detector;
        }

        /// <summary>The statistics of a road vehicle's drive, and of the forklift's dead man's pedal, lift sensor and loads moved
        /// (the results screen's Statistics row), as the LMS takes them.</summary>
        private static StatisticsFilter StatisticsFilter()
        {
            var filter = ScriptableObject.CreateInstance<StatisticsFilter>();
            filter.IdsToAdd = new List<StatisticId>
            {
                StatisticId.GearNumberOfChanges, StatisticId.Clutches, StatisticId.WrongGearShifts,
                StatisticId.AverageFuelConsumption, StatisticId.AverageSpeed, StatisticId.DistanceTraveled, StatisticId.DrivingTime,
                StatisticId.Emissions, StatisticId.Range, StatisticId.AccumulateEmissions, StatisticId.FuelRate, StatisticId.AccumulatedConsumption,
                StatisticId.GasTime, StatisticId.ClutchTime, StatisticId.BrakeTime, StatisticId.HandBrakeTime,
                StatisticId.GearBack1Time, StatisticId.Gear0Time, StatisticId.Gear1Time, StatisticId.Gear2Time, StatisticId.Gear3Time,
                StatisticId.Gear4Time, StatisticId.Gear5Time, StatisticId.Gear6Time, StatisticId.Gear7Time, StatisticId.Gear8Time,
                StatisticId.Gear9Time, StatisticId.Gear10Time, StatisticId.Gear11Time, StatisticId.Gear12Time,
                StatisticId.DeadManPedalTime, StatisticId.LiftTotalDisplacement, StatisticId.DirectiveWheelEuler, StatisticId.CargosMoved,
            };
            return filter;
        }
    }
}
