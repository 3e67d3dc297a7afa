namespace CalviVel.Data
{
    using InkPad.Common;
    using InkPad.Common.Net;
    using InkPad.Protocol.WP;
    using InkPad.Protocol.WP.Common;
    using InkPad.Protocol.WP.Control;
    using InkPad.Protocol.WP.Data;
    using InkPad.Protocol.WP.Meta;
    using InkPad.Protocol.WP.Notify;
    using Microsoft.Practices.Prism;
    using CommonServiceLocator;
    using Unity;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Ink;
    using CalviVel.Utility;
    using CalviVel.ViewModel;
    using Calvivel.OSS.Provider;

    public partial class RemoteClipManager : ClipManager, IProtocolProcessor
    {
        /// <summary>
        /// Handlers live in these private delegate fields through the explicit add and remove
        /// accessors below. A null field means nothing is subscribed, so raising code must check
        /// for null first.
        /// </summary>
        private EventHandler<CloseEventArgs> _Closed;
        private EventHandler<ReconnectEventArgs> _Reconnect;
        private EventHandler<ValueEventArgs<ProtocolBase>> _Sent;
        private EventHandler<ValueEventArgs<ProtocolBase>> _Received;
        private AsyncTcpClient _Client;
        private Host2LocalSynchronizer _Host2Local;
        private Local2HostSynchronizer _Local2Host;
        private Size _RemoteSize;
        private BinaryFormatFactory<ProtocolBase> _ProtocolFactory;
        private CloseReason _Reason;
        private int keepAliveSuccessInterval;
        private EndPoint remoteEndPoint;
        private string securityKey;
        private int seq;
        private DateTime lastReceiveDate;
        private System.Threading.Timer keepAliveTimer;
        private bool reconnecting;
        private AutoResetEvent _SyncEvent;
        private int _SyncCount;
        private bool disposed;
        private MessageQueue<SendProtocolContext> SendBuffer;
        private MessageQueue<ReceiveProtocolContext> ReceiveBuffer;
        private Thread _SendProtocolThread;
        private Thread _ReceiveProtocolThread;
        /// <summary>
        /// A Dictionary holds one MethodInfo per Type, so each protocol type maps to at most one
        /// handler method.
        /// </summary>
        private Dictionary<Type, MethodInfo> _ProtocolProcessMethods;

        /// <summary>
        /// The limit is passed straight to ClipManager. The protocol factory is created here,
        /// before any connection exists.
        /// </summary>
        public RemoteClipManager(int limit) : base(limit)
        {
            this._ProtocolFactory = new BinaryFormatFactory<ProtocolBase>();
            // Each page's background set here goes to the other clients (OnClipBackgroundChanged).
            this.CollectionChanged += OnClipsChanged;
        }

        /// <summary>
        /// The meeting's whiteboard server at ip:port (read from the settings by the caller);
        /// Connect() connects to it. No ip: there is no server, and the board stays unconnected.
        /// </summary>
        public RemoteClipManager(string ip, int port) : this(Global.ClipCountLimit)
        {
            if (!string.IsNullOrEmpty(ip))
                this.remoteEndPoint = Global.PraseIPEndPoint(ip, port);
        }

        public event EventHandler<CloseEventArgs> Closed
        {
            add { this._Closed += value; }
            remove { this._Closed -= value; }
        }

        public event EventHandler<ReconnectEventArgs> Reconnect
        {
            add { this._Reconnect += value; }
            remove { this._Reconnect -= value; }
        }

        /// <summary>
        /// Internal, so only code in this assembly can watch raw protocols as they are received or
        /// sent.
        /// </summary>
        internal event EventHandler<ValueEventArgs<ProtocolBase>> Received
        {
            add { this._Received += value; }
            remove { this._Received -= value; }
        }

        internal event EventHandler<ValueEventArgs<ProtocolBase>> Sent
        {
            add { this._Sent += value; }
            remove { this._Sent -= value; }
        }

        /// <summary>
        /// One message from the server, on the client's receive thread, in arrival order: it is
        /// scaled from the host's canvas to ours and queued for the receive thread. The server's
        /// answer to Connect names the host's canvas, so the pages' contents that follow it at once
        /// are scaled before the receive thread has applied the answer.
        /// </summary>
        private void OnP2PDataReceived(object sender, DataEventArgs e)
        {
            if (sender != this._Client)
                return;
            ProtocolBase protocol = this._ProtocolFactory.Deserialize(e.Data, e.Offset, e.Length);
            this.lastReceiveDate = DateTime.Now;
            InitializeProtocol initialize = protocol as InitializeProtocol;
            if (initialize != null && initialize.ClipGroup != null)
                this.RemoteSize = new Size(initialize.ClipGroup.Width, initialize.ClipGroup.Height);
            Fit2(protocol, this.RemoteSize, this.Size);
            this.ReceiveBuffer.Enqueue(new ReceiveProtocolContext { Data = protocol });
        }

        /// <summary>
        /// The connection ended. Closed is raised when it was ended on purpose (Close, the
        /// server's CloseProtocol, a timeout: Reason is set); a dropped link is connected again by
        /// the keep-alive timer (Reconnect).
        /// </summary>
        private void OnClosed()
        {
            if (this.Reason == CloseReason.None)
                return;
            EventHandler<CloseEventArgs> closed = this._Closed;
            if (closed != null)
                closed(this, new CloseEventArgs(this.Reason));
        }

        /// <summary>
        /// The whiteboard server sends no peer endpoint (no peer-to-peer link), so nothing raises
        /// this.
        /// </summary>
        private void OnP2PEndPointReceived(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wraps an outgoing protocol. ToString returns an empty string when Data is null, so
        /// logging a context never throws on a missing protocol.
        /// </summary>
        public class SendProtocolContext
        {
            public ProtocolBase Data { get; set; }

            public override string ToString()
            {
                return this.Data == null ? string.Empty : this.Data.ToString();
            }
        }

        /// <summary>
        /// Incoming counterpart of SendProtocolContext, with the same null-safe ToString.
        /// </summary>
        public class ReceiveProtocolContext
        {
            public ProtocolBase Data { get; set; }

            public override string ToString()
            {
                return this.Data == null ? string.Empty : this.Data.ToString();
            }
        }
    }
}
