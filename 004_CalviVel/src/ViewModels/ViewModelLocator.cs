namespace CalviVel.ViewModels
{
    public static class ViewModelLocator
    {
        public static ClientLoginViewModel ClientLogin { get; } = new ClientLoginViewModel();

        public static HomeViewModel Home { get; } = new HomeViewModel();

        /// <summary>The whiteboard host of this board (the screen capture's target).</summary>
        public static HostViewModel Host { get; } = new HostViewModel();

        /// <summary>The board's page handling (the screen capture opens a page).</summary>
        public static BoardPageViewModel Board { get; } = new BoardPageViewModel();
    }

    public class HostViewModel
    {
        /// <summary>The host's name: this machine.</summary>
        public string CurrentHost { get; } = System.Environment.MachineName;
    }

    public class BoardPageViewModel
    {
        /// <summary>Raised when a page is added; the argument is the page (null: a new one).</summary>
        public event System.Action<object> PageChanged;

        public void PageCCHandler(object page)
        {
            this.PageChanged?.Invoke(page);
        }
    }

    public class ClientLoginViewModel
    {
        public AccountInfo AccountInfo { get; } = new AccountInfo();
    }

    public class AccountInfo
    {
        /// <summary>The token the meeting service knows the signed-in user by; null before sign-in.</summary>
        public string UserToken { get; set; }
    }

    public class HomeViewModel
    {
        public JoinMeetingErrorInfo JoinMeetingErrorInfo { get; } = new JoinMeetingErrorInfo();
    }

    public class JoinMeetingErrorInfo
    {
        /// <summary>The number of the meeting whose join failed last; null when none failed.</summary>
        public string MeetingID { get; set; }
    }
}
