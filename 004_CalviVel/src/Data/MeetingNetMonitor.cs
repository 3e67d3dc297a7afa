/*
 * Carries four settable double totals for a meeting's network use: received bytes, sent bytes,
 * MeetingTimes and ImBytes, with no logic.
 */
using CalviVel.Utility;

namespace CalviVel.Data
{
    public class MeetingNetMonitor
    {
        public double ReceivedTotalBytes
        {
            get;
            set;
        }

        public double SendTotalBytes
        {
            get;
            set;
        }

        public double MeetingTimes
        {
            get ;
            set ;
        }

        public double ImBytes
        {
            get;
            set;
        }
    }
}
