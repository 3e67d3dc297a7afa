using System;
using CalviVel.Utility;
using CommonServiceLocator;

namespace VBoard.Tools
{
    /// <summary>
    /// The one instance of T: the application's main window for a window, else the container's.
    /// </summary>
    public static class Singleton<T> where T : class
    {
        public static T Instance
        {
            get { return (System.Windows.Application.Current?.MainWindow as T) ?? ServiceLocator.Current.GetInstance<T>(); }
        }
    }

    public class IoC
    {
        public static IoC Instance { get; } = new IoC();

        public T Resolve<T>()
        {
            return ServiceLocator.Current.GetInstance<T>();
        }
    }

    public static class CommandHelper
    {
        /// <summary>
        /// Runs action; a failure is logged and goes no further.
        /// </summary>
        public static void ExecuteIgnoreException(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogFactory.Log.Error("ExecuteIgnoreException", ex);
            }
        }
    }

    /// <summary>
    /// Messages by token, over the program's one aggregator (named events).
    /// </summary>
    public class Messenger
    {
        public static Messenger Default { get; } = new Messenger();

        /// <summary>
        /// Publishes message under token for the handlers of TTarget.
        /// </summary>
        public void Send<TMessage, TTarget>(TMessage message, object token)
        {
            UIEventAggregator.GetUIEventAggregator().Publish(Convert.ToString(token), message);
        }
    }

    /// <summary>
    /// The receivers of the meeting commands (Messenger's target).
    /// </summary>
    public class CommandController
    {
    }
}
