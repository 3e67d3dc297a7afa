namespace CalviVel.ViewModels.Video
{
    using System.Threading;
    using CalviVel.Data;
    using Microsoft.Practices.Prism.ViewModel;

    /// <summary>What kind of member a tile shows: a phone, or a board or PC.</summary>
    public enum SessionType
    {
        Phone,
        Student,
    }

    /// <summary>
    /// One tile: the session it is assigned, the stream it plays (null while the tile is free),
    /// and the ID of its video window.
    /// </summary>
    public class VideoCellViewModel : NotificationObject
    {
        private static int lastWndId;
        private MeetingSession session;
        private string streamID;
        private SessionType sessionType;

        public MeetingSession Session
        {
            get { return this.session; }
            set { this.session = value; this.RaisePropertyChanged("Session"); }
        }

        public string StreamID
        {
            get { return this.streamID; }
            set { this.streamID = value; this.RaisePropertyChanged("StreamID"); }
        }

        public SessionType SessionType
        {
            get { return this.sessionType; }
            set { this.sessionType = value; this.RaisePropertyChanged("SessionType"); }
        }

        /// <summary>The video window this tile plays in, unique in the process.</summary>
        public int VideoWndId { get; } = Interlocked.Increment(ref lastWndId);
    }
}
