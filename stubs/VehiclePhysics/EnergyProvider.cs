// Stand-in for Vehicle Physics Pro's EnergyProvider: shares the energy of a machine's hydraulic pump among the outputs
// registered on it. Each step the outputs get what they demand, in priority order (lower number first), until the
// available energy is used up.
using System.Collections.Generic;
using UnityEngine;

namespace VehiclePhysics
{
    public class EnergyProvider : Block
    {
        public class Output
        {
            /// <summary>Most energy this output may take.</summary>
            public float maximum;
            /// <summary>Energy asked for this step.</summary>
            public float demanded;
            /// <summary>Energy given this step.</summary>
            public float delivered;
        }

        /// <summary>Energy available each step.</summary>
        public float availableEnergy = 200e3f;

        /// <summary>Energy given to all the outputs in the last step.</summary>
        public float sensorDeliveredEnergy { get; private set; }

        readonly List<KeyValuePair<int, Output>> outputs = new List<KeyValuePair<int, Output>>();

        public void RegisterOutput(int priority, Output output)
        {
            if (output == null) return;
            int index = outputs.FindIndex(o => o.Key > priority);
            if (index < 0) outputs.Add(new KeyValuePair<int, Output>(priority, output));
            else outputs.Insert(index, new KeyValuePair<int, Output>(priority, output));
        }

        public void UnregisterOutput(Output output)
        {
            outputs.RemoveAll(o => o.Value == output);
        }

        public override void Update(DataBus data, float deltaTime)
        {
            bool working = data.Get(Channel.Vehicle, VehicleData.EngineWorking) != 0;
            float remaining = working ? availableEnergy : 0.0f;
            float total = 0.0f;
            foreach (var entry in outputs)
            {
                Output output = entry.Value;
                float demanded = Mathf.Clamp(output.demanded, 0.0f, output.maximum > 0.0f ? output.maximum : output.demanded);
                output.delivered = Mathf.Min(demanded, remaining);
                remaining -= output.delivered;
                total += output.delivered;
            }
            sensorDeliveredEnergy = total;
        }
    }
}
