using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using CalviVel.Data;
using CalviVel.Utility;
using InkPad.Protocol.WP;
using InkPad.Protocol.WP.Control;
using InkPad.Protocol.WP.Data;
using InkPad.Protocol.WP.Meta;
namespace CalviVel.ViewModel
{
    /// <summary>
    /// 客户端向主讲同步数据信息，客户端的同步数据只有涂鸦数据
    /// </summary>
    public class Local2HostSynchronizer
    {
        /// <summary>
        /// Coordinates syncing of this participant's drawing data to the presenter.
        /// </summary>
        RemoteClipManager _RemoteClipManager;

        AutoResetEvent _AutoResetEvent;

        int _SyncCount;

        public Local2HostSynchronizer(RemoteClipManager remoteClipManager)
        {
            this._RemoteClipManager = remoteClipManager;

            this._AutoResetEvent = new AutoResetEvent(false);
            this._SyncCount = 0;
            // The server's answers release the sends; its InitializeProtocol starts a sync.
            remoteClipManager.Received += ClipManager_Received;
        }

        private  void SyncClientToHost()
        {
            this.InnerSync();
        }

        /// <summary>
        /// Sends this participant's ink on the page it shows to the host, a stroke a message, each
        /// after the server's OK of the one before (ink drawn while the link was down never went;
        /// the host keeps a stroke it has once). False when an OK did not come in time.
        /// </summary>
        private bool InnerSync()
        {
            try
            {
                foreach (ProtocolBase protocol in GetInk())
                {
                    this._RemoteClipManager.SendProtocol(protocol);
                    if (!this._AutoResetEvent.WaitOne(5000))
                        return false;
                }
                return true;
            }
            finally
            {
                // The next request starts a new sync.
                Interlocked.Exchange(ref this._SyncCount, 0);
            }
        }

        /// <summary>
        /// The strokes of the page shown, read on the UI thread, which changes them.
        /// </summary>
        private List<ProtocolBase> GetInk()
        {
            System.Windows.Threading.Dispatcher dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
                return dispatcher.Invoke(new Func<List<ProtocolBase>>(GetInk));
            Clip clip = this._RemoteClipManager.ActiveClip;
            if (clip == null)
                return new List<ProtocolBase>();
            return clip.Strokes.Select(stroke => (ProtocolBase)new AddOrRemoveStrokeProtocol
            {
                ClipID = clip.ID,
                Added = new List<StrokeData> { RemoteClipManager.ToStrokeData(stroke) },
                Removed = new List<Guid>(),
            }).ToList();
        }

        private void ClipManager_Received(object sender, ValueEventArgs<ProtocolBase> e)
        {

            var p = e.Value;

            // The server's OK of a send releases whoever waits on the event.
            if (p is ClientDataOnOKServerResultProtocol)
            {
                this._AutoResetEvent.Set();
            }

            // A participant (re)connected: its ink goes to the host.
            if (p is InitializeProtocol && !((InitializeProtocol)p).IsHost)
            {
                TryStartSyncThread();
            }
        }

        private void ClipManager_Sent(object sender, ValueEventArgs<ProtocolBase> e)
        {

            var p = e.Value;

            if (p is ClientDataOnOKServerResultProtocol)
            {
                var pRes = p as ClientDataOnOKServerResultProtocol;
            }
        }

        private void TryStartSyncThread()
        {
            // Only the call that moves the count from 0 to 1 queues a sync; any other call undoes
            // its own increment, so at most one sync is queued at a time.
            if (Interlocked.Increment(ref this._SyncCount) <= 1)
            {
                // The event is cleared before the work is queued, so an earlier Set cannot release
                // a later wait.
                this._AutoResetEvent.Reset();
                ThreadPool.QueueUserWorkItem(state => SyncClientToHost());
            }
            else
            {
                Interlocked.Decrement(ref this._SyncCount);
            }
        }
    }
}
