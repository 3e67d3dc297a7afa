// Stands in for GongSolutions.Wpf.DragDrop, the drag-and-drop library for ItemsControls.
namespace GongSolutions.Wpf.DragDrop
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>A handler of drops on an ItemsControl.</summary>
    public interface IDropTarget
    {
        /// <summary>The dragged data is over the control; set dropInfo.Effects to allow a drop.</summary>
        void DragOver(IDropInfo dropInfo);

        /// <summary>The data was dropped.</summary>
        void Drop(IDropInfo dropInfo);
    }

    public interface IDropInfo
    {
        /// <summary>The dragged data.</summary>
        object Data { get; }

        /// <summary>The item under the pointer, or null.</summary>
        object TargetItem { get; }

        /// <summary>The items of the control dropped on.</summary>
        IEnumerable TargetCollection { get; }

        /// <summary>Where the data would go in TargetCollection: before the item under the pointer,
        /// or after it when the pointer is past the item's middle.</summary>
        int InsertIndex { get; }

        /// <summary>The control dropped on.</summary>
        UIElement VisualTarget { get; }

        /// <summary>What the handler allows (None: no drop).</summary>
        DragDropEffects Effects { get; set; }
    }

    /// <summary>The data format the dragged items travel in.</summary>
    public static class DragDrop
    {
        public static readonly DataFormat DataFormat = DataFormats.GetDataFormat("GongSolutions.Wpf.DragDrop");
    }

    /// <summary>Where a drag event is over: sender is the item's container (or the control).</summary>
    public class DropInfo : IDropInfo
    {
        public DropInfo(object sender, DragEventArgs e)
        {
            DependencyObject element = e.OriginalSource as DependencyObject ?? sender as DependencyObject;
            Data = e.Data.GetDataPresent(DragDrop.DataFormat.Name) ? e.Data.GetData(DragDrop.DataFormat.Name) : null;

            // The item container under the pointer, and the control that holds it.
            ItemsControl control = null;
            FrameworkElement container = null;
            for (DependencyObject d = element; d != null && control == null; d = d is Visual ? VisualTreeHelper.GetParent(d) : null)
            {
                control = ItemsControl.ItemsControlFromItemContainer(d);
                if (control != null)
                    container = d as FrameworkElement;
                else if (d is ItemsControl)
                    control = (ItemsControl)d;
            }
            if (control == null)
                return;

            VisualTarget = control;
            TargetCollection = control.ItemsSource ?? control.Items;
            if (container == null)
            {
                // Over the control but no item: after the last one.
                InsertIndex = control.Items.Count;
                return;
            }
            TargetItem = control.ItemContainerGenerator.ItemFromContainer(container);
            InsertIndex = control.ItemContainerGenerator.IndexFromContainer(container);
            Point p = e.GetPosition(container);
            if (p.X > container.ActualWidth / 2)
                InsertIndex++;
        }

        public object Data { get; private set; }

        public object TargetItem { get; private set; }

        public IEnumerable TargetCollection { get; private set; }

        public int InsertIndex { get; private set; }

        public UIElement VisualTarget { get; private set; }

        public DragDropEffects Effects { get; set; }
    }
}
