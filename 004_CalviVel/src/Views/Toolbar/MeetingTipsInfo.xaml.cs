/*
 * Shows meeting tips bound to an injected view model, and its button saves the shared application
 * data.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.Data;
using CalviVel.ViewModels.Video;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// MeetingTipsInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingTipsInfo : UserControl
    {
        public MeetingTipsInfo(MeetingTipsViewModel model)
        {
            InitializeComponent();
            DataContext = model;
        }
        /// <summary>
        /// Saves the whole shared AppData.Current instance, not only settings changed in this view.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            AppData.Current.Save();
        }
    }
}
