using System;
using CalviVel.Utility;
using InkPad.Protocol.WP;

namespace CalviVel.ViewModels.Ink
{
    /// <summary>
    /// The numbers of the whiteboard's events.
    /// </summary>
    public enum EventIDs
    {
        ToolbarControlsUpdate,
        NagativeInkViewColorChanged,
        HandleInkCommand,
        CopyResult,
        PenColorChanged,
        SaveWithNewPassword,
        SaveCompleted,
        ClipBackgroundChanged,
        NagativeInkViewBackgroundChanged,
        NagativeInkViewPercentChanged,
        TransparentInkViewColorChanged,
        NagativeInkViewImageChanged,
        PasswordOfClip
    }

    /// <summary>
    /// Who sent an event, and for which event.
    /// </summary>
    public class EventInfo
    {
        public int EventID { get; set; }

        public object Sender { get; set; }
    }

    /// <summary>
    /// The data of a CopyResult event: the strokes copied; Null: nothing was copied.
    /// </summary>
    public class StrokeCollectEventArgs : EventArgs
    {
        public static readonly StrokeCollectEventArgs Null = new StrokeCollectEventArgs(null);

        public StrokeCollectEventArgs(System.Windows.Ink.StrokeCollection strokes)
        {
            Strokes = strokes;
        }

        public System.Windows.Ink.StrokeCollection Strokes { get; private set; }
    }

    public class EventManager
    {
        private static readonly EventManager instance = new EventManager();

        public static EventManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Publishes event id with its sender information and data.
        /// </summary>
        public void Publish(int id, object info, object data)
        {
            EventBus.UIEvent.Publish(new UIEventArgs(id, info, data));
        }

        /// <summary>
        /// The handler gets the events published under id.
        /// </summary>
        public void Subscribe(int id, Action<UIEventArgs> handler)
        {
            EventBus.UIEvent.Subscribe(handler, e => e.Message != null && e.Message.Id == id);
        }
    }

    /// <summary>
    /// The whiteboard's log (the program's log4net log).
    /// </summary>
    public class Log
    {
        private static readonly Log instance = new Log();

        public static Log GetInstance()
        {
            return instance;
        }

        public void AddLog(string message)
        {
            LogFactory.Log.Info(message);
        }

        public void Debug(string message)
        {
            LogFactory.Log.Debug(message);
        }
    }

    public static class DataType
    {
        public enum TYPE
        {
            DT_MSG_Add,
            DT_MSG_Delete
        }
    }

    /// <summary>
    /// Sends the whiteboard's messages to the other clients, through the active clip manager
    /// (ClipManager.Current; a local board sends nothing).
    /// </summary>
    public class NetworkMgr
    {
        public static NetworkMgr Instance { get; } = new NetworkMgr();

        public void sendMsg(DataProtocol data)
        {
            CalviVel.Data.ClipManager manager = CalviVel.Data.ClipManager.Current;
            if (manager != null)
                manager.SendProtocol(data);
        }
    }
}
