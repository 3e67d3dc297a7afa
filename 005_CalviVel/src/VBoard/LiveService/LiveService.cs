namespace VBoard.LiveService
{
    using System;
    using System.Collections.Generic;
    using Mirivan.LiveRoom;

    public interface ILiveService
    {
        MirivanLiveWrapper MirivanLiveWrapper { get; }
    }

    public class LiveService : ILiveService
    {
        public MirivanLiveWrapper MirivanLiveWrapper { get; } = new MirivanLiveWrapper();
    }

    /// <summary>
    /// Plays streams into video windows: each window (by its ID) shows at most one stream; the
    /// play result comes later through MirivanAVApi.PlayStateUpdated.
    /// </summary>
    public class MirivanLiveWrapper
    {
        private readonly Dictionary<int, string> streams = new Dictionary<int, string>();

        /// <summary>Plays the stream into the window with the handle hwnd, stopping what it showed before.</summary>
        public bool mirivanPlayStream(int videoWndId, uint hwnd, string streamId)
        {
            lock (this.streams)
            {
                string shown;
                if (this.streams.TryGetValue(videoWndId, out shown) && shown != streamId)
                {
                    this.mirivanStopPlayStream(videoWndId);
                }
                bool ok = MirivanAVApi.Instance.Room.StartPlayingStream(streamId, new IntPtr(hwnd));
                if (ok)
                {
                    this.streams[videoWndId] = streamId;
                }
                return ok;
            }
        }

        /// <summary>Stops the stream the window shows; false when it shows none.</summary>
        public bool mirivanStopPlayStream(int videoWndId)
        {
            lock (this.streams)
            {
                string shown;
                if (!this.streams.TryGetValue(videoWndId, out shown))
                {
                    return false;
                }
                this.streams.Remove(videoWndId);
                return MirivanAVApi.Instance.Room.StopPlayingStream(shown);
            }
        }
    }
}
