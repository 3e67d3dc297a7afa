// The shared UI state of the meeting windows (gaps/005.md G17: Rating, MeetingTipsInfo), written
// from those views.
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
}
