namespace CalviVel.Utility
{
    using System.Diagnostics;
    using log4net;

    /// <summary>Logger.Log(text, entry type), Logger.Info(text), Logger.GetInstance().Error(text).</summary>
    public static class Logger
    {
        public static ILog GetInstance()
        {
            return LogFactory.Log;
        }

        public static void Info(string message)
        {
            LogFactory.Log.Info(message);
        }

        /// <summary>Writes at the level that matches the event-log entry type.</summary>
        public static void Log(string message, EventLogEntryType type)
        {
            switch (type)
            {
                case EventLogEntryType.Error:
                case EventLogEntryType.FailureAudit:
                    LogFactory.Log.Error(message);
                    break;
                case EventLogEntryType.Warning:
                    LogFactory.Log.Warn(message);
                    break;
                default:
                    LogFactory.Log.Info(message);
                    break;
            }
        }
    }

    /// <summary>The video views' logger (imported there as Logger).</summary>
    public static class GlobalLogger
    {
        public static void LogMessagePivot(string message)
        {
            LogFactory.Log.Error(message);
        }
    }

    /// <summary>LogHelper.WriteLog(text), LogHelper.Log(tag, text), LogHelper.Instance.Logger.</summary>
    public class LogHelper
    {
        public static LogHelper Instance { get; } = new LogHelper();

        public ILog Logger
        {
            get { return LogFactory.Log; }
        }

        public static void WriteLog(string message)
        {
            LogFactory.Log.Info(message);
        }

        public static void Log(string tag, string message)
        {
            LogFactory.Log.Info(tag + " " + message);
        }
    }

    /// <summary>The meeting creation log (VLog.info).</summary>
    public static class VLog
    {
        public static void info(string message)
        {
            LogFactory.Log.Info(message);
        }
    }

    /// <summary>Traces what a user does, tagged with the user's ID once it is known.</summary>
    public static class LogUserHelper
    {
        private static string userID;

        public static void SetUserID(string id)
        {
            userID = id;
        }

        public static void Trace(string message, string source)
        {
            LogFactory.Log.Info("[" + source + "][" + userID + "] " + message);
        }
    }
}
