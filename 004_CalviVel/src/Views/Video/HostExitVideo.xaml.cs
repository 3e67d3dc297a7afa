/*
 * Asks a host who is leaving whether to end the meeting for all, only exit, or cancel. The caller
 * passes one callback per choice. Each button runs its callback and then closes the window. The
 * grid lets the user drag the window with the left mouse button.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CalviVel.ViewModels.Video;

namespace CalviVel.Views.Video
{
    /// <summary>
    /// HostExitVideo.xaml 的交互逻辑
    /// </summary>
    public partial class HostExitVideo : Window
    {
        /// <summary>
        /// Stored without null checks, so a null callback throws a NullReferenceException when its
        /// button is pressed.
        /// </summary>
        private Action EndMeeting;
        private Action ExitMeeting;
        private Action Cancel;

        public HostExitVideo(Action endMeeting, Action exitMeeting, Action cancel)
        {
            InitializeComponent();
            this.EndMeeting = endMeeting;
            this.ExitMeeting = exitMeeting;
            this.Cancel = cancel;
        }

        public void InitPower()
        {
            
        }

        /// <summary>
        /// 告诉用户是否要结束会议？
        /// </summary>
        private void EndBtCommand_Event(object sender, RoutedEventArgs e)
        {
            // The callback runs before Close, so it executes while the dialog is still open.
            EndMeeting.Invoke();
            Close();
        }

        /// <summary>
        /// 不要结束会议，只是退出登录
        /// </summary>
        private void ExitBtCommand_Exent(object sender, RoutedEventArgs e)
        {
            ExitMeeting.Invoke();
            Close();
        }

        private void CanverBtCommand_Event(object sender, RoutedEventArgs e)
        {
            Cancel.Invoke();
            Close();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove throws unless the left button is down, which is why the state is
                // checked first.
                this.DragMove();
            }
        }  
    }
}
