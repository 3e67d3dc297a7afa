// The background-work helpers the free-meeting windows call (gaps/004-menu.md 3.4: And.Common.Common),
// written from those calls: run work on a window's dispatcher, and run work that may fail.
namespace And.Common
{
    using System;
    using System.Windows.Threading;
    using CalviVel;
    using CalviVel.Utility;

    public static partial class Common
    {
        /// <summary>Runs the action on the dispatcher's thread and waits for it.</summary>
        public static void Invoke(Dispatcher dispatcher, Action action)
        {
            dispatcher.Invoke(action);
        }

        /// <summary>Runs the action on the dispatcher's thread: at once when already there, else queued.</summary>
        public static void InvokeOnDispatcher(Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Runs the action; a failure is logged and passed to onError, then Continue goes on and
        /// Exit throws it on.
        /// </summary>
        public static void Execute(Action action, BackgroundExceptionAction onException, Action<Exception> onError = null)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogFactory.Log.Error(ex);
                onError?.Invoke(ex);
                if (onException == BackgroundExceptionAction.Exit)
                {
                    throw;
                }
            }
        }
    }
}

namespace CalviVel
{
    /// <summary>What And.Common.Common.Execute does after the work failed.</summary>
    public enum BackgroundExceptionAction
    {
        Exit,
        Continue,
    }
}
