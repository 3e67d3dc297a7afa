/*
 * The board's connection state. IsConnected reads the TCP client live. SessionID is what the
 * server's InitializeProtocol gave, and RemoteSize is the host's canvas, used to scale messages
 * both ways. Reason records why the link was closed.
 */
namespace CalviVel.Data
{
    using InkPad.Common;
    using InkPad.Common.Net;
    using InkPad.Protocol.WP;
    using InkPad.Protocol.WP.Control;
    using Unity;
    using Microsoft.Practices.Prism;
    using InkPad.Protocol.WP.Notify;
    using System.Windows;
    using InkPad.Protocol.WP.Data;
    using System.Windows.Ink;
    using InkPad.Protocol.WP.Meta;
    using CommonServiceLocator;
    using CalviVel.Utility;
    using System.Runtime.Remoting.Messaging;
    using Calvivel.OSS.Provider;

    public partial class RemoteClipManager
    {
        public bool IsConnected
        {
            // False before Connect, after Close, and while a dropped link waits for the keep-alive
            // to reconnect.
            get { return this._Client != null && this._Client.IsConnected; }
        }

        /// <summary>
        /// The session the server gave this client (InitializeProtocol); null before.
        /// </summary>
        private string _SessionID;

        private string SessionID
        {
            get { return this._SessionID; }
        }

        public Size RemoteSize
        {
            get { return this._RemoteSize; }
            private set { this._RemoteSize = value; }
        }

        #region 私有属性和方法

        private CloseReason Reason
        {
            // None means the link dropped: OnClosed then raises nothing, and the keep-alive timer
            // connects again.
            get { return this._Reason; }
            set { this._Reason = value; }
        }
        #endregion

    }
}
