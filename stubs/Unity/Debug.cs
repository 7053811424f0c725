// Stand-in for the Unity engine: Debug logging to standard error and the unityLogger switch.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
                Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            if (unityLogger.logEnabled)
                Console.Error.WriteLine("Warning: " + message);
        }

        /// <summary>
        /// This writes even when logEnabled is false. Unity's switched-off unityLogger drops errors
        /// too.
        /// </summary>
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
