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
        /// handlers without XAML wiring. The handlers below leave the item unchanged.
        /// </summary>
        public ResizeThumb()
        {
            DragStarted += new DragStartedEventHandler(ResizeThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(ResizeThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(ResizeThumb_DragCompleted);
        }

        #endregion



        #region Methods

        private void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
        }

        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
        }

        private void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
        }



        #endregion
    }
}
