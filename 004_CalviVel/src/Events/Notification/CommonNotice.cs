/*
 * Callers show notices through the interface. The one implementation builds a new plain window on
 * each call and closes it with a dispatcher timer, so every call gets its own window and its own
 * timer. The level argument takes no part in how the window looks.
 */
namespace CalviVel.Events.Notification
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public enum CommonNoticeLevel
    {
        Info,
    }

    public interface ICommonNoticeManager
    {
        void Show(CommonNoticeLevel level, string title, string message, Action onClick);
    }

    public class CommonNoticeManager : ICommonNoticeManager
    {
        /// <summary>Shows the message for three seconds in a small window without a frame.</summary>
        public void Show(CommonNoticeLevel level, string title, string message, Action onClick)
        {
            Window toast = new Window
            {
                Title = title,
                Content = new TextBlock { Text = message, Margin = new Thickness(12) },
                WindowStyle = WindowStyle.None,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
                Topmost = true,
            };
            // A click runs onClick only when one was given, so callers may pass null. The click
            // does not close the window; only the timer does.
            toast.MouseLeftButtonUp += (s, e) => onClick?.Invoke();
            DispatcherTimer close = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            // Stopping the timer inside its own tick makes it fire once; otherwise it would tick
            // again every three seconds.
            close.Tick += (s, e) => { close.Stop(); toast.Close(); };
            // The timer starts after Show, so the three seconds count from when the window
            // appears.
            toast.Show();
            close.Start();
        }
    }
}
