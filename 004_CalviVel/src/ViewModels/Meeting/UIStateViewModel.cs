namespace CalviVel.ViewModels.Meeting
{
    using Microsoft.Practices.Prism.ViewModel;

    public class UIStateViewModel : NotificationObject
    {
        public static UIStateViewModel Instance { get; } = new UIStateViewModel();

        private string _ScoreStarLabelInfo;

        /// <summary>The score of the star last clicked, "1" to "5".</summary>
        public string ScoreStarLabelInfo
        {
            get { return _ScoreStarLabelInfo; }
            set { _ScoreStarLabelInfo = value; RaisePropertyChanged(); }
        }

        private bool _BtnUnbinding_Visible;

        public bool BtnUnbinding_Visible
        {
            get { return _BtnUnbinding_Visible; }
            set { _BtnUnbinding_Visible = value; RaisePropertyChanged(); }
        }
    }

    /// <summary>The meeting user as the 005 tips banner (Views/Meeting/MeetingTipsInfo) reads it.</summary>
    public static class Constants
    {
        public static MeetingUserInfo UserInfo { get; } = new MeetingUserInfo();
    }

    public class MeetingUserInfo
    {
        public MeetingUser user { get; } = new MeetingUser();

        /// <summary>Whether this board shares its own desktop; nothing in this program does.</summary>
        public bool isLocalDesktopCapture { get; set; }
    }

    public class MeetingUser
    {
        /// <summary>Whether this user holds the host role in the current meeting.</summary>
        public bool IsHost
        {
            get { return CalviVel.Utility.Global.CurrentMeeting?.IsHostRole == true; }
        }
    }
}
