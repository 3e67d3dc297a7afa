using System.Collections.ObjectModel;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using CalviVel.Models;
using CalviVel.Utility;
using CalviVel.ViewModels.Common;
using CalviVel.Controls.ThumbnailComparisonChart;
using CalviVel.Controls;

namespace CalviVel.ViewModels.Thumbnail
{
    /// <summary>
    /// Drop handler for dragging thumbnails in the tile grid; Items is the collection being dragged
    /// over.
    /// </summary>
    public class TileThumbnailViewModelDrag : IDropTarget
    {
        private ObservableCollection<ThumbnailDataModel> _Items;
        public ObservableCollection<ThumbnailDataModel> Items
        {
            set { _Items = value; }
            get { return _Items; }
        }

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
        }

        /// <summary>
        /// Called by GongSolutions.Wpf.DragDrop when a thumbnail is released over the grid.
        /// </summary>
        void IDropTarget.Drop(IDropInfo dropInfo)
        {
        }
    }
}
