/*
 * Code-behind for the meeting information view. The constructor binds the view model, then fills
 * the sign-in and sign-out rich text boxes with fixed messages. Their font size scales with screen
 * width in tablet mode. The view also subscribes to the sign-in messenger so the view model
 * re-evaluates its meeting type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VBoard.Common;
using CalviVel.ViewModels.Video;
using VBoard.CustomControl;
using Garnenor.OfficeProject.CommonProject;
using VBoard.OffAll;
using VBoard.Utils.ViewTools;
namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingInfo : UserControl
    {

        public MeetingInfo(MeetingInfoViewModel model)
        {
            InitializeComponent();
            this.DataContext = model;

            // Tablet mode scales the 40-point base by screen width relative to 1920: a 3840-wide
            // screen gives 3840 / 1920 * 40 = 80; 1920 gives 40. Other modes use 40 directly.
            switch(AppService.AppModel) {
                case AppModelEnum.tablet:
                    //签到签退框
                    rtbsignin.Document.Blocks.Clear();
                    Run run1 = new Run();
                    run1.Foreground = new SolidColorBrush(Colors.White);
                    run1.FontSize = ((App.ScreenWidth) / 1920)*40;
                    run1.Text = "请各位领导签到！";
                    rtbsignin.Document.Blocks.Add(new Paragraph(run1));


                    rtbsignout.Document.Blocks.Clear();
                    Run run2 = new Run();
                    run2.Foreground = new SolidColorBrush(Colors.Red);
                    run2.FontSize =((App.ScreenWidth) / 1920)*40;
                    run2.Text = "您已签退！";
                    rtbsignout.Document.Blocks.Add(new Paragraph(run2));
                    break;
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

          

            // Registers this view as the recipient, and the MeetingModelEnum payload is ignored.
            // Every message only asks the current view model to recompute its meeting type. The
            // null check skips the call when DataContext has been cleared.
            MessengerService.MtSignIn.Register<MeetingModelEnum>(this, (typeChange) => {
                if(((MeetingInfoViewModel)DataContext) != null) {
                    ((MeetingInfoViewModel)DataContext).SetMeetingType();
                }
            });
        }

        /// <summary>
        /// This and the following text-change handlers have empty bodies, so typing in those boxes
        /// runs no code-behind logic.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void SignIn_TextBox_TextChanged(object sender, TextChangedEventArgs e) {
        }

        private void SignOut_TextBox_TextChanged(object sender, TextChangedEventArgs e) {
        }

        private void MeetingTheme_Change(object sender, TextChangedEventArgs e) {
        }
    }
}
