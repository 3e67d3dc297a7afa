using System.Collections.Generic;
using System.Windows.Controls;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Thumbnail
{
    /// <summary>
    /// A window's UI host: an action for one of its parts travels as the named UI event of the
    /// action (EventName, with its argument).
    /// </summary>
    public class MessageContext
    {
        private static readonly Dictionary<string, MessageContext> contexts = new Dictionary<string, MessageContext>();

        public static MessageContext GetMessageContext(string name)
        {
            lock (contexts)
            {
                MessageContext context;
                if (!contexts.TryGetValue(name, out context))
                    contexts[name] = context = new MessageContext();
                return context;
            }
        }

        public UIHosting UIHosting { get; } = new UIHosting();
    }

    public class UIHosting
    {
        /// <summary>
        /// Tells the part host the action, with its argument.
        /// </summary>
        public void ExecuteAction(string host, string action, object argument, bool async)
        {
            EventBus.UIEvent.Publish(new UIEventArgs(action, argument));
        }
    }

    /// <summary>The parts of the main window.</summary>
    public enum WorkbenchUI
    {
        ClipHost,
    }

    /// <summary>The named UI events of the pages.</summary>
    public enum UIEventName
    {
        OnActiveClipChanged,
        ScreenHolderChanged,
        ActiveClipImageChanged,
        ActiveClipHorizontalMirrorChanged,
        ActiveClipVerticalMirrorChanged,
    }

    /// <summary>The look of the program; it has one.</summary>
    public class UIStyleManager
    {
        public static UIStyleManager Instance { get; } = new UIStyleManager();

        public object CurrentStyle { get; } = new object();
    }

    /// <summary>The screen-capture devices, by key (stand-in: the screen, which captures nothing here).</summary>
    public class CaptureDeviceManager
    {
        public const string ScreenSysCaptureKey = "ScreenSysCapture";

        public static CaptureDeviceManager Instance { get; } = new CaptureDeviceManager();

        private readonly SysCaptureDevice screen = new SysCaptureDevice();

        public object GetDevice(string key)
        {
            return key == ScreenSysCaptureKey ? screen : null;
        }
    }

    public class SysCaptureDevice
    {
    }

    /// <summary>Whether the program runs as the VP board (it does).</summary>
    public static class UIConstants
    {
        public static bool VP = true;
    }

    /// <summary>The files the board device still has to send back after a merge (none here).</summary>
    public static class GoodsProperties
    {
        public static int RecoverFileCount;
    }

    /// <summary>
    /// The board device's page-picture requests. The pages draw their own pictures, so each request
    /// is answered at once: the tile view hears that the page's picture is ready
    /// (UIEventType.UpdateTileImageEnd with the page's index).
    /// </summary>
    public static class TCPSendCmdData
    {
        public static void RefreshImageStart(short index)
        {
            EventDispatch.OnUIEvent(new UIEventArgs(UIEventType.UpdateTileImageEnd, (int)index));
        }

        public static void GetFileStart(short index)
        {
            RefreshImageStart(index);
        }

        public static void RefreshImageStartList(List<short> indexes)
        {
            foreach (short index in indexes)
                RefreshImageStart(index);
        }
    }

    /// <summary>The tile view's scroller (its ScrollChangedEvent is the scroll viewer's).</summary>
    public class VBExternalDragScrollControl : ScrollViewer
    {
    }

    public static class LoggerHelper
    {
        public static void Info(string message)
        {
            LogFactory.Log.Info(message);
        }
    }
}
