namespace VPCommonTool.Utility
{
    using System;
    using System.IO;
    using log4net;

    /// <summary>日志助手：the program's log, written through log4net as its configuration file says.</summary>
    public static class IpmLogHelper
    {
        private static readonly ILog log = LogManager.GetLogger("IpmLogHelper");

        /// <summary>The folder InitLogDirectory made for this run.</summary>
        public static string LogDirectory { get; private set; }

        public static void Info(string message)
        {
            log.Info(message);
        }

        public static void Warn(string message)
        {
            log.Warn(message);
        }

        public static void Debug(string message)
        {
            log.Debug(message);
        }

        public static void Error(string message)
        {
            log.Error(message);
        }

        /// <summary>Logs an object, such as an exception or its event arguments.</summary>
        public static void Error(object message)
        {
            var unhandled = message as System.Windows.Threading.DispatcherUnhandledExceptionEventArgs;
            if (unhandled != null)
                log.Error(unhandled.Exception.Message, unhandled.Exception);
            else
                log.Error(message);
        }

        /// <summary>Deletes one log file; a failure is logged and the file stays.</summary>
        public static void DeleteLogFile(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                log.Warn("log file not deleted: " + path, ex);
            }
        }

        /// <summary>Creates the named folder under the program's log folder for this run.</summary>
        public static void InitLogDirectory(string name)
        {
            LogDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", name);
            Directory.CreateDirectory(LogDirectory);
        }
    }
}
