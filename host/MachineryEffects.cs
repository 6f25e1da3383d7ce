using System.Collections.Generic;
using UnityEngine;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// What the mining machines show of their work, in its plainest working form: the dust emitters
    /// (MiningParticleDescriptor with its ParticleSystem and ParticleSystemEnvironmentConfiguration) and the
    /// MiningParticleController beside the tool's VehicleCargoContainer that plays them; the load seen in the tool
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

        /// <summary>The controller on the tool (its container's ratio plays the digging and throwing dust) and the
        /// emitters given: the digging, throwing and pushing ones on the tool, the driving ones on the model.</summary>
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

        /// <summary>The load seen in the tool of the kind given, the model's load objects (empty, half, full) and its
        /// green, yellow and red load-weight lights.</summary>
        public static void Load(GameObject tool, GameObject model, SandCargoDescriptor.VisualContainerType kind)
        {
            tool.AddComponent<VisualCargoRepresentation>().Container = kind;
            tool.AddComponent<LoadweightSystemHandler>();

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
