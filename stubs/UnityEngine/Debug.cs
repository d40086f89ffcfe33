// Stand-in for Unity's UnityEngine.Debug: the engine's console, here the program's standard output.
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
            // Severity is a text prefix here, while Unity records it as the log type.
            Console.WriteLine("Warning: {0}", message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: {0}", message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: {0}", exception);
        }
    }
}
