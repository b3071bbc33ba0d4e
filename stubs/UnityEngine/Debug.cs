// Stand-in for the Unity engine: Debug writes log lines to the console ("LogWarning: " / "LogError: " prefixes).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("LogWarning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("LogError: " + message);
        }
    }
}
