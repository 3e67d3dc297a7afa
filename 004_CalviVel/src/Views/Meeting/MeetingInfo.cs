using System.Windows.Controls;
using CalviVel.Resource;
using CalviVel.ViewModels.Meeting;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingInfo : UserControl
    {
        public MeetingInfo(ViewModels.Video.MeetingInfoViewModel model)
        {
            // The DataContext is set before InitializeComponent, so the bindings see the model
            // from the start.
            this.DataContext = model;

            InitializeComponent();
        }
        /// <summary>
        /// Keeps the read-only box scrolled to the newest text after every change.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
                textBox.ScrollToEnd();
        }
        private void SignIn_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //滚动到底部
            rtbsignin.ScrollToEnd();
        }
        private void SignOut_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //滚动到底部
            rtbsignout.ScrollToEnd();
        }

        //开始会议到主题输入框
        private void MeetingTheme_Change(object sender, TextChangedEventArgs e)
        {
            // Puts the caret after the last character whenever the theme text changes, including
            // changes that come from the binding.
            TextBox tbxMeetingTheme = sender as TextBox;
            if (tbxMeetingTheme != null)
                tbxMeetingTheme.CaretIndex = tbxMeetingTheme.Text.Length;
        }


    }
}
