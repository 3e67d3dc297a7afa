/*
 * A WPF dialog for leaving a video meeting, offering end-meeting, leave and cancel buttons. Each
 * button click raises its matching public event and then closes the window. Before showing,
 * ShowDialog reads the current user's role to decide whether the end-meeting button is shown and
 * where the leave button sits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Media;
using ZenveDex.Models;

namespace CalviVel.Views.Video
{
    /// <summary>
    /// 挂断视频  HostExitVideo.xaml 的交互逻辑
    /// </summary>
    public partial class HostExitVideo : Window
    {
        //结束视频会议时间
        public EventHandler EndMeetingEvent;
        //结束窗口时间，可以继续进程
        public EventHandler ExitMeetingEvent;
        //取消
        public EventHandler CancerMeetingEvent;

        public HostExitVideo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each button runs its action (none may be null), then the dialog closes.
        /// </summary>
        public HostExitVideo(Action endMeeting, Action exitMeeting, Action cancel)
            : this()
        {
            // Wrapping each action as an event handler means both constructors notify callers
            // through the same public events.
            this.EndMeetingEvent += (s, e) => endMeeting();
            this.ExitMeetingEvent += (s, e) => exitMeeting();
            this.CancerMeetingEvent += (s, e) => cancel();
        }



        public void InitPower()
        {          
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            // Manual placement with Left at -1920 puts the window left of the primary screen's
            // origin; ShowDialog later switches placement back to CenterOwner.
            this.Left = -1920;
        }

        /// <summary>
        /// This hides Window.ShowDialog with new, so the role-based layout runs only when the call
        /// is made through a HostExitVideo reference, not through a Window reference.
        /// </summary>
        public new void ShowDialog()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.Activate();

            // Hidden still reserves the end button's space, so non-administrators get the leave
            // button's left margin moved from 332 to 217 to fill the gap.
            if (ZenveDex.Controllers.VchannelCommand.Instance.UserModel.Roles == UserRoles.Administrator)
            {
                btEnd.Visibility = Visibility.Visible;
                btExit.Margin = new Thickness(332, 208, 0, 0);
            }
            else
            {
                btEnd.Visibility = Visibility.Hidden;
                btExit.Margin = new Thickness(217, 208, 0, 0);
            }


            base.ShowDialog();
        }

        private void EndBtCommand_Event(object sender, RoutedEventArgs e)
        {
            // The self-ended flag is set before handlers run, so subscribers can read it.
            Models.VideoConstants.VideoEnd = VideoEnd.SelfEnd;
            if (this.EndMeetingEvent != null)
            {
                this.EndMeetingEvent(this, new EventArgs());
            }
            // The window closes whether or not any handler was subscribed.
            this.Close();
        }

        private void ExitBtCommand_Exent(object sender, RoutedEventArgs e)
        {
            if (this.ExitMeetingEvent != null)
            {
                this.ExitMeetingEvent(this, new EventArgs());

            }
            this.Close();
        }

        private void CanverBtCommand_Event(object sender, RoutedEventArgs e)
        {
            if (this.CancerMeetingEvent != null)
            {
                this.CancerMeetingEvent(this, new EventArgs());
            }
            this.Close();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is pressed.
            this.DragMove();
        }
    }
}
