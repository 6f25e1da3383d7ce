using System;
using System.Globalization;

namespace MojoSharp.Machine
{
    // The stack and the variables hold strings; these are the rules to read them as numbers and booleans
    // (numbers are written in the current culture, as Stack.Push and Stack.PopNumber do)
    public static class Values
    {
        public static bool TryNumber(string value, out float number)
        {
            number = 0f;
            return !string.IsNullOrEmpty(value) && float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number);
        }

        public static bool TryBoolean(string value, out bool boolean)
        {
            boolean = false;
            return !string.IsNullOrEmpty(value) && bool.TryParse(value, out boolean);
        }

        // Condition value: a boolean as such, a number when it is not 0, any other text when it is not empty
        public static bool IsTrue(string value)
        {
            if (TryBoolean(value, out var boolean))
            {
                return boolean;
            }

            if (TryNumber(value, out var number))
            {
                return Math.Abs(number) > float.Epsilon;
            }

            return !string.IsNullOrEmpty(value);
        }

        // Numbers compare as numbers, booleans as booleans, the rest as text
        public static int Compare(string a, string b)
        {
            if (TryNumber(a, out var x) && TryNumber(b, out var y))
            {
                return x.CompareTo(y);
            }

            if (TryBoolean(a, out var p) && TryBoolean(b, out var q))
            {
                return p.CompareTo(q);
            }

            return string.CompareOrdinal(a ?? string.Empty, b ?? string.Empty);
        }

        public static string FromNumber(float number)
        {
            return number.ToString(CultureInfo.CurrentCulture);
        }

        public static string FromBoolean(bool boolean)
        {
            return boolean.ToString();
        }
    }
}
