/*
 * Code-behind for the meeting scoring view: it binds the scoring view model and sets the font size
 * of tbThink and btEnd. In tablet mode the size is scaled by screen width against a 1920 base.
 * Other modes use a fixed 40.
 */
using System.Windows;
using System.Windows.Controls;
using VBoard.DataBase.Sqlite;
using VBoard.Model;
using CalviVel.ViewModels.Meeting;
using VBoard.Delegate.UI.Video;
using System.Windows.Media.Animation;
using VBoard.Messenger;
using VBoard.Tools;
using VBoard.Utils.ViewTools;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingSoring.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingScoring : UserControl
    {
        public MeetingScoring(MeetingScoreViewModel viewmodel)
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            switch(AppService.AppModel) {
                case AppModelEnum.tablet:
                    // For example, a 3840-wide screen gives 3840 / 1920 * 40 = 80.
                    this.tbThink.FontSize = ((App.ScreenWidth) / 1920)*40;
                    this.btEnd.FontSize = ((App.ScreenWidth) / 1920)*40;
                    break;
                default:
                    this.tbThink.FontSize = 40;
                    this.btEnd.FontSize = 40;
                    break;
            }
        }

        /// <summary>
        /// The Loaded and text-change handlers are empty and change nothing.
        /// </summary>
        private void MeetingScoring_Loaded(object sender, RoutedEventArgs e) {
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
          
        }
    }
}
