// Stand-in for the maker's logger (placed in namespace Alsanor, so every Alsanor.* file reaches it without a using), with its LogHandler hook, UnityLogHandler, and the global, Dradeto.Alsanor.SDK.Logging and Futurama_Alsanor names of it.
using System;
using System.Collections.Generic;

namespace Alsanor
{
    /// <summary>
    /// Receives every message Log writes, in place of the default output.
    /// </summary>
    public delegate void LogHandler(Log.Level level, string message);

    /// <summary>
    /// The logger. Each message goes to logHandler when one is set, otherwise to standard error;
    /// without a handler only Warning and Error are written unless the environment variable
    /// ALSANOR_LOG_LEVEL names a lower level (Debug or Info). Every message is also passed to
    /// addBreadcrumb and to Dradeto.Alsanor.SDK.Logging.Log.OnLog. A second string argument is
    /// extra detail, written in brackets after the message. Not static, so that other names of the
    /// logger can derive from it and reach the same members.
    /// </summary>
    public class Log
    {
        protected Log()
        {
        }

        public enum Level
        {
            Debug,
            Info,
            Warning,
            Error
        }

        public static event Action<string> addBreadcrumb;

        public static LogHandler logHandler { get; set; }

        static readonly Level _consoleLevel = ReadConsoleLevel();

        static Level ReadConsoleLevel()
        {
            Level level;
            string setting = System.Environment.GetEnvironmentVariable("ALSANOR_LOG_LEVEL");
            return Enum.TryParse(setting, true, out level) ? level : Level.Warning;
        }

        public static void Debug(string message)
        {
            Write(Level.Debug, message, null);
        }

        public static void DebugFormat(string format, params object[] args)
        {
            Write(Level.Debug, string.Format(format, args), null);
        }

        public static void Info(string message)
        {
            Write(Level.Info, message, null);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            Write(Level.Info, string.Format(format, args), null);
        }

        public static void Warning(string message, string context = null)
        {
            Write(Level.Warning, message, context);
        }

        public static void WarningFormat(string format, params object[] args)
        {
            Write(Level.Warning, string.Format(format, args), null);
        }

        public static void Error(string message, string context = null)
        {
            Write(Level.Error, message, context);
        }

        /// <summary>
        /// Logs the exception, with the additional values as "key=value" details.
        /// </summary>
        public static void Error(Exception exception, string message, IDictionary<string, object> additional)
        {
            List<string> details = new List<string>();
            if (additional != null)
            {
                foreach (KeyValuePair<string, object> pair in additional)
                {
                    details.Add(pair.Key + "=" + pair.Value);
                }
            }
            Write(Level.Error, message == null ? exception.ToString() : message + ": " + exception, string.Join(", ", details));
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            Write(Level.Error, string.Format(format, args), null);
        }

        /// <summary>
        /// Logs an error when condition is false; returns condition.
        /// </summary>
        public static bool Assert(bool condition, string message, string context = null)
        {
            if (!condition)
            {
                Write(Level.Error, "ASSERT FAILED : " + message, context);
            }
            return condition;
        }

        /// <summary>
        /// Logs a warning when condition is false.
        /// </summary>
        public static void AssertWarning(bool condition, string message)
        {
            if (!condition)
            {
                Write(Level.Warning, "ASSERT FAILED : " + message, null);
            }
        }

        /// <summary>
        /// Logs an error and throws InvalidOperationException when condition is false.
        /// </summary>
        public static void AssertFatal(bool condition, string message, string context = null)
        {
            if (!condition)
            {
                Write(Level.Error, "FATAL ASSERT FAILED : " + message, context);
                throw new InvalidOperationException(message);
            }
        }

        static void Write(Level level, string message, string context)
        {
            string text = string.IsNullOrEmpty(context) ? message : message + " (" + context + ")";
            if (logHandler != null)
            {
                logHandler(level, text);
            }
            else if (level >= _consoleLevel)
            {
                Console.Error.WriteLine("[" + level + "] " + text);
            }
            if (addBreadcrumb != null)
            {
                addBreadcrumb(text);
            }
            global::Dradeto.Alsanor.SDK.Logging.Log.Raise(level, text);
        }
    }

    /// <summary>
    /// A LogHandler that writes to Unity's console (UnityEngine.Debug).
    /// </summary>
    public static class UnityLogHandler
    {
        public static void Log(global::Alsanor.Log.Level level, string message)
        {
            switch (level)
            {
                case global::Alsanor.Log.Level.Error:
                    UnityEngine.Debug.LogError(message);
                    break;
                case global::Alsanor.Log.Level.Warning:
                    UnityEngine.Debug.LogWarning(message);
                    break;
                default:
                    UnityEngine.Debug.Log(message);
                    break;
            }
        }
    }
}

/// <summary>
/// The global name of the logger (for files outside the Alsanor.* namespaces); the same logger.
/// </summary>
public class Log : Alsanor.Log
{
    Log()
    {
    }
}

namespace Dradeto.Alsanor.SDK.Logging
{
    /// <summary>
    /// The SDK-side name of the logger: OnLog receives every message Alsanor.Log writes.
    /// </summary>
    public static class Log
    {
        public static event Action<global::Alsanor.Log.Level, string> OnLog;

        internal static void Raise(global::Alsanor.Log.Level level, string message)
        {
            if (OnLog != null)
            {
                OnLog(level, message);
            }
        }
    }
}

namespace Futurama_Alsanor
{
    /// <summary>
    /// The name PaymentService aliases (`Log = Futurama_Alsanor.Log`); the same logger.
    /// </summary>
    public class Log : global::Alsanor.Log
    {
        Log()
        {
        }
    }
}
