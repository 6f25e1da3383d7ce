using System;
using System.Linq;
using TellaDor.Services.Audio.Managers;
using UnityEngine;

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
            Truck("Actros", 600, 2100, "ReverseGear", "AirBrake", "ExpansionJoint", "VehicleSkid", "Movement", "VehicleInterior", "Wipers");
            Sounds("Leon", Cab.Concat(new[] { "VehicleIgnition", "Gear", "VehicleWrongGear", "ParkingSensor", "ExpansionJoint", "VehicleSkid", "VehicleInterior", "Wipers" }));
            Truck("Citaro", 600, 2300, "ReverseGear", "AirBrake", "OpenBusDoor", "ExpansionJoint", "VehicleSkid", "Movement", "Wipers").GetComponent<MovementAudioManager>().isBus = true;
            Sounds("Hilux", Cab.Concat(new[] { "PickupIgnition", "VehicleSkid", "Gear", "VehicleWrongGear", "VehicleInterior", "Wipers" }));
            Sounds("LindeH30", "LiftMotor", "Fork", "Tines", "Horn", "Alarm", "Belt", "ErrorPanel", "VehicleCollision");
            Sounds("Cat950M", "MachineryEngine", "WheelLoaderShovel", "WheelLoaderHydraulicRotation", "MachinerySand", "MachineryRolling", "ReverseGear", "Horn", "Belt", "ErrorPanel", "VehicleCollision");
            Sounds("Cat432F", "MachineryEngine", "WheelLoaderShovel", "ExcavatorShovel", "BackhoeLoader", "MachinerySand", "MachineryRolling", "ReverseGear", "Horn", "Belt", "ErrorPanel", "VehicleCollision");
            Sounds("EX5500", "ExcavatorEngine", "ExcavatorLoaderShovel", "ExcavatorRolling", "TracksReverseGear", "Horn", "MinelandEnvironment", "VehicleCollision");
            Sounds("D6", "ExcavatorEngine", "MachineryBlade", "Ripper", "ExcavatorRolling", "TracksReverseGear", "Horn", "VehicleCollision");
            Sounds("EH5000", "MachineryEngine", "DumperBucket", "MachineryRolling", "ReverseGear", "Horn", "Blinkers", "ErrorPanel", "MinelandEnvironment", "VehicleCollision");
            Truck("TgsSnowPlow", 600, 2200, "VehicleWrongGear", "ReverseGear", "BladeDragging", "AirBrake", "VehicleSkid", "VehicleInterior", "Wipers");
            Sounds("BW213", "MachineryEngine", "MachineryRolling", "ReverseGear", "Horn", "Belt", "VehicleCollision");
            Sounds("CB500", Cab.Concat(new[] { "VehicleIgnition", "ThrottleMotorbike", "VehicleSkid", "Gear" }));
        }

        /// <summary>A truck's sounds (its ignition scaled to its engine's rpm range, gears) and those of its cab.</summary>
        private static GameObject Truck(string name, int minRpm, int maxRpm, params string[] managers)
        {
            var sounds = Sounds(name, Cab.Concat(new[] { "TruckIgnition", "Gear" }).Concat(managers));
            var ignition = sounds.GetComponent<TruckIgnitionAudioManager>();
            ignition.minRPM = minRpm;
            ignition.maxRPM = maxRpm;
            return sounds;
        }

        private static GameObject Sounds(string name, params string[] managers)
        {
            return Sounds(name, managers.AsEnumerable());
        }

        /// <summary>The prefab "VehicleSounds/name" with the audio managers named (class name less "AudioManager").</summary>
        private static GameObject Sounds(string name, System.Collections.Generic.IEnumerable<string> managers)
        {
            var sounds = Resources.CreatePrefab("VehicleSounds/" + name);
            foreach (var manager in managers)
            {
                sounds.AddComponent(Manager(manager + "AudioManager"));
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
