/*
 * Wraps the WPF message box, the wait cursor and a feedback log line for the meeting views.
 * MessageButton and MessageImage take WPF's own enum values, so VBoardMessageBox casts them
 * straight back. The cursor set by loadingMeeting stays until closeLoadingMeeting clears it, so
 * the two go in pairs.
 */
namespace VBoard.View.Meeting
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using CalviVel.Utility;

    public enum MessageButton
    {
        /// <summary>
        /// Equal to MessageBoxButton.OK, so the cast in Show keeps its meaning.
        /// </summary>
        OK = MessageBoxButton.OK,
    }

    public enum MessageImage
    {
        Error = MessageBoxImage.Error,
        Warning = MessageBoxImage.Warning,
        Information = MessageBoxImage.Information,
    }

    public static class VBoardMessageBox
    {
        public static void Show(string text, string caption, MessageButton button, MessageImage image)
        {
            MessageBox.Show(text, caption, (MessageBoxButton)button, (MessageBoxImage)image);
        }
    }

    /// <summary>The busy state while a meeting request runs: the wait cursor, on the UI thread.</summary>
    public static class VBoardService
    {
        public static void loadingMeeting(string userID, string text)
        {
            OnUI(() => Mouse.OverrideCursor = Cursors.Wait);
            LogFactory.Log.Info(userID + " " + text);
        }

        public static void closeLoadingMeeting()
        {
            OnUI(() => Mouse.OverrideCursor = null);
        }

        private static void OnUI(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            // With no application (null dispatcher) or already on the UI thread, the action runs
            // inline; otherwise Invoke blocks until the UI thread has run it.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }

    /// <summary>Tells the web side whether the feedback was taken (logged: no web page is embedded here).</summary>
    public class Messenger
    {
        public static Messenger MessengerClient { get; } = new Messenger();

        public void WebFeedBack(bool success)
        {
            LogFactory.Log.Info("feedback submitted: " + success);
        }
    }
}
