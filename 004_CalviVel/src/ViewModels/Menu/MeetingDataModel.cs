using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Data;
namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// 会议界面会议选择后遇到发
    /// </summary>
    public class MeetingDataModel:NotificationObject
    {
        private DelegateCommand act;
        /// <summary>
        /// Read through on each get with no change notice, so a later rename of the mode is not
        /// pushed to bindings.
        /// </summary>
        public  string Name => boardType == null ? MeetingMode.ToString() : ((CalviVel.Service.EMeetingBoardType)boardType).ToString();
        public DelegateCommand Command
        {
            get => act;
            set
            {
                act = value;
                RaisePropertyChanged("Command");
            }
        }
        private bool _IsChecked;
        public bool IsChecked { get => _IsChecked; set {  _IsChecked = value; RaisePropertyChanged("IsChecked"); } }
        private  CalviVel.Data.MeetingModes MeetingMode;
        private int? boardType;
        public MeetingDataModel(MeetingModes modes) {

            // Raised in the constructor, so no handler is attached yet and this notification
            // reaches no one. The saved meeting mode is the default one.
            IsChecked = modes == AppData.Current.MeetingMode;
            MeetingMode = modes;
        }

        /// <summary>
        /// A meeting/board mode (CalviVel.Service.EMeetingBoardType) of the settings; choosing it
        /// checks it and runs onChecked.
        /// </summary>
        public MeetingDataModel(int boardType, System.Action<bool> onChecked)
        {
            this.boardType = boardType;
            Command = new DelegateCommand(() =>
            {
                IsChecked = true;
                onChecked(true);
            });
        }
    }
}
