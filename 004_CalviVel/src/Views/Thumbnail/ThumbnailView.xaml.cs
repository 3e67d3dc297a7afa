/*
 * Shows the thumbnails bound to an injected view model. A button scrolls the list back to the top.
 * The view swallows touch boundary feedback.
 */
using CalviVel.ViewModels.Thumbnail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.ViewModels;
using Unity;

namespace CalviVel.Views.Thumbnail
{
    /// <summary>
    /// ThumbnailView.xaml 的交互逻辑
    /// </summary>
    public partial class ThumbnailView : UserControl
    {
        public ThumbnailView(ThumbnailViewModel model)
        {
            InitializeComponent();
            DataContext = model;
            uc = this;
        }
        

        private void btnGoTop_Click(object sender, RoutedEventArgs e)
        {
            // Vertical offset 0 is the top edge of the scroll viewer's content.
            sv.ScrollToVerticalOffset(0);
        }

        private void ManipulationBoundaryFeedbackEvent2(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the feedback handled stops WPF from shifting the whole window when a touch
            // pan hits the scroll limit.
            e.Handled = true;
        }
    }
}
