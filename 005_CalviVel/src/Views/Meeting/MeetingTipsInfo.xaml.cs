/*
 * A tips panel bound to the MeetingTipsViewModel it is given. Its button collapses the panel and,
 * for a user who is not the host and is not capturing the local desktop, hides the unbind button
 * through the shared UIStateViewModel.
 */
using CalviVel.ViewModels.Meeting;
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingTipsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingTipsInfo : UserControl
    {
        public MeetingTipsInfo(MeetingTipsViewModel model)
        {
            InitializeComponent();
            this.DataContext = model;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            if (!Constants.UserInfo.user.IsHost && !Constants.UserInfo.isLocalDesktopCapture)
            {
                UIStateViewModel.Instance.BtnUnbinding_Visible = false;
            }
        }
    }
}
