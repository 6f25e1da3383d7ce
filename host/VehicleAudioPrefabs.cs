using System;
using System.Linq;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using StandInEngine = UnityEngine.StandIn.Engine;

namespace Host
{
    /// <summary>
    /// The vehicles' sounds, in their plainest working form: for each vehicle kind the prefab of the audio managers that
    /// its "vehicleSounds" asset names in configuration/data/VehicleDatabase.json (Resources "VehicleSounds/&lt;name&gt;"),
    /// which the scene audio service makes once the exercise has loaded.
    /// </summary>
    public static class VehicleAudioPrefabs
    {
        /// <summary>The sounds every motor vehicle with a cab has: horn, warnings, collisions, breakdowns.</summary>
        private static readonly string[] Cab = { "Horn", "Blinkers", "Belt", "SpeedLimit", "ErrorPanel", "VehicleCollision", "TireBlast" };

        public static void Build()
        {
            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                Truck("Actros", 600, 2100, "ReverseGear", "AirBrake", "ExpansionJoint", "VehicleSkid", "Movement", "VehicleInterior", "Wipers");
                Sounds("Leon", Cab.Concat(new[] { "VehicleIgnition", "Gear", "VehicleWrongGear", "ParkingSensor", "ExpansionJoint", "VehicleSkid", "VehicleInterior", "Wipers" }));
                Truck("Citaro", 600, 2300, "ReverseGear", "AirBrake", "OpenBusDoor", "Bus", "ParkingSensor", "ExpansionJoint", "VehicleSkid", "Movement", "Wipers").GetComponentInChildren<MovementAudioManager>(true).isBus = true;
                Sounds("Hilux", Cab.Concat(new[] { "PickupIgnition", "VehicleSkid", "Gear", "VehicleWrongGear", "ParkingSensor", "VehicleInterior", "Wipers" }));
                Sounds("LindeH30", "LiftMotor", "Fork", "Tines", "Horn", "Alarm", "Belt", "ErrorPanel", "VehicleCollision");
                Sounds("Cat950M", "MachineryEngine", "WheelLoaderShovel", "WheelLoaderHydraulicRotation", "MachinerySand", "MachineryRolling", "ReverseGear", "Horn", "Belt", "ErrorPanel", "VehicleCollision");
                Sounds("Cat432F", "MachineryEngine", "WheelLoaderShovel", "ExcavatorShovel", "BackhoeLoader", "MachinerySand", "MachineryRolling", "ReverseGear", "Horn", "Belt", "ErrorPanel", "VehicleCollision");
                Sounds("EX5500", "ExcavatorEngine", "ExcavatorLoaderShovel", "ExcavatorRolling", "TracksReverseGear", "Horn", "MinelandEnvironment", "VehicleCollision");
                Sounds("D6", "ExcavatorEngine", "MachineryBlade", "Ripper", "ExcavatorRolling", "TracksReverseGear", "Horn", "VehicleCollision");
                Sounds("EH5000", "MachineryEngine", "DumperBucket", "MachineryRolling", "ReverseGear", "Horn", "Blinkers", "ErrorPanel", "MinelandEnvironment", "VehicleCollision");
                Truck("TgsSnowPlow", 600, 2200, "VehicleWrongGear", "ReverseGear", "BladeDragging", "AirBrake", "VehicleSkid", "VehicleInterior", "Wipers");
                Sounds("BW213", "MachineryEngine", "MachineryRolling", "ReverseGear", "Horn", "Belt", "VehicleCollision");
                Sounds("DRF450", "LiftMotor", "Horn", "Alarm", "Belt", "ErrorPanel", "VehicleCollision");
                Sounds("CB500", Cab.Concat(new[] { "VehicleIgnition", "ThrottleMotorbike", "VehicleSkid", "Gear" }));
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }
        }

        /// <summary>A truck's sounds (its ignition scaled to its engine's rpm range, gears) and those of its cab.</summary>
        private static GameObject Truck(string name, int minRpm, int maxRpm, params string[] managers)
        {
            var sounds = Sounds(name, Cab.Concat(new[] { "TruckIgnition", "Gear" }).Concat(managers));
            var ignition = sounds.GetComponentInChildren<TruckIgnitionAudioManager>(true);
            ignition.minRPM = minRpm;
            ignition.maxRPM = maxRpm;
            return sounds;
        }

        private static GameObject Sounds(string name, params string[] managers)
        {
            return Sounds(name, managers.AsEnumerable());
        }

        /// <summary>
        /// The prefab "VehicleSounds/name": a child for each audio manager named (class name less "AudioManager"), and for
        /// those that every vehicle has: the weather's ambience around it and the camera's.
        /// </summary>
        private static GameObject Sounds(string name, System.Collections.Generic.IEnumerable<string> managers)
        {
            var sounds = Resources.CreatePrefab("VehicleSounds/" + name);
            foreach (var manager in managers.Concat(new[] { "Environment", "Camera" }))
            {
                var child = new GameObject(manager);
                child.transform.SetParent(sounds.transform, false);
                child.AddComponent(Manager(manager + "AudioManager"));
            }

            return sounds;
        }

        private static Type Manager(string className)
        {
            var type = typeof(BaseAudioManager).Assembly.GetTypes().SingleOrDefault(t => t.Name == className && typeof(BaseAudioManager).IsAssignableFrom(t));
            if (type == null)
            {
                throw new ArgumentException("No audio manager " + className);
            }

            return type;
        }
    }
}
