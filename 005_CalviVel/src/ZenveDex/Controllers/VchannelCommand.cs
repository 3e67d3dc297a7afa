/*
 * Shares one instance that reports the signed-in user's meeting role.
 */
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
                // Built on each read, so hosts get Administrator and others User as the role
                // changes.
                return new UserModel
                {
                    Roles = MeetingSessionManager.Current.IsHostRole ? UserRoles.Administrator : UserRoles.User,
                };
            }
        }
    }
}
