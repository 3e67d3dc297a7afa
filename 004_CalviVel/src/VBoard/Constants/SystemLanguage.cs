namespace VBoard.Constants
{
    /// <summary>The culture names of the UI languages the menu chooses from on first start.</summary>
    public static class SystemLanguage
    {
        public const string CHINESE = "zh-CN";

        public const string ENGLISH = "en-US";

        public const string JAPAN = "ja-JP";
    }
}
