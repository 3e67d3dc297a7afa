/*
 * Two event-argument types for an ink pad: one carries an element's bounds and transform matrix
 * before and after a change, the other carries a newly created ShapeStroke. Each value is fixed by
 * the constructor, since every setter is private.
 */
using System;

namespace CalviVel.Controls.InkPad
{
    #region
    /// <summary>
    /// Inherits the Cancel flag from CancelEventArgs, so a handler can set it; what cancelling does
    /// is up to the code raising the event.
    /// </summary>
    public class ElementTransformEventArgs : System.ComponentModel.CancelEventArgs
    {
        public System.Windows.UIElement Element
        {
            get;
            private set;
        }
        public System.Windows.Media.Matrix OldMatrix
        {
            get;
            private set;
        }
        public System.Windows.Media.Matrix NewMatrix
        {
            get;
            private set;
        }
        public System.Windows.Rect OldRect
        {
            get;
            private set;
        }
        public System.Windows.Rect NewRect
        {
            get;
            private set;
        }
        /// <summary>
        /// Parameters come new-before-old (rect, then matrix), so callers must not swap the old and
        /// new values.
        /// </summary>
        public ElementTransformEventArgs(System.Windows.UIElement element, System.Windows.Rect newRect, System.Windows.Rect oldRect, System.Windows.Media.Matrix newMatrix, System.Windows.Media.Matrix oldMatrix)
        {
            Element = element;
            NewRect = newRect;
            OldRect = oldRect;
            NewMatrix = newMatrix;
            OldMatrix = oldMatrix;
        }
    }
    #endregion
    #region
    public class ShapeStrokeCreateEventArgs : System.EventArgs
    {
        public ShapeStroke Stroke
        {
            get;
            private set;
        }
        /// <summary>
        /// The stroke is stored as given, with no null check.
        /// </summary>
        public ShapeStrokeCreateEventArgs(ShapeStroke stroke)
        {
            Stroke = stroke;
        }
    }
 
    #endregion
}
