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

        /// <summary>The client of the meeting service's REST side.</summary>
        public static VBoardClient VBoardClient { get; } = new VBoardClient();
    }

    public class RuntimeUser
    {
        /// <summary>The signed-in member's ID; null before sign-in.</summary>
        public string ID
        {
            get { return CalviVel.Utility.Global.MemberInfo?.UserID; }
        }

        /// <summary>The ID of the meeting this user is in; null outside a meeting.</summary>
        public string SysMeetingID
        {
            get { return CalviVel.Utility.Global.CurrentMeeting?.MeetingID; }
        }

        /// <summary>The program's REST invoker, which holds the access token.</summary>
        public CalviVel.Utility.ActionInvoker ActionInvoker
        {
            get { return CalviVel.Utility.Global.ActionInvoker; }
        }

        /// <summary>Set once the user is logged out (for instance when the server refuses the token).</summary>
        public bool LogOut { get; set; }
    }

    /// <summary>REST requests to the meeting service, by resource and method.</summary>
    public static class RequestFactory
    {
        public static RestSharp.IRestRequest Create(string resource, RestSharp.Method method)
        {
            return new RestSharp.RestRequest(resource, method);
        }
    }

    /// <summary>Sends requests to the meeting service's REST side (ActionInvoker's ops server).</summary>
    public partial class VBoardClient
    {
        /// <summary>Sends on a worker thread; the callback gets the reply and the request.</summary>
        public void OPSInvokeAsync(RestSharp.IRestRequest request, System.Action<Response, object> callback)
        {
            var invoker = RuntimeContext.User.ActionInvoker;
            System.Threading.Tasks.Task.Run(() => callback(invoker.OPSInvoke(request), request));
        }
    }
}
