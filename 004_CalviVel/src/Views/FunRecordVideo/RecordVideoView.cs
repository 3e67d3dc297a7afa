// The recording screen of the meeting "more" menu (gaps/004-docs.md G9), written from
// FileAccessViewModel's call; the first commit gives it no content beyond its title.
namespace CalviVel.Views.FunRecordVideo
{
    using CalviVel.Views.Defined;

    public class RecordVideoView : TextScreen
    {
        public RecordVideoView()
            : base("会议录像")
        {
        }
    }
}
