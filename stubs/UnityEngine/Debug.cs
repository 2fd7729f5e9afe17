// Stand-in for UnityEngine's Debug: log lines on standard error; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
