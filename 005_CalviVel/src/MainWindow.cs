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
}
