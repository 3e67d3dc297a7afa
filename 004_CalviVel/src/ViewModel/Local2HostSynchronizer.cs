using System.Threading;
using CalviVel.Agent;
using CalviVel.Model;
using CalviVel.Service;
using CalviVel.Utility;
using InkPad.AgentProxy;
using InkPad.Protocol.WP;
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
        }

        private  void SyncClientToHost()
        {
            this.InnerSync();
        }

        private bool InnerSync()
        {
            return true;
        }
        private void ClipManager_Received(object sender, ValueEventArgs<ProtocolBase> e)
        {

            var p = e.Value;

            if (p is ClientDataOnOKServerResultProtocol)
            {
                var pRes = p as ClientDataOnOKServerResultProtocol;
            }
        }

        private void ClipManager_Sent(object sender, ValueEventArgs<ProtocolBase> e)
        {

            var p = e.Value;

            // A sent result protocol releases whoever waits on the event.
            if (p is ClientDataOnOKServerResultProtocol)
            {
                this._AutoResetEvent.Set();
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
