namespace VBoard.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalviVel.Utility;

    /// <summary>Debug.Error(sender, category, message): an error line in the program's log.</summary>
    public static class Debug
    {
        public static void Error(object sender, string category, string message)
        {
            LogFactory.Log.Error(string.Format("{0} [{1}] {2}", sender == null ? "" : sender.GetType().Name, category, message));
        }
    }

    public static class ListExtensions
    {
        /// <summary>The list's items converted one by one, in order.</summary>
        public static TResult[] ToArray<T, TResult>(this List<T> list, Func<T, TResult> convert)
        {
            return list.Select(convert).ToArray();
        }
    }
}

namespace VBoard.Utils
{
    using CalviVel.Toolbar;

    /// <summary>Debug1.LockVboardFile: whether a shared board is locked with a password.</summary>
    public static class Debug1
    {
        public static bool LockVboardFile { get; set; }
    }

    /// <summary>The signed-in user as the QR share names it (TokenRefreshHelper.CurrentUserToken.Username).</summary>
    public static class TokenRefreshHelper
    {
        public static UserToken CurrentUserToken { get; } = new UserToken();

        public class UserToken
        {
            /// <summary>The account this client acts for with the meeting service.</summary>
            public string Username
            {
                get { return FunctionControler.UserID; }
            }
        }
    }
}
