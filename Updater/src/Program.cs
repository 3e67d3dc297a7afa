/*
 * Entry point of the updater. It reads its command-line switches into static flags, routes
 * unhandled exceptions to HandleException, and runs UpdateForm with a Monitor built from the
 * default settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Updater
{
    internal static class Program
    {
        /// <summary>当前阶段（下载/安装），用于错误报告</summary>
        public static UpdateState State { get; set; }

        /// <summary>-force：不询问，直接更新</summary>
        public static bool ForceUpdate { get; set; }

        /// <summary>-nolaunch：更新后不启动主程序</summary>
        public static bool NoLaunchWhenUpdated { get; set; }

        /// <summary>-shortcut：更新后重建桌面和开始菜单快捷方式</summary>
        public static bool CreateShortcut { get; set; }

        [STAThread]
        private static void Main(string[] args)
        {
            // Each switch must match a whole argument, in any case and any position: -FORCE
            // counts, while /force and -forced don't.
            ForceUpdate = args.Any(a => string.Equals(a, "-force", StringComparison.OrdinalIgnoreCase));
            NoLaunchWhenUpdated = args.Any(a => string.Equals(a, "-nolaunch", StringComparison.OrdinalIgnoreCase));
            CreateShortcut = args.Any(a => string.Equals(a, "-shortcut", StringComparison.OrdinalIgnoreCase));
            // Sends UI-thread exceptions to ThreadException; exceptions on other threads reach
            // AppDomain.UnhandledException.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => HandleException(e.Exception);
            // ExceptionObject may not be an Exception, in which case null is passed on, and the
            // message box then shows no message text.
            AppDomain.CurrentDomain.UnhandledException += (s, e) => HandleException(e.ExceptionObject as Exception);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new UpdateForm(new Monitor()));
        }

        /// <summary>记录错误（日志文件 + stderr），提示用户，然后以非零代码退出</summary>
        public static void HandleException(Exception ex)
        {
            // State reads Downloading, its default value, until something assigns it.
            string text = string.Format("{0:yyyy-MM-dd HH:mm:ss} 更新失败 ({1}): {2}", DateTime.Now, State, ex);
            Console.Error.WriteLine(text);
            // A failed log write is ignored, so the message box and the exit still happen.
            try
            {
                File.AppendAllText(Path.Combine(Application.StartupPath, "updater.log"), text + Environment.NewLine);
            }
            catch (Exception)
            {
            }
            MessageBox.Show(string.Format("更新失败 ({0}): {1}", State, ex == null ? string.Empty : ex.Message), "更新程序", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Environment.Exit(1);
        }
    }
}
