/*
 * Asks a member to confirm leaving the meeting. Each of the two buttons runs the matching callback
 * from the caller and then closes the window, and the grid lets the user drag it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CalviVel.ViewModels.Video;

namespace CalviVel.Views.Video
{
    /// <summary>
    /// MemberExitVideo.xaml 的交互逻辑
    /// </summary>
    public partial class MemberExitVideo : Window
    {
        /// <summary>
        /// Neither callback is null-checked, so a null one throws when its button is clicked.
        /// </summary>
        private Action Confirm;
        private Action Cancel;
        public MemberExitVideo(Action confirm, Action cancel)
        {
            InitializeComponent();
            this.Confirm = confirm;
            this.Cancel = cancel;
        }

        private void Confirm_Event(object sender, RoutedEventArgs e)
        {
            // The callback runs first, so the dialog is still open while it executes.
            Confirm.Invoke();
            Close();
        }

        private void Cancer_Event(object sender, RoutedEventArgs e)
        {
            Cancel.Invoke();
            Close();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be pressed, or it throws.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
