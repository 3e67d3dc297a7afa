namespace CalviVel.Views.Document
{
    using Microsoft.Practices.Prism.Commands;
    using VBoard.Events;
    using VBoard.Services;

    public partial class FreeJoinMeetingViewModel
    {
        /// <summary>
        /// The tips' create command runs only while the trial lasts (CanCreate); join and the
        /// keypad's confirm look the meeting up by its number. Time up (ExitMeetingEvent) leaves the
        /// meeting the SDK entered.
        /// </summary>
        public FreeJoinMeetingViewModel()
        {
            this.Step1 = true;
            this.FreeTipsViewModel = new FreeTipsViewModel();
            this.FreeTipsViewModel.JoinMeeting = new DelegateCommand(this.JoinMeetingExecute);
            this.FreeTipsViewModel.CreateMeeting = new DelegateCommand(this.CreateMeeting, () => this.FreeTipsViewModel.CanCreate);
            this.MeetingIdKeyboardViewModel = new FreeMeetingIdKeyboardViewModel();
            this.MeetingIdKeyboardViewModel.Confirm.DataExecuted = id => this.JoinMeetingById();
            ServiceInjector.EventAggregator.GetEvent<ExitMeetingEvent>().Subscribe(o => FS.API_EndInstance());
        }

        /// <summary>
        /// The SDK is in the meeting: the screen leaves step 1 and the countdown starts from the time
        /// the service leaves this device.
        /// </summary>
        private void FreeJoinMeeting()
        {
            this.Step1 = false;
            this.QueryFreeRemainingTime(null);
        }
    }
}
