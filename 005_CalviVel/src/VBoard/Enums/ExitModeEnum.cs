// The board's other-version names that Utility/ActionInvoker.cs calls, written from those calls
// (gaps/005.md G17); sign-in and the meeting server behind them are not in this program.
namespace VBoard.Enums
{
    /// <summary>How the application leaves: Restart starts it again.</summary>
    public enum ExitModeEnum
    {
        Restart,
    }
}
