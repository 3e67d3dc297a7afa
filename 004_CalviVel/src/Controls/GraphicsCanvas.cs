/*
 * A canvas that exposes its render transform as a plain Matrix and swaps in a child collection
 * that raises CollectionChanged on every add, insert and removal. WPF builds Children through
 * CreateUIElementCollection, so the cast in Children holds for every instance. Single adds and
 * removals report the element and its index, while range removal and Clear report only a Reset.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalviVel.Controls
{
    /// <summary>
    /// The zoom surface of the whiteboard: it holds the pad, and its transform (a Matrix) scales the
    /// page. Its children report their changes (Children.CollectionChanged).
    /// </summary>
    public class GraphicsCanvas : Canvas
    {
        /// <summary>
        /// Hides the base property: the getter reads the Value of whatever transform is set, and
        /// the setter always wraps the matrix in a new MatrixTransform.
        /// </summary>
        public new Matrix RenderTransform
        {
            get { return base.RenderTransform.Value; }
            set { base.RenderTransform = new MatrixTransform(value); }
        }

        /// <summary>
        /// The zoom matrix, or null while the page is not zoomed.
        /// </summary>
        public Matrix? GetMatrix()
        {
            Matrix matrix = RenderTransform;
            // An identity matrix means no zoom, so it comes back as null; a 1.5 scale comes back
            // as that matrix.
            return matrix.IsIdentity ? (Matrix?)null : matrix;
        }

        /// <summary>
        /// The cast holds because CreateUIElementCollection below supplies this type.
        /// </summary>
        public new ObservableUIElementCollection Children
        {
            get { return (ObservableUIElementCollection)base.Children; }
        }

        protected override UIElementCollection CreateUIElementCollection(FrameworkElement logicalParent)
        {
            return new ObservableUIElementCollection(this, logicalParent);
        }

        /// <summary>
        /// A panel's children that raise CollectionChanged when one is added or removed.
        /// </summary>
        public class ObservableUIElementCollection : UIElementCollection, INotifyCollectionChanged
        {
            public ObservableUIElementCollection(UIElement visualParent, FrameworkElement logicalParent)
                : base(visualParent, logicalParent)
            {
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public override int Add(UIElement element)
            {
                int index = base.Add(element);
                Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, element, index));
                return index;
            }

            public override void Insert(int index, UIElement element)
            {
                base.Insert(index, element);
                Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, element, index));
            }

            public override void Remove(UIElement element)
            {
                // The index is read before removal, since afterwards the element has no index; an
                // element not in the collection raises no event.
                int index = IndexOf(element);
                base.Remove(element);
                if (index >= 0)
                    Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, element, index));
            }

            public override void RemoveAt(int index)
            {
                // Read before removal so the event can carry the removed element.
                UIElement element = this[index];
                base.RemoveAt(index);
                Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, element, index));
            }

            public override void RemoveRange(int index, int count)
            {
                base.RemoveRange(index, count);
                // A range is reported as Reset, without the removed elements, so listeners must
                // rescan the children.
                Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            public override void Clear()
            {
                base.Clear();
                Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            private void Raise(NotifyCollectionChangedEventArgs e)
            {
                // With no subscribers nothing is raised.
                if (CollectionChanged != null)
                    CollectionChanged(this, e);
            }
        }
    }
}
