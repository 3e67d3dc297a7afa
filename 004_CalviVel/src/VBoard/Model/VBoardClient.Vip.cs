namespace VBoard.Model
{
    using System;
    using System.Configuration;
    using System.Linq;
    using CalviVel.Toolbar;
    using MeetingService;

    public partial class VBoardClient
    {
        /// <summary>The system id of the VIP meeting joined last ("" after leaving it).</summary>
        public static string VipMeetingSysId { get; set; }

        /// <summary>Joins the meeting with its number and password; the answer says why when it fails.</summary>
        public static VipJoinResult JoinMeeting(string meetingId, string password)
        {
            Meeting meeting;
            var code = MeetingServer.Instance.Join(meetingId, password, FunctionControler.UserID, out meeting);
            if (code != ResponseCode.RES_SUCCESS)
            {
                return new VipJoinResult { Message = code == ResponseCode.RES_COMMON_CODE_ERR ? "会议号或密码错误" : "加入会议失败：" + code };
            }
            return new VipJoinResult
            {
                ActionSucceeded = true,
                MeetingId = meeting.ID,
                MeetingSysId = meeting.SysID,
                Host = meeting.Host,
                RemainingSeconds = Math.Max(0, (meeting.EndsUtc - DateTime.UtcNow).TotalSeconds),
                MeetingAppServer = ConfigurationManager.AppSettings["MeetingAppServer"] ?? "127.0.0.1",
                MeetingAppPort = ConfigurationManager.AppSettings["MeetingAppPort"] ?? "9300",
                hostCount = meeting.Members.Count(m => m.UserID == meeting.Host),
            };
        }
    }

    /// <summary>The answer of a VIP join: the meeting, its board server and how many hosts are in it.</summary>
    public class VipJoinResult
    {
        public bool ActionSucceeded { get; set; }

        public string Message { get; set; }

        public string MeetingAppServer { get; set; }

        public string MeetingAppPort { get; set; }

        public string MeetingId { get; set; }

        public string MeetingSysId { get; set; }

        public string Host { get; set; }

        public double RemainingSeconds { get; set; }

        public int hostCount { get; set; }
    }
}
