// The meeting channel's view of the signed-in user (gaps/005.md G17: the role check of
// Views/Video/HostExitVideo.xaml.cs). The user administers the meeting when the whiteboard
// server gave this client the host role (MeetingSessionManager.IsHostRole).
namespace ZenveDex.Controllers
{
    using CalviVel.Data;
    using ZenveDex.Models;

    public class VchannelCommand
    {
        public static VchannelCommand Instance { get; } = new VchannelCommand();

        public UserModel UserModel
        {
            get
            {
                return new UserModel
                {
                    Roles = MeetingSessionManager.Current.IsHostRole ? UserRoles.Administrator : UserRoles.User,
                };
            }
        }
    }
}
