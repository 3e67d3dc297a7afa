namespace VPSDK
{
    using System;
    using System.Windows.Controls;

    public class VSDK
    {
        private static readonly VSDK sdk = new VSDK();

        public static VSDK instance()
        {
            return sdk;
        }

        /// <summary>The whiteboard of a host: one board per host name.</summary>
        public VWhiteboard GetCurrentWhiteboard(string host)
        {
            return new VWhiteboard { Host = host };
        }
    }

    public class VWhiteboard
    {
        public string Host { get; set; }
    }

    /// <summary>The whiteboard windows: the lower one (Down) holds the board view and its adorner layer.</summary>
    public class WhiteboardManager
    {
        public WhiteboardWindow Down { get; } = new WhiteboardWindow();
    }

    public class WhiteboardWindow
    {
        public WhiteboardView WhiteBoardView { get; } = new WhiteboardView();
    }

    public class WhiteboardView
    {
        public Canvas AdornerCanvas { get; } = new Canvas();
    }

    /// <summary>The graph-publish and tool-assistant programs, which this program does not ship: nothing to exit.</summary>
    public class GraphPublishLibrary : IDisposable
    {
        public void ExitApplication()
        {
        }

        public void ExitToolAssistantApplication()
        {
        }

        public void Dispose()
        {
        }
    }
}
