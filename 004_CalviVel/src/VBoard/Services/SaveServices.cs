// What the save and open commands call around the saved-board service (another version's names,
// gaps/004-ink.md 3.4). The board's activation check is a licence check: its stand-in always
// answers "not activated", so saving and opening boards are refused.
using System;
using CalviVel.Utility;

namespace VBoard.Services
{
    /// <summary>
    /// A saved board's record for the service.
    /// </summary>
    public class SaveRecord
    {
        public string TeamID { get; set; }

        public string TeamGroup { get; set; }

        public string MemberID { get; set; }

        public int Restore { get; set; }

        public string Time { get; set; }

        public string HostToken { get; set; }
    }

    /// <summary>
    /// The board's activation: 0 not activated, 1 trial ended, 2 activated.
    /// </summary>
    public class JudgeActivationStatusCtrl
    {
        /// <summary>
        /// The licence service is not in the repo; its stand-in always refuses.
        /// </summary>
        public int JudgeActivationStatus()
        {
            return 0;
        }

        public int Restore
        {
            get { return 0; }
        }
    }

    public static class GlobalItemEventHandle
    {
        /// <summary>
        /// The team of the signed-in user, or null.
        /// </summary>
        public static string LoginTeamId
        {
            get { return Global.CurrentTeam == null ? null : Global.CurrentTeam.TeamID; }
        }

        public static readonly ClipPath _clipPath = new ClipPath();
    }

    /// <summary>
    /// Where the saved boards' images are kept. Saving is refused while the board is not
    /// activated (JudgeActivationStatusCtrl), so no image is kept yet; saving boards is issue 9's.
    /// </summary>
    public class ClipPath
    {
        public void SaveStaticImage(Guid clipID)
        {
        }
    }

    /// <summary>
    /// Measures the lag to the board server; null while no server is connected.
    /// </summary>
    public class ServerLag
    {
        private static ServerLag instance;

        public static ServerLag Instance()
        {
            return instance;
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long ToUnixTime(this DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
