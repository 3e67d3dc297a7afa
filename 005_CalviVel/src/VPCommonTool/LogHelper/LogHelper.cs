// The log calls of ViewModel/Video/AudioSettingViewModel.cs (gaps/005.md G12: LogHelper.Info/Error
// in the namespace VPCommonTool.LogHelper), written from those calls over the program's log.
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
