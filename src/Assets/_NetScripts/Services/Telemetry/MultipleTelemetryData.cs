using System;
using System.Linq;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// One telemetry value made of several bus values (e.g. left and right blinkers), with an evaluator for the file
    /// text and one for the number. The values reach the evaluators in the order of the keys (null when missing).
    /// </summary>
    public class MultipleTelemetryData : TelemetryData
    {
        private readonly DataBusKey[] keys;
        private readonly Func<object[], string> stringEvaluator;
        private readonly Func<object[], float> floatEvaluator;

        public MultipleTelemetryData(IDataBusService busService, DataBusKey[] keys, string rule, Func<object[], string> stringEvaluator, Func<object[], float> floatEvaluator) : base(busService, rule)
        {
            this.keys = keys;
            this.stringEvaluator = stringEvaluator;
            this.floatEvaluator = floatEvaluator;
        }

        public override string ToValueString()
        {
            return stringEvaluator(ReadValues());
        }

        public override float ToValueFloat()
        {
            return floatEvaluator(ReadValues());
        }

        private object[] ReadValues()
        {
            var values = new object[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                object value;
                values[i] = TryReadBus(keys[i], out value) ? value : null;
            }
            return values;
        }

        private static bool IsActive(object value)
        {
            return value != null && ToFloat(value) > 0f;
        }

        /// <summary>
        /// 1 when any value is on, else 0.
        /// </summary>
        public static string EvaluateAsORString(object[] values)
        {
            return Format(values.Any(IsActive) ? 1f : 0f);
        }

        /// <summary>
        /// The (1-based) position of the last value that is on, 0 when none is.
        /// </summary>
        public static string EvaluatePositionString(object[] values)
        {
            return Format(EvaluatAsIncrementalValueDependingOnPositionPriority(values));
        }

        /// <summary>
        /// The first value as a number.
        /// </summary>
        public static string EvaluateSimpleFloatToString(object[] values)
        {
            return Format(values.Length == 0 || values[0] == null ? NoValue : ToFloat(values[0]));
        }

        /// <summary>
        /// Sum of the (1-based) positions of the values that are on: left blinker 1, right 2, both 3.
        /// </summary>
        public static float EvaluatAsIncrementalValueDependingOnPosition(object[] values)
        {
            float result = 0f;
            for (int i = 0; i < values.Length; i++)
            {
                if (IsActive(values[i]))
                {
                    result += i + 1;
                }
            }
            return result;
        }

        /// <summary>
        /// The (1-based) position of the last value that is on (the later keys take priority), 0 when none is:
        /// ESP available 1, ESP working 2.
        /// </summary>
        public static float EvaluatAsIncrementalValueDependingOnPositionPriority(object[] values)
        {
            for (int i = values.Length - 1; i >= 0; i--)
            {
                if (IsActive(values[i]))
                {
                    return i + 1;
                }
            }
            return 0f;
        }

        /// <summary>
        /// The highest of the values.
        /// </summary>
        public static float EvaluatAsHigherValue(object[] values)
        {
            var numbers = values.Where(value => value != null).Select(ToFloat).ToList();
            return numbers.Count == 0 ? NoValue : numbers.Max();
        }
    }
}
