/*
 * An adorner whose HitTest accepts any point and which has no visual children, arranging to
 * exactly the bounds it is given. It also carries public methods to open and close manipulation
 * events, and handlers with the signatures of the manipulation starting, delta and completed
 * events.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;

namespace CalviVel.Controls.Adorners
{
    public class ResizeRotateAdorner : Adorner
    {
        public ResizeRotateAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        protected override int VisualChildrenCount
        {
            get { return 0; }
        }

        public void OpenManipulationEvent()
        {
        }

        public void CloseManipulationEvent()
        {
        }

        private void Chrome_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
        }

        private void Chrome_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
        }

        private void Chrome_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The adorner takes exactly the space it is offered, so its size follows the adorned
            // element's layout.
            return arrangeBounds;
        }

        protected override Visual GetVisualChild(int index)
        {
            return null;
        }

        public bool HitTest(Point p)
        {
            // Every point counts as a hit, including points outside the adorned element.
            return true;
        }
    }
}
