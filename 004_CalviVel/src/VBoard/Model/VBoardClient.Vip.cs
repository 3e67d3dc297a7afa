// The VIP join the document area calls on VBoardClient (gaps/004-docs.md G7), written from its calls
// over the meeting service stand-in's client (FunctionControler): the meeting is entered there, which
// hands it over to the video screen.
namespace VBoard.Model
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Threading;
    using CalviVel.Toolbar;
    using MeetingService;

    public partial class VBoardClient
    {
        /// <summary>The system id of the VIP meeting joined last ("" after leaving it).</summary>
        public static string VipMeetingSysId { get; set; }

        /// <summary>Joins the meeting with its number and password; the answer says why when it fails.</summary>
        public static VipJoinResult JoinMeeting(string meetingId, string password)
        {
            Responsor answer = null;
            using (var answered = new ManualResetEventSlim())
            {
                FunctionControler.JoinMeeting(meetingId, password).RequestCallback = r =>
                {
                    answer = r;
                    answered.Set();
                };
                if (!answered.Wait(TimeSpan.FromSeconds(30)))
                {
                    return new VipJoinResult { Message = "连接会议服务器超时" };
                }
            }
            if (answer.ResponseCode != (uint)ResponseCode.RES_SUCCESS)
            {
                return new VipJoinResult { Message = "会议号或密码错误" };
            }
            var meeting = MeetingServer.Instance.Find(answer.Ticket.MeetingID);
            return new VipJoinResult
            {
                ActionSucceeded = true,
                MeetingId = answer.Ticket.MeetingID,
                MeetingSysId = answer.Ticket.MeetingSysID,
                MeetingAppServer = ConfigurationManager.AppSettings["MeetingAppServer"] ?? "127.0.0.1",
                MeetingAppPort = ConfigurationManager.AppSettings["MeetingAppPort"] ?? "9300",
                hostCount = meeting == null ? 0 : meeting.Members.Count(m => m.UserID == meeting.Host),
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

        public int hostCount { get; set; }
    }
}
