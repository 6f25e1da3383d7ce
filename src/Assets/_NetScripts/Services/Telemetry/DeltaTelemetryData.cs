using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// How fast a bus value changes (units per second), e.g. the steering speed from the steering position.
    /// </summary>
    public class DeltaTelemetryData : TelemetryData
    {
        private readonly DataBusKey sourceKey;
        private float lastValue;
        private float lastTime = -1f;
        private float lastSpeed;

        public DeltaTelemetryData(IDataBusService busService, DataBusKey key, string rule) : base(busService, rule)
        {
            sourceKey = key;
        }

        public override string ToValueString()
        {
            return Format(ToValueFloat());
        }

        public override float ToValueFloat()
        {
            object value;
            if (!TryReadBus(sourceKey, out value))
            {
                return NoValue;
            }
            var current = ToFloat(value);
            var now = Time.time;
            if (lastTime < 0f)
            {
                lastSpeed = 0f;
            }
            else if (now > lastTime)
            {
                lastSpeed = (current - lastValue) / (now - lastTime);
            }
            else
            {
                return lastSpeed;
            }
            lastValue = current;
            lastTime = now;
            return lastSpeed;
        }
    }
}
