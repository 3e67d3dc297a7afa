using System;
using InkPad.Protocol.WP.Control;

namespace CalviVel.Data
{
    /// <summary>
    /// The whiteboard connection closed, and why.
    /// </summary>
    public class CloseEventArgs : EventArgs
    {
        public CloseEventArgs(CloseReason reason)
        {
            Reason = reason;
        }

        public CloseReason Reason { get; private set; }
    }

    /// <summary>
    /// A reconnect ended (Result); UserName names the user who came back, null for this client.
    /// </summary>
    public class ReconnectEventArgs : EventArgs
    {
        public ReconnectEventArgs(bool result, string userName)
        {
            Result = result;
            UserName = userName;
        }

        public bool Result { get; private set; }

        public string UserName { get; private set; }
    }
}
