/*
 * Keeps a bindable VerticalOffset and a ScrollViewer's vertical scroll position in step both ways.
 * Scrolling the viewer writes the new offset into the property through ScrollChanged. Setting the
 * property, for example from a binding, scrolls the viewer through the change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace CalviVel.Controls.Behaviors
{
    public class ScrollViewerBehavior : Behavior<ScrollViewer>
    {
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register(
         "VerticalOffset",
                 typeof(double),
                 typeof(ScrollViewerBehavior),
                 new PropertyMetadata(0.0, OnVerticalOffsetChanged));

        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        protected override void OnAttached()
        {
            this.AssociatedObject.ScrollChanged += this.OnScrollChanged;
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            this.VerticalOffset = e.VerticalOffset;
        }

        /// <summary>
        /// This callback runs only when the value actually changes. The write-back from
        /// OnScrollChanged then scrolls to the offset the viewer already has, so no loop starts. A
        /// value set before the behaviour is attached is skipped here and is not applied later.
        /// </summary>
        private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ScrollViewerBehavior;

            if (target == null || target.AssociatedObject == null)
                return;
            target.AssociatedObject.ScrollToVerticalOffset((double)e.NewValue);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.ScrollChanged -= this.OnScrollChanged;
        }
    }
}
