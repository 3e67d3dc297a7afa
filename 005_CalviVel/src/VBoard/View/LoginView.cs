// The board's other-version names that Utility/ActionInvoker.cs calls, written from those calls
// (gaps/005.md G17); sign-in and the meeting server behind them are not in this program. Its
// LoginView.Current and LoginViewModel.StopMask/LogDown are the login window's
// (CalviVel.Views.Menu.LoginView, CalviVel.ViewModels.Menu.LoginViewModel).
namespace VBoard.View
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using VBoard.Enums;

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
