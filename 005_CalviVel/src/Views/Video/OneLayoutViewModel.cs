namespace CalviVel.Views.Video
{
    using System.Linq;
    using System.Windows;
    using Microsoft.Practices.Prism.Regions;

    using InkPad.Protocol;

    using CalviVel.Data;
    using CalviVel.Utility;
    using CalviVel.Views;
    using CalviVel.ViewModels.Video;

    using Logger = CalviVel.Utility.GlobalLogger;

    using System.Windows.Controls;

    public class OneLayoutViewModel : BaseLayoutViewModel
    {
        VideoCellViewModel playerMain;
        public VideoCellViewModel PlayerMain
        {
            get { return this.playerMain; }
            set
            {
                this.playerMain = value;
                this.RaisePropertyChanged("PlayerMain");
            }
        }
        VideoCellViewModel playerSelf;
        public VideoCellViewModel PlayerSelf
        {
            get { return this.playerSelf; }
            set
            {
                this.playerSelf = value;
                this.RaisePropertyChanged("PlayerSelf");
            }
        }

        #region Constructor
        public OneLayoutViewModel()
            : base()
        {
        }
        #endregion Constructor

        /// <summary>
        /// The sessions this layout shows: the main stream's and this board's, so the tiles are
        /// refreshed as either comes or goes.
        /// </summary>
        public override System.Collections.Generic.List<MeetingSession> AssignedSessions
        {
            get { return this.Meeting.SessionsSnap.Where(s => IsMainStream(s) || s == this.Meeting.SelfSession).ToList(); }
        }

        #region Public Methods


        public override void UpdateStream()
        {
            this.InternalUpdateStream();

        }
        #endregion Public Methods

        #region Protected Methods

        protected override void InternalOnNavigateTo(NavigationContext context)
        {
            // The two cells the view's tiles bind to, made each time, as leaving clears them.
            this.PlayerMain = new VideoCellViewModel();
            this.PlayerSelf = new VideoCellViewModel();
            this.InternalUpdateStream();
        }

        protected override void InternalOnNavigateFrom(NavigationContext context)
        {
            // Leaving the view clears both cells; stream updates skip them until it is entered again.
            this.PlayerMain = null;
            this.PlayerSelf = null;
        }


        #endregion Protected Methods

        #region Private Methods
        private void InternalUpdateStream()
        {
            // Bound properties change here, so the update is marshalled to the UI thread. Callers
            // do not wait for it.
            Execute.OnUIThreadAsync(() =>
            {
                // The first session that counts as the main stream wins. If there is none, the
                // local session fills the main cell as well.
                var session = MeetingSessionManager.Current.SessionsSnap.FirstOrDefault(s => { return IsMainStream(s); });

                var main = session == null ?
                            MeetingSessionManager.Current.SelfSession?.SessionId :
                            session.SessionId;
                if (this.PlayerMain != null)
                    this.PlayerMain.StreamID = main;

                if (this.PlayerSelf != null)
                    this.PlayerSelf.StreamID = MeetingSessionManager.Current.SelfSession?.SessionId;

                // Setting null and then the same object raises PropertyChanged twice, so bindings
                // rebind and pick up the new StreamID.
                var reflesh = this.PlayerMain;
                this.PlayerMain = null;
                this.PlayerMain = reflesh;

                var self = this.PlayerSelf;
                this.PlayerSelf = null;
                this.PlayerSelf = self;
            });
        }

        /// <summary>
        /// The main stream is the meeting host's, when the host is another member.
        /// </summary>
        private bool IsMainStream(MeetingSession s)
        {
            return s.Role == MeetingRole.Host && s.UserID != Global.OwnID;
        }
        #endregion
    }
}
