using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CalviVel.Controls.InkPad;

namespace CalviVel.Controls
{
    public class ResizeThumb : Thumb
    {
        #region Fields

        private RotateTransform rotateTransform;
        private double angle;
        private Point transformOrigin;

        private ContentControl designerItem;
        private InkPadCanvas canvas;

        //move大小构建的临时矩形
        private Rect oldRect = Rect.Empty;


        #endregion

        #region Ctor

        /// <summary>
        /// Subscribes to its own drag events, so every ResizeThumb placed in a template gets the
        /// handlers without XAML wiring.
        /// </summary>
        public ResizeThumb()
        {
            DragStarted += new DragStartedEventHandler(ResizeThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(ResizeThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(ResizeThumb_DragCompleted);
        }

        #endregion



        #region Methods

        /// <summary>
        /// Finds the frame (the thumb's templated parent), its element and the pad (the element's
        /// logical parent), and shows the frame.
        /// </summary>
        private void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            DesignerItemDecorator decorator = TemplatedParent as DesignerItemDecorator;
            designerItem = decorator == null ? null : decorator.Tag as ContentControl;
            canvas = designerItem == null ? null : LogicalTreeHelper.GetParent(designerItem) as InkPadCanvas;
            if (decorator != null)
            {
                decorator.ShowDecorator();
                oldRect = new Rect((double)decorator.GetValue(Canvas.LeftProperty), (double)decorator.GetValue(Canvas.TopProperty),
                    decorator.ActualWidth, decorator.ActualHeight);
            }
        }

        /// <summary>
        /// The lower-right corner follows the drag; the frame keeps at least 10 x 10.
        /// </summary>
        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DesignerItemDecorator decorator = TemplatedParent as DesignerItemDecorator;
            if (decorator == null || canvas == null)
                return;
            decorator.Width = Math.Max(10, decorator.ActualWidth + e.HorizontalChange);
            decorator.Height = Math.Max(10, decorator.ActualHeight + e.VerticalChange);
        }

        /// <summary>
        /// The element takes the frame's size (one undo step, sent to the other clients by the pad).
        /// </summary>
        private void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            DesignerItemDecorator decorator = TemplatedParent as DesignerItemDecorator;
            if (decorator == null || canvas == null || designerItem == null)
                return;
            canvas.OnDesignerItemChanged(designerItem, new Rect(oldRect.X, oldRect.Y, decorator.Width, decorator.Height));
        }



        #endregion
    }
}
