// The meeting manager and invitation screens of the meeting "more" menu (gaps/004-docs.md G9), written
// from FileAccessViewModel's calls; the first commit gives them no content beyond their titles.
namespace CalviVel.Views.Fun_Meeting_Real
{
    using CalviVel.Views.Defined;

    public class TroopsMessage : TextScreen
    {
        public TroopsMessage()
            : base("会议管理")
        {
        }
    }

    public class MeetingInvitation : TextScreen
    {
        public MeetingInvitation()
            : base("会议邀请")
        {
        }
    }
}
