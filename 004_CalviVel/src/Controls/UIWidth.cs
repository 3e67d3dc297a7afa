namespace CalviVel.Controls
{
    /// <summary>Widths of the program's forms.</summary>
    public static class UIWidth
    {
        /// <summary>The middle (input) column of the profile form.</summary>
        public const double UserInfoMiddleWidth = 260;
    }
}
