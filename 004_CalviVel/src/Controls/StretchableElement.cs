using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalviVel.Controls
{
    /// <summary>
    /// The content of an element on the pad: it shows the element and turns about its centre
    /// (RotateThumb).
    /// </summary>
    public class StretchableElement : ContentControl
    {
        /// <summary>
        /// The rotation the content shows now.
        /// </summary>
        public ContentMatrix oldMatrix
        {
            get { return new ContentMatrix(RenderTransform.Value); }
        }

        /// <summary>
        /// Turns the content to angle degrees about its centre, and marks its element as changed
        /// by the user.
        /// </summary>
        public void RotateContent(double angle)
        {
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = new RotateTransform(angle);
            if (Parent != null)
                MouseHelper.SetUserAction(Parent, true);
        }

        /// <summary>
        /// A transform the thumbs read: its first row (M11, M12), and a copy (Clone).
        /// </summary>
        public class ContentMatrix
        {
            private readonly Matrix _value;

            public ContentMatrix(Matrix value)
            {
                _value = value;
            }

            public double M11
            {
                get { return _value.M11; }
            }

            public double M12
            {
                get { return _value.M12; }
            }

            public Matrix Clone()
            {
                return _value;
            }
        }
    }
}
