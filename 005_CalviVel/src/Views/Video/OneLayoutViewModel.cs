namespace CalviVel.Views.Video
{
    using System.Linq;
    using System.Windows;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Prism.Commands;

    using InkPad.Protocol;

    using CalviVel.Data;
    using CalviVel.Utility;
    using VBoard.Controllers;
    using CalviVel.Views;
    using CalviVel.ViewModels.Video;

    using Logger = CalviVel.Utility.GlobalLogger;

    using CalviVel.Controls.Tools;
    using CalviVel.Views.Setting.Common;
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

        #region Public Methods


        public override void UpdateStream()
        {
            this.InternalUpdateStream();

        }
        #endregion Public Methods

        #region Protected Methods

        protected override void InternalOnNavigateTo(NavigationContext context)
        {
            this.InternalUpdateStream();
        }

        protected override void InternalOnNavigateFrom(NavigationContext context)
        {
            // Leaving the view clears both cells. Later stream updates skip null cells.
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
                var session = SessionManager.Instance.FirstOrDefault(s => { return IsMainStream(s); });

                var main = session == null ?
                            SessionManager.Instance.Self :
                            session.SessionId;
                if (this.PlayerMain != null)
                    this.PlayerMain.StreamId = main;

                if (this.PlayerSelf != null)
                    this.PlayerSelf.StreamId = SessionManager.Instance.Self;

                // Setting null and then the same object raises PropertyChanged twice, so bindings
                // rebind and pick up the new StreamId.
                var reflesh = this.PlayerMain;
                this.PlayerMain = null;
                this.PlayerMain = reflesh;

                var self = this.PlayerSelf;
                this.PlayerSelf = null;
                this.PlayerSelf = self;
            });
        }
        #endregion
    }
}
