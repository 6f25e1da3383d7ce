using System;
using System.Globalization;
using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// One telemetry value read from the data bus: its header and its value as text for the telemetry file, and as a
    /// number for the network, the HUD and Babel. A value missing from the bus is -1.
    /// </summary>
    public class TelemetryData
    {
        public const float NoValue = -1f;

        /// <summary>
        /// The telemetry file is read back with the es-ES culture (decimal comma), so it is written with it too.
        /// </summary>
        protected static readonly CultureInfo FileCulture = new CultureInfo("es-ES");

        protected readonly IDataBusService busService;
        protected readonly string rule;
        private readonly DataBusKey key;
        private readonly Type type;

        public TelemetryData(IDataBusService busService, DataBusKey key, string rule, Type type)
        {
            this.busService = busService;
            this.key = key;
            this.rule = rule;
            this.type = type;
        }

        protected TelemetryData(IDataBusService busService, string rule)
        {
            this.busService = busService;
            this.rule = rule;
        }

        public virtual string ToHeaderString()
        {
            return rule;
        }

        /// <summary>
        /// Name of the Babel output signal of this value.
        /// </summary>
        public virtual string ToBabelSignal()
        {
            return rule;
        }

        public virtual string ToValueString()
        {
            object value;
            if (!TryReadBus(key, out value))
            {
                return type == typeof(Vector3) ? string.Join(";", Format(NoValue), Format(NoValue), Format(NoValue)) : Format(NoValue);
            }
            if (type == typeof(Vector3) && value is Vector3)
            {
                var vector = (Vector3)value;
                return string.Join(";", Format(vector.x), Format(vector.y), Format(vector.z));
            }
            return Format(ToFloat(value));
        }

        public virtual float ToValueFloat()
        {
            object value;
            if (!TryReadBus(key, out value))
            {
                return NoValue;
            }
            if (value is Vector3)
            {
                return ((Vector3)value).magnitude;
            }
            return ToFloat(value);
        }

        protected bool TryReadBus(DataBusKey busKey, out object value)
        {
            value = null;
            DataBusObject data;
            if (ObjectUtil.IsNull(busService) || ObjectUtil.IsNull(busKey) || !busService.TryRead(busKey, out data) || ObjectUtil.IsNull(data) || data.Value == null)
            {
                return false;
            }
            value = data.Value;
            return true;
        }

        protected static string Format(float value)
        {
            return value.ToString(FileCulture);
        }

        /// <summary>
        /// Bus values as a number: true/false as 1/0, enums by their value.
        /// </summary>
        public static float ToFloat(object value)
        {
            if (value == null)
            {
                return NoValue;
            }
            if (value is bool)
            {
                return (bool)value ? 1f : 0f;
            }
            if (value is float)
            {
                return (float)value;
            }
            if (value is Enum)
            {
                return Convert.ToInt32(value);
            }
            if (value is IConvertible)
            {
                try
                {
                    return Convert.ToSingle(value, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return NoValue;
                }
                catch (InvalidCastException)
                {
                    return NoValue;
                }
            }
            return NoValue;
        }
    }
}
