// The board's other-version names that Utility/ActionInvoker.cs calls, written from those calls
// (gaps/005.md G17); sign-in and the meeting server behind them are not in this program.
namespace VBoard.View
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using VBoard.Enums;

    /// <summary>The sign-in window of the board; Current is the open one, if any.</summary>
    public class LoginView : Window
    {
        public static LoginView Current { get; set; }
    }

    /// <summary>Sign-in state shared with the sign-in window.</summary>
    public static class LoginViewModel
    {
        /// <summary>Stops the sign-in window's busy mask.</summary>
        public static bool StopMask { get; set; }

        /// <summary>Whether the user logged out on purpose.</summary>
        public static bool LogDown { get; set; }
    }

    public static class WindowMain
    {
        /// <summary>Shuts the application down; Restart starts the program again first.</summary>
        public static void ExitApplication(ExitModeEnum mode)
        {
            if (mode == ExitModeEnum.Restart)
                Process.Start(Assembly.GetEntryAssembly().Location);
            Application.Current?.Shutdown();
        }
    }
}
