namespace VPService
{
    /// <summary>Commands piped to the meeting process.</summary>
    public enum ECommand
    {
        /// <summary>The meeting's board type changed.</summary>
        BOARDTYPE = 1,
    }

    /// <summary>How getting the server list went.</summary>
    public enum EMeetingServerStatus
    {
        Normal,
        ServerAppearException,
        ServerIPNotFind,
    }
}
