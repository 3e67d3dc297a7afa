/*
 * An ink stroke base for shapes that adds a fill colour and a selection flag to the points and
 * drawing attributes a Stroke carries. Subclasses build on either base constructor; the lasso
 * adorner sets the flag when it takes a shape and clears it when its selection drops.
 */
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;

namespace CalviVel.Controls
{
    public abstract class ShapeStroke : Stroke
    {
        /// <summary>
        /// Starts as the all-zero Color, which is transparent black, until FillColor is set.
        /// </summary>
        private Color fillColor;

        protected ShapeStroke(StylusPointCollection stylusPoints)
            : base(stylusPoints)
        {
        }

        protected ShapeStroke(StylusPointCollection stylusPoints, DrawingAttributes drawingAttributes)
            : base(stylusPoints, drawingAttributes)
        {
        }

        /// <summary>
        /// 若Attributes属性变化，更新bound
        /// </summary>
        /// <param name="e"></param>
        override protected void OnDrawingAttributesChanged(PropertyDataChangedEventArgs e)
        {
            // Stroke drops its cached bounds before this and raises Invalidated after it.
            base.OnDrawingAttributesChanged(e);
        }

        /// <summary>
        /// 若Attributes变化，更新bound
        /// </summary>
        /// <param name="e"></param>
        override protected void OnDrawingAttributesReplaced(DrawingAttributesReplacedEventArgs e)
        {
            // The base call raises DrawingAttributesReplaced, so dropping it would leave listeners
            // unaware of the swap.
            base.OnDrawingAttributesReplaced(e);
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            // Only this assembly can set the flag; other callers can only read it.
            internal set
            {
                isSelected = value;
            }
        }

        private bool isSelected;

        /// <summary>
        /// 填充色
        /// </summary>
        public Color FillColor
        {
            get
            {
                return fillColor;
            }
            set
            {
                fillColor = value;
            }
        }
    }
}
