namespace CalviVel.ViewModels.Toolbar
{
    using CalviVel.Utility;

    public enum UIEvent
    {
        None,
        /// <summary>
        /// 跳转到加入会议的密码输入
        /// </summary>
        JumpFocusToJoinMeeting,
        /// <summary>
        /// 区域已失效，键盘复位
        /// </summary>
        RegionDirty,
    }

    /// <summary>Jumps to the password of a meeting to join, with the password.</summary>
    public class MeetingInputEventArgs : UIEventArgs
    {
        public MeetingInputEventArgs(string password)
            : base(UIEvent.JumpFocusToJoinMeeting)
        {
            this.Password = password;
        }

        public string Password { get; private set; }
    }
}
