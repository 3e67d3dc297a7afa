/*
 * Gives the create-meeting screen short names for the shared resource keys, and holds its open
 * count, its initialised flag and its conference number.
 */
namespace CalviVel.ViewModels.Toolbar
{
    public partial class CreateMeetingExViewModel
    {
        /// <summary>
        /// These are the keys CreateResource uses to hold the saved microphone and camera choices.
        /// </summary>
        private const string GlobalResourceName = ResourceDictionaryUtil.GlobalResourceName;
        private const string User_LoadingData_ResID = ResourceDictionaryUtil.User_LoadingData_ResID;

        /// <summary>The text of the keypad's cancel key.</summary>
        internal const string CancelText = "取消";

        public int CenterViewOpendCount { get; set; }

        public bool IsInitaled { get; set; }

        public string ConferenceNo { get; set; }
    }
}
