using RR = InkPad.Protocol.RR;

namespace VBoard.Local
{
    using System;
    using System.Collections.Generic;
    using CalviVel.Toolbar;
    using InkPad.Protocol;
    using MeetingService;

    public class ServerDataProvider
    {
        private static readonly Dictionary<string, int> rooms = new Dictionary<string, int>();
        private readonly string address;
        private readonly int port;

        private ServerDataProvider(string address, int port)
        {
            this.address = address;
            this.port = port;
        }

        public static ServerDataProvider CreateInstance(string address, int port)
        {
            return new ServerDataProvider(address, port);
        }

        /// <summary>The data channel's port; -1 when no data channel address is set.</summary>
        public int GetPort()
        {
            return string.IsNullOrEmpty(this.address) ? -1 : this.port;
        }

        public RR.Response GetRespData(RR.Request request)
        {
            var meeting = request.GroupID == null ? null : MeetingServer.Instance.Find(request.GroupID);
            if (meeting == null)
            {
                const string error = "会议不存在";
                return new RR.Response(new UID { roomID = -1, clientType = "", CID = request.GroupID }, error, null) { status = error };
            }
            int room;
            lock (rooms)
            {
                if (!rooms.TryGetValue(meeting.ID, out room))
                {
                    room = rooms.Count + 1;
                    rooms[meeting.ID] = room;
                }
            }
            return new RR.Response(new UID { roomID = room, clientType = request.Type.ToString(), CID = meeting.ID }, null, "http://" + this.address + "/" + meeting.ID)
            {
                status = "ok",
                Ip = this.address,
                Groupcode = meeting.ID,
                about = "",
                Host = this.address,
                Port = this.port,
                roomPassword = meeting.Password,
                Roomhost = this.address,
                Roomport = this.port,
                accessToken = Guid.NewGuid().ToString("N"),
            };
        }
    }

    /// <summary>What the QR share shows: the data channel's status, the room's link, its password and the QR code.</summary>
    public class Response
    {
        public string status { get; set; }

        public string url { get; set; }

        public string password { get; set; }

        public string description { get; set; }
    }

    /// <summary>The document host's main window (RootLayout), the data channel's address and the top page.</summary>
    public class ViewConstant
    {
        private HostWindow mainWindow;

        public static ViewConstant Instance { get; } = new ViewConstant();

        /// <summary>The document host's window (made on first use).</summary>
        public HostWindow MainWindow
        {
            get { return this.mainWindow ?? (this.mainWindow = new HostWindow()); }
        }

        /// <summary>The data channel's address (the DataChannelServer setting, else this computer).</summary>
        public string ServerAddr
        {
            get { return System.Configuration.ConfigurationManager.AppSettings["DataChannelServer"] ?? "127.0.0.1"; }
        }

        /// <summary>The page shown on top (0: the board).</summary>
        public int TopPage { get; set; }
    }

    /// <summary>The document host's window; its RootLayout takes overlays such as the loading sign.</summary>
    public class HostWindow : System.Windows.Window
    {
        public HostWindow()
        {
            this.RootLayout = new System.Windows.Controls.Grid();
            this.Content = this.RootLayout;
        }

        public System.Windows.Controls.Grid RootLayout { get; private set; }
    }
}
