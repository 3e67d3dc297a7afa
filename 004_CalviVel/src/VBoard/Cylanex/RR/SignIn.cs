namespace VBoard.Cylanex.RR
{
    /// <summary>The kinds of third-party sign-in (RequestHelper.SubmitWithLevel).</summary>
    public enum SignInKind
    {
        WeChatLogin,
    }

    /// <summary>The keys of a third-party sign-in answer.</summary>
    public static class TitleStandard
    {
        /// <summary>The answer's verdict (a Key).</summary>
        public const string ValkongName = "Valkong";

        /// <summary>The signed-in account, as comma-separated fields (4: account, 5: password).</summary>
        public const string ValedName = "Valed";
    }

    /// <summary>The verdict of a third-party sign-in.</summary>
    public enum Key
    {
        SignInTrue,
        Fail,
    }

    /// <summary>What the login window is doing: signing in or registering.</summary>
    public enum LoginState
    {
        Login,
        Register,
    }
}
