// The board's other-version names that Utility/ActionInvoker.cs calls, written from those calls
// (gaps/005.md G17); sign-in and the meeting server behind them are not in this program.
namespace VBoard.Model
{
    /// <summary>A server reply as ActionInvoker returns it: HTTP status, service code and data.</summary>
    public class Response
    {
        public int StatusCode { get; set; }

        public int Code { get; set; }

        public object Data { get; set; }
    }

    /// <summary>An error to show: its text and its detail.</summary>
    public class ErrorInfo
    {
        public ErrorInfo(string message, string detail)
        {
            this.Message = message;
            this.Detail = detail;
        }

        public string Message { get; private set; }

        public string Detail { get; private set; }
    }

    /// <summary>Error hints by code. No hint table ships with the program, so each code shows its default text.</summary>
    public static class ErrorHintSet
    {
        public static string Get(int code, string defaultText)
        {
            return defaultText;
        }
    }

    /// <summary>The signed-in user of this run.</summary>
    public static class RuntimeContext
    {
        public static RuntimeUser User { get; } = new RuntimeUser();
    }

    public class RuntimeUser
    {
        /// <summary>Set once the user is logged out (for instance when the server refuses the token).</summary>
        public bool LogOut { get; set; }
    }
}
