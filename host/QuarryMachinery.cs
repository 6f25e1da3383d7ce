using Obi;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Utility;
using static Host.Fields;

namespace Host
{
    /// <summary>
    /// The parts of the mining machines that work the quarry's material, in their plainest working form: the
    /// excavator's shovel, which cuts the deformable terrain that it goes into (a TerrainModifier that registers with
    /// the deformable terrains' service) and holds the sand particles that the cut sets free on its floor (its load is
    /// theirs, counted by ObiCargoSender into the shovel's VehicleCargoContainer), and the hauler's dump body, which holds its load (VehicleCargoContainer on
    /// the vehicle's cargo) and tips it, as the body rises, into the unload zones that it stands in (VirtualCargoSender
    /// with its UnloadZoneChecker).
    /// </summary>
    public static class QuarryMachinery
    {
        /// <summary>The physics layer of the sand particles (their emitter's, the deformable terrains' manager).</summary>
        public const int ParticlesLayer = 10;

        private static readonly Vector3 ShovelBox = new Vector3(4.5f, 3.5f, 3.5f);

        /// <summary>The shovel of a mining excavator that holds up to payload kg: its box, 4.5 m wide, 3.5 m high and
        /// deep, and the space over its floor where the particles (160 kg of sand each) are its load.</summary>
        public static GameObject Shovel(string name, float payload)
        {
            var shovel = new GameObject(name);
            var box = shovel.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = ShovelBox;
            shovel.AddComponent<TerrainModifier>();
            shovel.AddComponent<TerrainModifierWrapper>();
            var container = shovel.AddComponent<VehicleCargoContainer>();
            container.vehicleMaxCargo = payload;
            var floor = new GameObject("Floor");
            floor.transform.SetParent(shovel.transform, false);
            floor.AddComponent<BoxCollider>().size = ShovelBox;
            floor.AddComponent<ObiCollider>();
            var load = new GameObject("Load");
            load.transform.SetParent(shovel.transform, false);
            var space = load.AddComponent<BoxCollider>();
            space.isTrigger = true;
            space.size = ShovelBox;
            space.center = new Vector3(0f, ShovelBox.y / 2f, 0f);
            load.AddComponent<ObiCollider>();
            var sender = load.AddComponent<ObiCargoSender>();
            sender.cargoContainer = container;
            sender.particleWeight = 160f;
            sender.layerMask = 1 << ParticlesLayer;
            return shovel;
        }

        /// <summary>
        /// The dump body of a hauler that carries up to payload kg (the vehicle's VariableCargo, on its physics): it
        /// unloads from 10 degrees up and is empty at 40 (up to 2 t a frame); the zones are those its checker's box,
        /// from the body down to the ground, stands in.
        /// </summary>
        public static GameObject DumpBody(string name, GameObject physics, float payload, float height)
        {
            var cargo = physics.AddComponent<VariableCargo>();
            cargo.loadedMass = payload;
            var body = new GameObject(name);
            var container = body.AddComponent<VehicleCargoContainer>();
            container.vehicleMaxCargo = payload;
            var checker = new GameObject("UnloadZoneChecker");
            checker.transform.SetParent(body.transform, false);
            var box = checker.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(6f, height, 9f);
            box.center = new Vector3(0f, -height / 2f, 0f);
            var zones = checker.AddComponent<UnloadZoneChecker>();
            var sender = body.AddComponent<VirtualCargoSender>();
            sender.container = container;
            sender.cargoMultiplier = 2000f;
            sender.degreesToBeginUnload = 10f;
            sender.degreesToEndUnload = 40f;
            Set(sender, "_checker", zones);
            // The body turns about its x axis with its front going up: its up leans backwards.
            Set(sender, "angleSign", Vector3.down);
            return body;
        }
    }
}
