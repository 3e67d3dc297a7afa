/*
 * Lets the user drag a designer item's frame across an InkPadCanvas. DragStarted finds the frame,
 * shows it, and stores the framed element and the pad in fields. DragDelta shifts the frame's
 * Canvas.Left and Canvas.Top by each increment, and DragCompleted hands the frame's final
 * rectangle to the pad. DragDelta and DragCompleted act only once both fields hold values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CalviVel.Controls.InkPad;

namespace CalviVel.Controls
{
    public class MoveThumb : Thumb
    {
        #region Fields

        private RotateTransform rotateTransform;
        private ContentControl designerItem;
        private InkPadCanvas canvas;

        //move大小构建的临时矩形
        private Rect oldRect = Rect.Empty;


        #endregion

        #region Ctor
        public MoveThumb()
        {
            DragStarted += new DragStartedEventHandler(MoveThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(MoveThumb_DragCompleted);
        } 
        #endregion


        #region Methods

        /// <summary>
        /// The element takes the place the frame was dragged to (one undo step, sent to the other
        /// clients by the pad).
        /// </summary>
        public void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Here the frame is this thumb's own templated parent, while the other two handlers
            // take it from the event source.
            DesignerItemDecorator decorator = TemplatedParent as DesignerItemDecorator;
            if (designerItem != null && canvas != null && decorator != null)
            {
                // Position comes from the moved frame and size from its current actual size, so a
                // move reports the same width and height at a new origin.
                canvas.OnDesignerItemChanged(designerItem, new Rect((double)decorator.GetValue(Canvas.LeftProperty),
                    (double)decorator.GetValue(Canvas.TopProperty), decorator.ActualWidth, decorator.ActualHeight));
            }
        }

        public void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            DesignerItemDecorator decorator;
            // The drag source is either a thumb inside the frame's template, whose templated
            // parent is the frame, or the frame itself; any other source leaves decorator null.
            Thumb t = e.OriginalSource as Thumb;
            if (t != null)
                decorator = t.TemplatedParent as DesignerItemDecorator;
            else
                decorator = e.OriginalSource as DesignerItemDecorator;
            if (decorator != null)
            {
                decorator.ShowDecorator();
                // The frame's Tag carries the element it wraps; a Tag that is not a ContentControl
                // sets designerItem to null.
                designerItem = decorator.Tag as ContentControl;
                
            }
            // designerItem and canvas are fields, so when this drag finds no decorator or no
            // InkPadCanvas parent they keep the values from the previous drag. The item's visual
            // parent is the InkCanvas's inner canvas; the pad is its logical parent.
            if (designerItem != null && LogicalTreeHelper.GetParent(designerItem) as InkPadCanvas != null)
            {
                canvas = LogicalTreeHelper.GetParent(designerItem) as InkPadCanvas;
            }
        }
        public void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (designerItem != null && canvas != null)
            {
                DesignerItemDecorator decorator;
                Thumb t = e.OriginalSource as Thumb;
                if (t != null)
                    decorator = t.TemplatedParent as DesignerItemDecorator;
                else
                    decorator = e.OriginalSource as DesignerItemDecorator;
        
                if (decorator != null)
                {
                   
                    // Offsets add up event by event: Left 100 with HorizontalChange 5 becomes 105.
                    // Left and Top must already hold numbers, because an unset Canvas.Left reads
                    // as NaN and NaN plus any change stays NaN.
                    decorator.SetValue(Canvas.LeftProperty,(double)decorator.GetValue(Canvas.LeftProperty) + e.HorizontalChange);
                    decorator.SetValue(Canvas.TopProperty, (double)decorator.GetValue(Canvas.TopProperty) + e.VerticalChange);
                                        
                }
            }

        }


        #endregion
    }
}
