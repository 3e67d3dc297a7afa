/*
 * Gives its TextScreen base the fixed text 会议录像 and adds nothing else.
 */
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
