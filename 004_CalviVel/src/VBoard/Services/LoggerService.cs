/*
 * Routes messages of three levels to the program's shared log, and lets a WinForms browser hide
 * script errors.
 */
namespace VBoard.Services
{
    using CalviVel.Utility;

    public enum LogType
    {
        Debug,
        Info,
        Error,
    }

    public class LoggerService
    {
        public static LoggerService Instance { get; } = new LoggerService();

        public void WriteLine(string message, LogType type)
        {
            switch (type)
            {
                case LogType.Error:
                    LogFactory.Log.Error(message);
                    break;
                case LogType.Info:
                    LogFactory.Log.Info(message);
                    break;
                // Covers Debug and any number outside the enum. For example, (LogType)7 is logged
                // as debug.
                default:
                    LogFactory.Log.Debug(message);
                    break;
            }
        }
    }

    public static class WebBrowserExtensions
    {
        public static void SuppressScriptErrors(this System.Windows.Forms.WebBrowser browser, bool suppress)
        {
            browser.ScriptErrorsSuppressed = suppress;
        }
    }
}
