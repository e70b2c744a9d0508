// Stand-in for Unity's Time, Application, LogType and Debug, written for this project's tests.
// It is not Unity's code. Time is advanced only by the stand-in's Engine.Step; Debug writes to the
// console and raises Application.logMessageReceived, as Unity's log does.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_FixedDeltaTime = 0.02f;

        // Length of one engine step; Engine.Step uses it.
        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set
            {
                if (!(value > 0f))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "fixedDeltaTime must be positive.");
                }
                s_FixedDeltaTime = value;
            }
        }

        // Engine time in seconds since the start (or the last Engine.Reset).
        public static float time { get; private set; }

        public static float fixedTime { get; private set; }

        // The length of the current step (the stand-in runs only fixed steps).
        public static float deltaTime { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float now, float dt)
        {
            time = now;
            fixedTime = now;
            deltaTime = dt;
            frameCount++;
        }

        internal static void ResetTime()
        {
            time = 0f;
            fixedTime = 0f;
            deltaTime = 0f;
            frameCount = 0;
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

        public static bool isPlaying
        {
            get { return true; }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(condition, stackTrace, type);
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
            Write(LogType.Log, ToText(message), "");
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, ToText(message), "");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message), "");
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, ToText(message), "");
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message), "");
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, ToText(message), "");
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), "");
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                return;
            }
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static string ToText(object message)
        {
            return message != null ? message.ToString() : "Null";
        }

        // Log messages go to standard output, the rest to standard error.
        private static void Write(LogType type, string condition, string stackTrace)
        {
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
