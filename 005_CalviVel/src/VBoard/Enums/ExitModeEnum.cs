namespace VBoard.Enums
{
    /// <summary>How the application leaves: Restart starts it again.</summary>
    public enum ExitModeEnum
    {
        Restart,
    }
}
