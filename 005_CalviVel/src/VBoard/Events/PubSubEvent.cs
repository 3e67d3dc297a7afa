namespace VBoard.Events
{
    using System;
    using System.Linq;

    public delegate void SubEventHandler<T>(T e);

    /// <summary>
    /// The application's events of T: RaisExeEvent passes the arguments to every AppEvent handler
    /// on the raiser's thread, and a handler may write its answer into them. Adding a handler that
    /// is already there changes nothing.
    /// </summary>
    public static class PubSubEvent<T>
    {
        private static readonly object locker = new object();
        private static SubEventHandler<T> handlers;

        public static event SubEventHandler<T> AppEvent
        {
            add
            {
                lock (locker)
                {
                    if (handlers == null || !handlers.GetInvocationList().Contains(value))
                        handlers += value;
                }
            }
            remove
            {
                lock (locker) handlers -= value;
            }
        }

        public static void RaisExeEvent(T e)
        {
            SubEventHandler<T> current;
            lock (locker) current = handlers;
            current?.Invoke(e);
        }
    }

    /// <summary>What an application event (UIEventArgs.Operation) asks for or reports.</summary>
    public enum Operations
    {
        None,
        CurrentMeetingEntered,
        QueryLayout,
        QueryCurrentLayout,
        SwitchToVideoLayout,
        ReduceVideoWindowWhenWhiteBoard,
        SwitchToPrevious,
        SwitchToNext,
        LiftHand,
        ShowOrHideMemberVideo,
    }
}
