// Stand-in for the Unity engine's Debug log (console output plus an event for tests).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static event Action<string, string> Logged;

        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        private static void Write(string type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine($"[{type}] {text}");
            Logged?.Invoke(type, text);
        }
    }
}
