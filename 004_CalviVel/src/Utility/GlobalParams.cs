namespace CalviVel.Utility
{
    using CalviVel.Toolbar;

    public class GlobalParams
    {
        public static GlobalParams Instance { get; } = new GlobalParams();

        /// <summary>The number of the meeting this client is in; null when it is in none.</summary>
        public string MeetingNumber
        {
            get { return FunctionControler.Current?.MeetingID; }
        }

        /// <summary>The account this client acts for with the meeting service.</summary>
        public string UserAccount
        {
            get { return FunctionControler.UserID; }
        }
    }
}
