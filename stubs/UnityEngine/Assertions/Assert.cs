// Stand-in for Unity's UnityEngine.Assertions: Assert checks that throw AssertionException when they fail, as Unity's
// do with raiseExceptions set.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage)
            : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }

    public static class Assert
    {
        public static bool raiseExceptions = true;

        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
        public static void IsNull(object value, string message = null) { if (!IsNullValue(value)) Fail("Value was not Null", message); }
        public static void IsNotNull(object value, string message = null) { if (IsNullValue(value)) Fail("Value was Null", message); }

        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }

        public static void AreNotEqual<T>(T expected, T actual, string message = null)
        {
            if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message);
        }

        public static void AreApproximatelyEqual(float expected, float actual, float tolerance = 1e-5f, string message = null)
        {
            if (Math.Abs(expected - actual) > tolerance) Fail("Values are not close enough.\nExpected: " + expected + " == " + actual, message);
        }

        static bool IsNullValue(object value) => value is Object o ? o == null : value == null;

        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions) throw new AssertionException("Assertion failure. " + message, userMessage);
            Debug.LogError("Assertion failure. " + message + (userMessage != null ? "\n" + userMessage : string.Empty));
        }
    }
}
