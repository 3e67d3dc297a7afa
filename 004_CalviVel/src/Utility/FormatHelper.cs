namespace CalviVel.Utility
{
    public static class FormatHelper
    {
        /// <summary>The whole minutes of the seconds, two digits: 305 gives "05".</summary>
        public static string TimerFormat_Minitues(int seconds)
        {
            return (seconds / 60).ToString("00");
        }

        /// <summary>The seconds left over after the whole minutes, two digits: 305 gives "05".</summary>
        public static string TimerFormat_Second(int seconds)
        {
            return (seconds % 60).ToString("00");
        }
    }
}
