// Stand-in for the Unity engine's Assertions (throws AssertionException on failure).
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message)
        {
        }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            IsTrue(condition, null);
        }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new AssertionException(message ?? "Assertion failure. Value was False");
            }
        }

        public static void IsNotNull(object value)
        {
            IsNotNull(value, null);
        }

        public static void IsNotNull(object value, string message)
        {
            if (value is null || value is Object o && o == null)
            {
                throw new AssertionException(message ?? "Assertion failure. Value was Null");
            }
        }
    }
}
