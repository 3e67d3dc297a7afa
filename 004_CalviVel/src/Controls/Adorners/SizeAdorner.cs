/*
 * A size-adjustment adorner that reports no visual children and arranges to exactly the bounds it
 * is offered.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Documents;

namespace CalviVel.Controls.Adorners
{
    /// <summary>
    /// 尺寸调整装饰类
    /// </summary>
    public class SizeAdorner : Adorner
    {
        public SizeAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        /// <summary>
        /// With a count of zero, layout and rendering never ask GetVisualChild for a child.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 0; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return null;
        }
        
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return arrangeBounds;
        }
    }
}
