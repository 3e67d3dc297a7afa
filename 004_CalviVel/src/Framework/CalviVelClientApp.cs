namespace CalviVel.Framework
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CalviVel.Utility;

    public enum LogLevels
    {
        需跟踪,
    }

    public class CalviVelClientApp
    {
        public static CalviVelClientApp Instance { get; } = new CalviVelClientApp();

        /// <summary>The popup window the menu's screens show in.</summary>
        public static PopContentWindow popwindow { get; set; }

        /// <summary>The address a share by QR code points to; null while none was made.</summary>
        public static string QRShareUrl { get; set; }

        /// <summary>Whether a member is signed in.</summary>
        public bool IsLogin()
        {
            return Global.MemberInfo != null;
        }

        /// <summary>Signs out, and tells the screens that the sign-in state changed.</summary>
        public void Logout()
        {
            Global.MemberInfo = null;
            EventBus.UIEvent.Publish(UIEventArgs.SignChanged());
        }

        /// <summary>Runs the action; a failure is logged (at the level given) instead of thrown.</summary>
        public void Try(Action action, LogLevels level)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogFactory.Log.Error("[" + level + "] " + ex);
            }
        }
    }

    /// <summary>A window whose content (contentwindow) shows one screen at a time.</summary>
    public class PopContentWindow : Window
    {
        public PopContentWindow()
        {
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.contentwindow = new ContentWindow(this);
            this.Content = this.contentwindow;
        }

        public ContentWindow contentwindow { get; private set; }
    }

    public class ContentWindow : ContentControl
    {
        private readonly Window window;

        public ContentWindow(Window window)
        {
            this.window = window;
        }

        /// <summary>1: the window has a close button.</summary>
        public int IsClose
        {
            get { return this.window.WindowStyle == WindowStyle.None ? 0 : 1; }
            set { this.window.WindowStyle = value == 1 ? WindowStyle.ToolWindow : WindowStyle.None; }
        }

        public void ShowContent(UIElement content)
        {
            this.Content = content;
            this.window.Show();
        }
    }
}
