namespace VBoard.Common
{
    using CalviVel.Data;
    using VoiceMeeting.Network;

    /// <summary>The sign-in's data shared by the program.</summary>
    public static class ConData
    {
        private static AppData.Account _MyselfInfo;

        /// <summary>
        /// The signed-in user's account; until a sign-in, the account saved as the current one.
        /// </summary>
        public static AppData.Account MyselfInfo
        {
            get { return _MyselfInfo ?? AppData.AccoutManager.CurrentAccount; }
            set { _MyselfInfo = value; }
        }

        /// <summary>Whether a user signed in during this run.</summary>
        public static bool IsNewUserLogin { get; set; }

        /// <summary>The code the sign-in service gave this device.</summary>
        public static int LoginEquipmentCode { get; set; }

        /// <summary>The network helper of the open session.</summary>
        public static NetWorkBase RequsetHelper { get; set; }
    }
}
