/*
 * Windows built in code for notices and dialogs, with helpers that pick an owner window and log
 * errors. UI.GetMouseCapture finds an owner, and GetVIPNoticeView wraps a message in a
 * NoticeDialogForVIP. That dialog's Popup methods add buttons and block until a button sets
 * DialogResult. AppNoticeWnd and ShowMessageForm are modeless, and the progress bar control only
 * collapses when closed.
 */
namespace VBoard.Control
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CalviVel.Utility;

    public static class PInvoke
    {
        /// <summary>What UI.GetMouseCapture gives when no window of the program is there: the desktop.</summary>
        public static readonly Window DESKTOP = null;
    }

    public static class UI
    {
        /// <summary>The window that has the mouse, else the main window; DESKTOP when there is none.</summary>
        public static Window GetMouseCapture()
        {
            // Only a captured element that is a DependencyObject can lead to a window; with no
            // capture the chain falls through to the main window.
            var captured = Mouse.Captured as DependencyObject;
            // Application.Current is null when no WPF application is running, and the ?. operator
            // turns that into null as well.
            return (captured == null ? null : Window.GetWindow(captured)) ?? Application.Current?.MainWindow ?? PInvoke.DESKTOP;
        }

        public static NoticeDialogForVIP GetVIPNoticeView(Window owner, string message)
        {
            return new NoticeDialogForVIP(owner, message);
        }
    }

    /// <summary>A modal notice over the owner: OK, or Retry and Cancel.</summary>
    public class NoticeDialogForVIP : Window
    {
        private readonly StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

        public NoticeDialogForVIP(Window owner, string message)
        {
            this.Owner = owner;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            // A null owner leaves nothing to centre on, so the dialog is centred on the screen
            // instead.
            this.WindowStartupLocation = owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock { Text = message, Margin = new Thickness(0, 0, 0, 20), TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            panel.Children.Add(this.buttons);
            this.Content = panel;
        }

        /// <summary>Shows Retry (DialogResult true) and Cancel, and waits.</summary>
        public NoticeDialogForVIP PopupRetryDialog()
        {
            this.AddButton("重试", true);
            this.AddButton("取消", false);
            this.ShowDialog();
            return this;
        }

        /// <summary>Shows OK and waits.</summary>
        public NoticeDialogForVIP PopupOkDialog()
        {
            this.AddButton("确定", true);
            this.ShowDialog();
            return this;
        }

        private void AddButton(string text, bool result)
        {
            var button = new Button { Content = text, Margin = new Thickness(5, 0, 0, 0), Padding = new Thickness(15, 5, 15, 5) };
            // Setting DialogResult closes a window shown by ShowDialog. Retry or OK gives true and
            // Cancel gives false; closing from the title bar leaves it null.
            button.Click += (s, e) => this.DialogResult = result;
            this.buttons.Children.Add(button);
        }
    }

    /// <summary>A notice window of its own (no owner); the action runs when it closes.</summary>
    public class AppNoticeWnd : Window
    {
        private readonly TextBlock text = new TextBlock { Margin = new Thickness(20), TextWrapping = TextWrapping.Wrap };

        public AppNoticeWnd(Action onClosed)
        {
            this.Width = 500;
            this.SizeToContent = SizeToContent.Height;
            var panel = new StackPanel();
            var ok = new Button { Content = "确定", HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(10), Padding = new Thickness(15, 5, 15, 5) };
            // OK simply closes the window, so onClosed runs through the Closed handler below.
            ok.Click += (s, e) => this.Close();
            panel.Children.Add(this.text);
            panel.Children.Add(ok);
            this.Content = panel;
            // Closed fires however the window is closed, so the action runs for OK and for the
            // title bar alike. A null action is skipped.
            this.Closed += (s, e) => onClosed?.Invoke();
        }

        public string NoticeText
        {
            get { return this.text.Text; }
            set { this.text.Text = value; }
        }
    }

    /// <summary>A message window, kept on top when asked.</summary>
    public class ShowMessageForm : Window
    {
        public bool KeepOnTopmost { get; set; }

        public void ShowMessage(string message)
        {
            // Topmost is copied only when the window is shown, so KeepOnTopmost must be set before
            // ShowMessage.
            this.Topmost = this.KeepOnTopmost;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Content = new TextBlock { Text = message, Margin = new Thickness(20) };
            this.Show();
        }
    }

    public static class NLogHelper
    {
        public static void Error(Exception ex)
        {
            LogFactory.Log.Error(ex);
        }
    }
}

namespace VBoard.Control.UserControls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>The progress bar the VIP join dialog shows while a meeting opens.</summary>
    public class OpenMeetingOrCreateMeetingProgressBar : UserControl
    {
        public OpenMeetingOrCreateMeetingProgressBar()
        {
            this.Content = new ProgressBar { IsIndeterminate = true, Height = 8 };
        }

        public void Close()
        {
            // Collapsing hides the bar and gives up its layout space. The control stays in its
            // parent.
            this.Visibility = Visibility.Collapsed;
        }
    }
}
