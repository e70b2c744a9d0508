// Stand-in for Unity's Time, Application, LogType and Debug, written for this project. Time moves
// only in Engine.Step; Debug writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Time
    {
        // Length of one engine step.
        public static float fixedDeltaTime => 0.02f;

        // Engine time in seconds since the start (or the last Engine.Reset).
        public static float fixedTime { get; private set; }

        // The length of the current step (the stand-in runs only fixed steps).
        public static float deltaTime { get; private set; }

        internal static void Advance(float now, float dt)
        {
            fixedTime = now;
            deltaTime = dt;
        }

        internal static void ResetTime()
        {
            Advance(0f, 0f);
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Raised for every Debug message.
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                // A failing listener must not break the code that logged.
                Console.Error.WriteLine("Exception in logMessageReceived handler: " + e);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, "");
        }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        // Log messages go to standard output, the rest to standard error.
        private static void Write(LogType type, object message, string stackTrace)
        {
            string condition = message != null ? message.ToString() : "Null";
            if (type == LogType.Log)
            {
                Console.Out.WriteLine(condition);
            }
            else
            {
                Console.Error.WriteLine("[" + type + "] " + condition);
                if (stackTrace.Length > 0)
                {
                    Console.Error.WriteLine(stackTrace);
                }
            }
            Application.RaiseLog(condition, stackTrace, type);
        }
    }
}
