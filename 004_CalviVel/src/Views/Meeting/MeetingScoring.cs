/*
 * Scoring panel bound to a MeetingScoreViewModel. After the markup loads, tbThink and btEnd get
 * font size 40, scaled by screen width in tablet mode. The caret in tbThink is kept at the end of
 * its text on load and after every change.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.Resource;
using CalviVel.ViewModels.Meeting;
using VBoard.Utils.ViewTools;
using ZenveDex;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingScoring.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingScoring : System.Windows.Controls.UserControl
    {

        public MeetingScoring(MeetingScoreViewModel viewmodel)
        {
            this.DataContext = viewmodel;
            
            InitializeComponent();
            // The font sizes are set once the named controls exist.
            switch (AppService.AppModel)
            {
                case AppModelEnum.tablet:
                    // This uses the same 1920-based width scaling as the meeting info panel,
                    // applied after InitializeComponent so both named controls exist.
                    this.tbThink.FontSize = ((App.ScreenWidth) / 1920) * 40;
                    this.btEnd.FontSize = ((App.ScreenWidth) / 1920) * 40;
                    break;
                default:
                    this.tbThink.FontSize = 40;
                    this.btEnd.FontSize = 40;
                    break;
            }

        }


        private void MeetingScoring_Loaded(object sender, RoutedEventArgs e)
        {

            // Text supplied before load, for example through a binding, is shown with the caret
            // after its last character.
            tbThink.CaretIndex = tbThink.Text.Length;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            tbThink.CaretIndex = tbThink.Text.Length;
        }
    }



}
