/*
 * Shows a short message in a small tool window over the main window and closes it on a timer,
 * without blocking the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CalviVel.VPCommon.Tools
{
    public static class MessageBox
    {
        /// <summary>
        /// Shows message over the main window without blocking, and closes it after 3 seconds.
        /// </summary>
        public static void ShowModelessMsgCloseSelf(string message)
        {
            Window window = new Window
            {
                Content = new TextBlock { Text = message, Margin = new Thickness(24), TextWrapping = TextWrapping.Wrap },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.ToolWindow,
                ShowInTaskbar = false,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // A DispatcherTimer ticks on the thread that created it, so this method must run on
            // the UI thread for Close to be allowed.
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            timer.Tick += (s, e) =>
            {
                // Without Stop, the timer would keep ticking every 3 seconds and call Close on an
                // already closed window.
                timer.Stop();
                window.Close();
            };
            window.Show();
            // Started after Show, so the 3 seconds count from when the message appears.
            timer.Start();
        }
    }
}
