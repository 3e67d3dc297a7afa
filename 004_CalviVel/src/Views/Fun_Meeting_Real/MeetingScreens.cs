/*
 * Two TextScreen subclasses, each passing one fixed text to the base and adding nothing else.
 */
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
