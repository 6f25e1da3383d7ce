using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// What the mining machines show of their work, in its plainest working form: the dust emitters
    /// (MiningParticleDescriptor with its ParticleSystem and ParticleSystemEnvironmentConfiguration) and the
    /// MiningParticleController beside the tool's VehicleCargoContainer (a bucket's UserCargoContainer, where its material
    /// containers load it) that plays them; the load seen in the tool
    /// (VisualCargoRepresentation and the model's SandCargoDescriptor, whose animator's "Cargo" state follows it), the
    /// model's load objects (CargoDescriptor) and the on-board load-weight lights (LoadweightSystemHandler and the
    /// model's LoadweightSystemDescriptor).
    /// </summary>
    public static class MachineryEffects
    {
        /// <summary>A machine's tool (bucket, shovel, blade) that holds up to payload kg: its VehicleCargoContainer.</summary>
        public static GameObject Tool(string name, float payload)
        {
            var tool = new GameObject(name);
            tool.AddComponent<VehicleCargoContainer>().vehicleMaxCargo = payload;
            return tool;
        }

        /// <summary>The controller on the tool (its first VehicleCargoContainer's ratio plays the digging and throwing dust)
        /// and the emitters given: the digging, throwing and pushing ones on the tool, the driving ones on the model.</summary>
        public static void Dust(GameObject tool, GameObject model, params (TMiningParticleSystem type, Vector3 position)[] emitters)
        {
            tool.AddComponent<MiningParticleController>()._vehicleContainer = tool.GetComponent<VehicleCargoContainer>();
            foreach (var (type, position) in emitters)
            {
                var emitter = Child(type == TMiningParticleSystem.MOVEMENT ? model : tool, type + "Dust", position).gameObject;
                var descriptor = emitter.AddComponent<MiningParticleDescriptor>();
                descriptor.ParticleEmmiter = emitter.AddComponent<ParticleSystem>();
                descriptor.ParticleEmmiter.playOnAwake = false;
                descriptor.ParticleEmmiterType = type;
                emitter.AddComponent<ParticleSystemEnvironmentConfiguration>();
            }
        }

        /// <summary>
        /// The material containers of a machine's tool (a bucket or shovel of the box size given, opening forwards), which
        /// load its cargo (UserCargoContainer, up to its CargoAnchorSwitcher's payload): the sand one (SandContainer, with
        /// the instructor's copy's network support) digs the deformable tiles in its digger's box as the tool curls up
        /// through them, pushes them with its pusher as it drives in level, and lets the sand fall from its thrower when it
        /// tips (SandDrag slows the machine by what it pushes); the rock one (RockContainer) takes the carriable rocks in its
        /// grabber's box. Each tips into the unload zones that its checker stands in.
        /// </summary>
        public static void Containers(GameObject tool, float payload, Vector3 box, float minInclination = 60f, float maxInclination = 120f, bool downwards = false)
        {
            Fields.Set(tool.AddComponent<CargoAnchorSwitcher>(), "payload", payload);
            var user = tool.AddComponent<UserCargoContainer>();
            Fields.Set(user, "cargoSwitcher", tool.GetComponent<CargoAnchorSwitcher>());

            var sand = Part(tool, "Sand").AddComponent<NetSupportSandContainer>();
            SandManipulator Manipulator(string name, Vector3 position, float floor)
            {
                var manipulator = Part(sand.gameObject, name);
                manipulator.transform.localPosition = position;
                var trigger = manipulator.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                trigger.size = box;
                var component = manipulator.AddComponent<SandManipulator>();
                component._floorRef = Child(manipulator, "Floor", new Vector3(0f, floor, 0f));
                return component;
            }

            sand._manipulatorDigg = Manipulator("Digger", Vector3.zero, -box.y / 2f);
            sand._manipulatorThrow = Manipulator("Thrower", Vector3.down * box.y, -box.y);
            // Where there are no tiles under it, it lets m_SandModifier x 2000 kg fall at each of its container's updates
            // (0.04 s): a hundredth of the payload, so that a full tool tips out over 100 of them (4 s), and a load of over
            // 6 % of it raises its throwing dust (the controller plays it only while the ratio left is 5 % or more).
            sand._manipulatorThrow.m_SandModifier = payload / 200000f;
            sand._manipulatorsPush = new[] { Manipulator("Pusher", Vector3.forward * box.z, box.y / 2f) };
            sand._shovelTopRerefence = Child(sand.gameObject, "Top", Vector3.up * box.y / 2f);
            sand._optimumShovelDirection = Child(sand.gameObject, "Direction", Vector3.zero);
            sand._sandDrag = sand.gameObject.AddComponent<SandDrag>();
            // By default, level, the tool's forward is 90 degrees from down: it digs curled up past 100, tips past 75.
            sand.minInclination = minInclination;
            sand.maxInclination = maxInclination;
            if (downwards)
            {
                Fields.Set(sand, "angleSign", Vector3.down);
            }

            Fields.Set(sand, "_checker", Checker(sand.gameObject, box));

            var rocks = Part(tool, "Rocks").AddComponent<RockContainer>();
            var grabber = Part(rocks.gameObject, "Grabber");
            var grab = grabber.AddComponent<BoxCollider>();
            grab.isTrigger = true;
            grab.size = box;
            rocks._rigidbodyManipulator = grabber.AddComponent<RigidBodyManipulator>();
            Fields.Set(rocks, "_checker", Checker(rocks.gameObject, box));
            Fields.Set(user, "_sandContainer", (SandContainer)sand);
            Fields.Set(user, "_rockContainer", rocks);
        }

        /// <summary>What on the tool shows its load in the model's load of the kind given and on its load-weight lights.</summary>
        public static void LoadShown(GameObject tool, SandCargoDescriptor.VisualContainerType kind)
        {
            tool.AddComponent<VisualCargoRepresentation>().Container = kind;
            tool.AddComponent<LoadweightSystemHandler>();
        }

        private static UnloadZoneChecker Checker(GameObject container, Vector3 box)
        {
            var checker = Part(container, "UnloadZoneChecker");
            var trigger = checker.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(box.x, 6f, box.z);
            trigger.center = new Vector3(0f, -3f, 0f);
            return checker.AddComponent<UnloadZoneChecker>();
        }

        /// <summary>The load seen in the tool of the kind given, the model's load objects (empty, half, full) and its
        /// green, yellow and red load-weight lights.</summary>
        public static void Load(GameObject tool, GameObject model, SandCargoDescriptor.VisualContainerType kind)
        {
            LoadShown(tool, kind);

            var sand = Part(model, "SandLoad");
            var sandDescriptor = model.AddComponent<SandCargoDescriptor>();
            sandDescriptor.ContainerType = kind;
            sandDescriptor.SandAnimator = sand.AddComponent<Animator>();
            Part(sand, "SandMesh").AddComponent<MeshRenderer>();

            var loads = new List<GameObject>();
            foreach (var name in new[] { "NoLoad", "HalfLoad", "FullLoad" })
            {
                var load = Part(model, name);
                load.SetActive(false);
                loads.Add(load);
            }

            model.AddComponent<CargoDescriptor>().optionalGameObjects = loads;

            var lights = model.AddComponent<LoadweightSystemDescriptor>();
            GameObject Light(string name)
            {
                var light = Part(model, name);
                light.SetActive(false);
                return light;
            }

            lights.GreenLight = Light("LoadGreenLight");
            lights.YellowLight = Light("LoadYellowLight");
            lights.RedLight = Light("LoadRedLight");
        }
    }
}
