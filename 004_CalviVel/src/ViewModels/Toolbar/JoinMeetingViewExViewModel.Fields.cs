namespace CalviVel.ViewModels.Toolbar
{
    public partial class JoinMeetingViewExViewModel
    {
        private const string GlobalResourceName = ResourceDictionaryUtil.GlobalResourceName;
        private const string User_LoadingData_ResID = ResourceDictionaryUtil.User_LoadingData_ResID;
        private const string CancelText = CreateMeetingExViewModel.CancelText;

        /// <summary>The one sign-in flag the create screen keeps.</summary>
        private static bool IsLoginFinished
        {
            get { return CreateMeetingExViewModel.IsLoginFinished; }
            set { CreateMeetingExViewModel.IsLoginFinished = value; }
        }

        /// <summary>The password typed so far.</summary>
        public string Text { get; set; } = "";

        public int CenterViewOpendCount { get; set; }

        /// <summary>A join screen opened by the document toolbar, with its open count.</summary>
        public JoinMeetingViewExViewModel(int centerViewOpendCount)
            : this()
        {
            this.CenterViewOpendCount = centerViewOpendCount;
        }
    }
}
