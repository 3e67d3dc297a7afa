// Stands in for the video SDK's service-control interface (join request, operation log).
namespace VPSDK.RR
{
    /// <summary>A join request: meeting number, the user's token, password.</summary>
    public class VPRR_JoinMeetingParams
    {
        public string MeetingID { get; set; }

        public string UserToken { get; set; }

        public string Password { get; set; }
    }
}

namespace Calvivel.Log.dymaicLog
{
    public enum enumThemeType
    {
        ALL,
    }

    public enum enumActionType
    {
        JOIN,
        OPERATE,
    }
}

namespace VPSC
{
    using Calvivel.Log.dymaicLog;
    using CalviVel.Toolbar;
    using log4net;
    using VPSDK.RR;

    public class VPSC_VPSCInterface_Share
    {
        private static readonly VPSC_VPSCInterface_Share share = new VPSC_VPSCInterface_Share();
        private static readonly ILog log = LogManager.GetLogger(typeof(VPSC_VPSCInterface_Share));

        public static VPSC_VPSCInterface_Share instance()
        {
            return share;
        }

        /// <summary>Joins as FunctionControler.JoinMeeting does; the answer code is returned.</summary>
        public uint JoinMeetingRequest(VPRR_JoinMeetingParams joinIn)
        {
            return FunctionControler.JoinMeeting(joinIn.MeetingID, joinIn.Password).ResponseCode;
        }

        public void SaveLog(enumThemeType theme, enumActionType action, string title, string text)
        {
            log.Info("[" + theme + "][" + action + "] " + title + ": " + text);
        }
    }
}
