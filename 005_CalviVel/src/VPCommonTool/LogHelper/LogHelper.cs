/*
 * Passes info and error messages, with any exception, to the shared log that LogFactory provides.
 */
namespace VPCommonTool.LogHelper
{
    using System;
    using CalviVel.Utility;

    public static class LogHelper
    {
        public static void Info(string message)
        {
            LogFactory.Log.Info(message);
        }

        public static void Error(string message, Exception exception)
        {
            LogFactory.Log.Error(message, exception);
        }
    }
}
