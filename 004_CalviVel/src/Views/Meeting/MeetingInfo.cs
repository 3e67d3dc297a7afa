/*
 * Meeting information panel bound to a MeetingInfoViewModel. After the markup loads, the
 * constructor fills the sign-in and sign-out rich text boxes with one fixed message each: white
 * for sign-in and red for sign-out. Their font size is 40, scaled by screen width in tablet mode.
 * The text-changed handlers keep the rich text boxes scrolled to the bottom and put a text box's
 * caret at the end of its text.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VBoard.Utils.ViewTools;
using ZenveDex;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingInfo : UserControl
    {
        public MeetingInfo(ViewModels.Video.MeetingInfoViewModel model)
        {
            this.DataContext = model;

            InitializeComponent();

            // The sign-in and sign-out notices, sized by AppService.AppModel.
            switch (AppService.AppModel)
            {
                case AppModelEnum.tablet:
                    //签到签退框
                    rtbsignin.Document.Blocks.Clear();
                    Run run1 = new Run();
                    run1.Foreground = new SolidColorBrush(Colors.White);
                    // Scales the 40-point font by the ratio of screen width to a 1920 base, e.g.
                    // 1280 wide gives about 26.7 points.
                    run1.FontSize = ((App.ScreenWidth) / 1920) * 40;
                    run1.Text = "请各位领导签到！";
                    rtbsignin.Document.Blocks.Add(new Paragraph(run1));

                    rtbsignout.Document.Blocks.Clear();
                    Run run2 = new Run();
                    run2.Foreground = new SolidColorBrush(Colors.Red);
                    run2.FontSize = ((App.ScreenWidth) / 1920) * 40;
                    run2.Text = "您已签退！";
                    rtbsignout.Document.Blocks.Add(new Paragraph(run2));
                    break;
                // Every app model other than tablet uses the unscaled size of 40.
                default:
                    //签到签退框
                    rtbsignin.Document.Blocks.Clear();
                    Run run3 = new Run();
                    run3.Foreground = new SolidColorBrush(Colors.White);
                    run3.FontSize = 40;
                    run3.Text = "请各位领导签到！";
                    rtbsignin.Document.Blocks.Add(new Paragraph(run3));

                    rtbsignout.Document.Blocks.Clear();
                    Run run4 = new Run();
                    run4.Foreground = new SolidColorBrush(Colors.Red);
                    run4.FontSize = 40;
                    run4.Text = "您已签退！";
                    rtbsignout.Document.Blocks.Add(new Paragraph(run4));
                    break;
            }
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Senders that are not text boxes are ignored, so this handler can be attached to any
            // control.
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
            TextBox tbxMeetingTheme = sender as TextBox;
            if (tbxMeetingTheme != null)
                tbxMeetingTheme.CaretIndex = tbxMeetingTheme.Text.Length;
        }


    }
}
