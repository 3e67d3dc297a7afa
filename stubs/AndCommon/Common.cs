// Stands in for And.Common.Common, the maker's helper library.
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace And.Common
{
    /// <summary>
    /// What a failure of background work does: shut the application down (Exit) or go on
    /// (Continue); both log it.
    /// </summary>
    public enum BackgroundExceptionAction
    {
        Exit,
        Continue
    }

    public static class Common
    {
        /// <summary>
        /// Runs action on the dispatcher's thread, waiting for it.
        /// </summary>
        public static void InvokeOnDispatcher(Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        /// <summary>
        /// Runs action on the dispatcher's thread and waits for it.
        /// </summary>
        public static void Invoke(Dispatcher dispatcher, Action action)
        {
            dispatcher.Invoke(action);
        }

        public static string GetCurrentProcessId()
        {
            return Process.GetCurrentProcess().Id.ToString();
        }

        /// <summary>
        /// Runs action; a failure is logged and handed to onError, then Exit shuts the application
        /// down and Continue goes on.
        /// </summary>
        public static void Execute(Action action, BackgroundExceptionAction onException, Action<Exception> onError = null)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Log(ex.ToString(), EventLogEntryType.Error);
                onError?.Invoke(ex);
                if (onException == BackgroundExceptionAction.Exit && Application.Current != null)
                    Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// The program's folder.
        /// </summary>
        public static string GetAppPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        }

        public static string GetDirectoryByFilePath(string filePath)
        {
            return Path.GetDirectoryName(filePath);
        }

        public static string PathCombin(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public static void Log(string message, EventLogEntryType type)
        {
            Trace.WriteLine(type + ": " + message);
        }
    }
}
