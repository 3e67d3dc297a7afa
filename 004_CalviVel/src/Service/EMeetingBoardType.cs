namespace CalviVel.Service
{
    /// <summary>The meeting/board modes a meeting or a template runs in (the settings' mode list).</summary>
    public enum EMeetingBoardType
    {
        Library,
        Online,
        LongOnline,
        ClassOnline,
        TrainOnline,
    }
}
