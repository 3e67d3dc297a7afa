namespace CalviVel.Data
{
    using GL;
    using InkPad.Common;
    using InkPad.Common.Net;
    using InkPad.Protocol.WP;
    using InkPad.Protocol.WP.Common;
    using InkPad.Protocol.WP.Control;
    using InkPad.Protocol.WP.Data;
    using InkPad.Protocol.WP.Meta;
    using InkPad.Protocol.WP.Notify;
    using Microsoft.Practices.Prism;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Ink;
    using VBoard.Library;
    using VBoard.Message;
    using VBoard.Module;
    using VBoard.Service;
    using CalviVel.Utility;
    using TalroDor;
    using TalroDor.Extensions;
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

        private void OnP2PDataReceived(object sender, DataEventArgs e)
        {
        }

        private void OnClosed()
        {
        }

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
