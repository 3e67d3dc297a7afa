using System.Windows;
using System.Windows.Controls;
using CalviVel.Resource;
using CalviVel.ViewModels.Meeting;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingScoring.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingScoring : System.Windows.Controls.UserControl
    {

        public MeetingScoring(MeetingScoreViewModel viewmodel)
        {
            // The DataContext is assigned before the XAML loads, so the bindings resolve against
            // the view model.
            this.DataContext = viewmodel;
            
            InitializeComponent();


        }


        private void MeetingScoring_Loaded(object sender, RoutedEventArgs e)
        {

            // The caret goes to the end on load and after every change, so text filled in from the
            // view model leaves the caret after the last character.
            tbThink.CaretIndex = tbThink.Text.Length;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            tbThink.CaretIndex = tbThink.Text.Length;
        }
    }



}
