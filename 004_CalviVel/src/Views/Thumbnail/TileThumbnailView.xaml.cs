using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.ViewModels.Thumbnail;
using GongSolutions.Wpf.DragDrop;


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
            // The view model raises its scroll event on its view (StartTileMonitor).
            viewmodel.View = this;
        }

        //滚动到顶部
        public void ScrollToTop()
        {
            // sv is the scroll viewer from the XAML. This resets the thumbnail list to the top.
            this.sv.ScrollToTop();
        }
        /// <summary>
        /// A tile is dragged over this tile: the drop handler tells whether it may move here.
        /// </summary>
        private void RadioButton_DragEnter(object sender, DragEventArgs e)
        {
            IDropInfo dropInfo = new DropInfo(sender, e);
            ((IDropTarget)((TileThumbnailViewModel)DataContext).TileDragViewModel).DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        /// <summary>
        /// A tile is dropped on this tile: the drop handler moves its page here.
        /// </summary>
        private void RadioButton_Drop(object sender, DragEventArgs e)
        {
            ((IDropTarget)((TileThumbnailViewModel)DataContext).TileDragViewModel).Drop(new DropInfo(sender, e));
            e.Handled = true;
        }

        /// <summary>
        /// A press on a tile drags it (outside select mode) until the button is released; the
        /// press then reaches the tile (ClickMode Press), which goes to its page.
        /// </summary>
        private void RadioButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement tile = sender as FrameworkElement;
            if (tile == null || e.ChangedButton != MouseButton.Left || ((TileThumbnailViewModel)DataContext).IsSelectMode)
                return;
            System.Windows.DragDrop.DoDragDrop(tile, new DataObject(GongSolutions.Wpf.DragDrop.DragDrop.DataFormat.Name, tile.DataContext), DragDropEffects.Move);
        }
    }
}
