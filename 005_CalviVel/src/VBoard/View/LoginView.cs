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
