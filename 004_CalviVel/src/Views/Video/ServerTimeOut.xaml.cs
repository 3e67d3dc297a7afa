/*
 * Tells the user that the server timed out. Its single button closes the window and then notifies
 * any CloseEvent subscriber.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Views.Video
{
    /// <summary>
    /// ServerTimeOut.xaml 的交互逻辑
    /// </summary>
    public partial class ServerTimeOut : Window
    {
        /// <summary>
        /// Public delegate field, so callers can also replace or clear it instead of only adding
        /// handlers.
        /// </summary>
        public EventHandler CloseEvent;
        public ServerTimeOut()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Close runs first, so handlers see an already-closed window, and the sender they
            // receive is the button.
            Close();
            CloseEvent?.Invoke(sender, e);
        }
    }
}
