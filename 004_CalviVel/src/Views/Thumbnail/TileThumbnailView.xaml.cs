using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.ViewModels.Thumbnail;


namespace CalviVel.Views.Thumbnail
{
    /// <summary>
    /// TileThumbnailView.xaml 的交互逻辑
    /// </summary>
    public partial class TileThumbnailView : UserControl
    {
        /// <summary>
        /// The caller supplies the view model; it becomes the DataContext only after the XAML is
        /// built.
        /// </summary>
        public TileThumbnailView(TileThumbnailViewModel viewmodel)
        {
            InitializeComponent();

            this.DataContext = viewmodel;
        }

        //滚动到顶部
        public void ScrollToTop()
        {
            // sv is the scroll viewer from the XAML. This resets the thumbnail list to the top.
            this.sv.ScrollToTop();
        }
        private void RadioButton_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void RadioButton_Drop(object sender, DragEventArgs e)
        {

        }

        private void RadioButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
