using System;
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// The lights of the replayed user vehicle, as VehicleLightsSync gives them on the instructor's station: it sets
    /// the Light components and the vehicle shader's lenses to what ReplayUserVehicleLightsRecorder recorded, and tells
    /// when the dipped beam, the full beam and the front fog lights are switched (a DataBusObject of the light's key
    /// and its state, which it writes on the replay's data bus first: FogManagerPI reads them there).
    /// </summary>
    public class ReplayUserVehicleLightsPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        /// <summary>The vehicle shader's float of each light set, in the order of LightSets.</summary>
        private static readonly string[] ShaderKeys = { "_Position", "_Dips", "_Beams", "_BFog", "_FFog", "_LBlinker", "_RBlinker", "_BackGear", "_Brakes", "_Emergency", "_R", "_B", "_G" };

        private readonly Dictionary<DataBusKey, bool> lightsEnabled = new Dictionary<DataBusKey, bool>
        {
            { DataBusKey.BeamLights, false },
            { DataBusKey.FullBeamLights, false },
            { DataBusKey.FrontFogLights, false },
        };

        private MaterialPropertyBlock block;

        [InjectOptional]
        private IDataBusService dataBus;

        public event Action<DataBusObject> OnDipLights;

        public event Action<DataBusObject> OnBeamLights;

        public event Action<DataBusObject> OnFrontFogLights;

        /// <summary>The light sets of a vehicle's lights, in the order of VehicleLightsSync's status.</summary>
        public static Light[][] LightSets(VehicleLightsDescriptor descriptor)
        {
            return new[]
            {
                descriptor.PositionLights, descriptor.BeamLights, descriptor.FullBeamLights, descriptor.RearFogLights,
                descriptor.FrontFogLights, descriptor.LeftBlinkerLights, descriptor.RightBlinkerLights, descriptor.RearGearLights,
                descriptor.BrakeLights, descriptor.RearEmergencyLights, descriptor.RotatingLights, descriptor.FrontWorkLights,
                descriptor.BackWorkLights,
            };
        }

        public override void InitPlayer()
        {
            block = new MaterialPropertyBlock();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        /// <summary>The lights at the index, once the lights controller has fitted the vehicle's light sets.</summary>
        public override void Play(int index)
        {
            var data = RecordData.Get(index);
            var descriptor = GetComponentInChildren<VehicleLightsDescriptor>(true);
            if (ObjectUtil.IsNull(data) || ObjectUtil.IsNull(descriptor))
            {
                return;
            }

            var sets = LightSets(descriptor);
            var first = new bool[sets.Length];
            int value = 0;
            for (int set = 0; set < sets.Length; set++)
            {
                var lights = sets[set] ?? new Light[0];
                for (int i = 0; i < lights.Length && value < data.Values.Length; i++, value++)
                {
                    if (ObjectUtil.IsNotNull(lights[i]))
                    {
                        lights[i].enabled = data.Values[value];
                    }
                    first[set] |= i == 0 && data.Values[value];
                }
                if (lights.Length > 0)
                {
                    SetShader(descriptor, ShaderKeys[set], first[set]);
                }
            }

            Check(DataBusKey.FrontFogLights, first[4], OnFrontFogLights);
            Check(DataBusKey.FullBeamLights, first[2], OnBeamLights);
            Check(DataBusKey.BeamLights, first[1], OnDipLights);
        }

        private void SetShader(VehicleLightsDescriptor descriptor, string key, bool on)
        {
            var vehicle = descriptor.Vehicle;
            if (ObjectUtil.IsNull(vehicle) || ObjectUtil.IsNull(vehicle.mainSkinnedMesh))
            {
                return;
            }
            vehicle.mainSkinnedMesh.GetPropertyBlock(block);
            block.SetFloat(key, on ? 1f : 0f);
            vehicle.mainSkinnedMesh.SetPropertyBlock(block);
        }

        private void Check(DataBusKey key, bool on, Action<DataBusObject> changed)
        {
            if (lightsEnabled[key] == on)
            {
                return;
            }
            lightsEnabled[key] = on;
            if (ObjectUtil.IsNotNull(dataBus))
            {
                dataBus.Write(key, on);
            }
            if (ObjectUtil.IsNotNull(changed))
            {
                changed(new DataBusObject(key, on));
            }
        }
    }
}
