namespace ZenveDex.Models
{
    /// <summary>The role of the signed-in user in the meeting.</summary>
    public enum UserRoles
    {
        User,
        Administrator,
    }

    /// <summary>How the video meeting ended.</summary>
    public enum VideoEnd
    {
        None,
        /// <summary>This client ended the meeting.</summary>
        SelfEnd,
    }

    /// <summary>The signed-in user as the meeting sees it.</summary>
    public class UserModel
    {
        public UserRoles Roles { get; set; }
    }
}
