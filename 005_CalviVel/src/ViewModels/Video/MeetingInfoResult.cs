/*
 * Plain public fields holding a meeting's summary and attendance, all as strings.
 */
namespace CalviVel.ViewModels.Video {
    public class MeetingSumary {
        public string sysId;
        public string theme;
        public string meetingSysId;
        public string startTime;
        public string endTime;
        public string absenceList;
        public string room;
        public string summary;
        public string note;
    }

    public class MeetingInfoResult {
        public MeetingSumary meetingSummary;
        /// <summary>
        /// Kept as text, not as a number.
        /// </summary>
        public string memberCount;
        public string signInList;
        public string signOutList;
    }
}
