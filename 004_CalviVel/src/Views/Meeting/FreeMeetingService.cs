namespace CalviVel.Views.Meeting
{
    using System.Configuration;
    using CalviVel.Toolbar;

    public static class VPChannelViewModel
    {
        /// <summary>The host closes the free meeting for every member.</summary>
        public static void CloseFreeMeeting()
        {
            FunctionControler.LeaveMeeting(true);
        }

        /// <summary>The main user leaves when the time ran out, which ends the meeting.</summary>
        public static void Meeting_ChairManLeaveRoom()
        {
            FunctionControler.LeaveMeeting(true);
        }

        /// <summary>A member leaves; the meeting goes on for the others.</summary>
        public static void MeetingNormalLeaveRoom()
        {
            FunctionControler.LeaveMeeting(false);
        }
    }

    public class MeetingManager
    {
        private static readonly MeetingManager manager = new MeetingManager();

        public static MeetingManager GetMeetingManager()
        {
            return manager;
        }

        /// <summary>True while this client is the host of the meeting it is in.</summary>
        public bool IsMainUserState
        {
            get
            {
                var meeting = FunctionControler.Current;
                return meeting != null && meeting.Host == meeting.UserID;
            }
        }
    }

    public class ConfigStoreUtility
    {
        private static readonly ConfigStoreUtility store = new ConfigStoreUtility();

        public static ConfigStoreUtility GetConfigStore()
        {
            return store;
        }

        /// <summary>The minutes a free room waits for its host (appSettings ClassMaxTime).</summary>
        public string ClassMaxTime
        {
            get { return ConfigurationManager.AppSettings["ClassMaxTime"] ?? "10"; }
        }
    }
}
