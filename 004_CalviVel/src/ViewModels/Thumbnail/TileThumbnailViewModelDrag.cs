using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using CalviVel.Data;
using CalviVel.Utility;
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

        /// <summary>
        /// A tile of this grid may be moved over another place of it.
        /// </summary>
        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            var source = dropInfo.Data as ThumbnailDataModel;
            dropInfo.Effects = source != null && Items != null && Items.Contains(source) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// Called by GongSolutions.Wpf.DragDrop when a thumbnail is released over the grid: the
        /// page moves to the place it was dropped at, in the grid and in the board, and the other
        /// clients are told (ClipManager.Move).
        /// </summary>
        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            var source = dropInfo.Data as ThumbnailDataModel;
            if (source == null || Items == null)
                return;
            int from = Items.IndexOf(source);
            int to = NewIndex(from, dropInfo.InsertIndex, Items.Count);
            if (to < 0 || to == from || source.Clip.Manager == null)
                return;
            // The board first, so that the tiles read their new page numbers when the grid moves.
            source.Clip.Manager.Move(source.Clip, to);
            Items.Move(from, to);
        }

        /// <summary>
        /// Where an item at from goes when dropped at insertIndex (the place before which it is
        /// put, 0 to count) of the same list of count items: one less when it moves down, as it
        /// leaves its own place first; -1 when from is not in the list.
        /// </summary>
        public static int NewIndex(int from, int insertIndex, int count)
        {
            if (from < 0 || from >= count)
                return -1;
            int to = Math.Max(0, Math.Min(insertIndex, count));
            return to > from ? to - 1 : to;
        }
    }
}
