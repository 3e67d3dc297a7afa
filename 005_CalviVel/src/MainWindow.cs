namespace CalviVel
{
    using System.Windows;

    /// <summary>
    /// 主窗体：the program's main window settings that App sets at start-up: the text shown
    /// before an automatic log-off and the minutes of idleness after which it happens.
    /// </summary>
    public class MainWindow : Window
    {
        public static string LogoffTips { get; set; }

        public static int AutoLogoffTime { get; set; }

        /// <summary>The program's main window as the toolbar's screen capture uses it.</summary>
        public static CurrentMainWindow Current { get; } = new CurrentMainWindow();

        /// <summary>The program's main window (the shell).</summary>
        public static Window Instance
        {
            get { return Application.Current.MainWindow; }
        }

        /// <summary>The floating window of the video meeting (the mini window); null while none was made.</summary>
        public static Views.Video.MiniWindow FloatingWindow
        {
            get { return Views.Video.MiniWindow.Instance; }
        }

        /// <summary>The floating window shown while the video meeting is left for the whiteboard.</summary>
        public static Window HostExitVideoWindow
        {
            get { return Views.Video.MiniWindow.Instance; }
        }
    }

    /// <summary>
    /// The shell seen as the other version's main window: it shows no rabbit element, and its
    /// services are the notice toast and the whiteboard windows.
    /// </summary>
    public class CurrentMainWindow
    {
        public Visibility IsShowRabbit
        {
            get { return Visibility.Collapsed; }
        }

        public System.Windows.Controls.Primitives.ToggleButton RabbitTopBtn { get; } = new System.Windows.Controls.Primitives.ToggleButton();

        public MainWindowServices Services { get; } = new MainWindowServices();

        public WindowState WindowState
        {
            get { return Application.Current.MainWindow.WindowState; }
            set { Application.Current.MainWindow.WindowState = value; }
        }

        public void Show()
        {
            Application.Current.MainWindow.Show();
        }

        public void Hide()
        {
            Application.Current.MainWindow.Hide();
        }
    }

    public class MainWindowServices
    {
        private readonly System.Collections.Generic.Dictionary<System.Type, object> services = new System.Collections.Generic.Dictionary<System.Type, object>
        {
            { typeof(Events.Notification.ICommonNoticeManager), new Events.Notification.CommonNoticeManager() },
            { typeof(VPSDK.WhiteboardManager), new VPSDK.WhiteboardManager() },
        };

        public T GetService<T>()
        {
            return (T)this.services[typeof(T)];
        }
    }
}
