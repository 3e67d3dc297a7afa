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
    }
}
