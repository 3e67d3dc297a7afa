using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CalviVel.Controls.InkPad;

namespace CalviVel.Controls
{
    /// <summary>
    /// The frame of an element on the pad (Tag is the element's ContentControl): dragging its body
    /// (MoveThumb) moves the frame, its corner (ResizeThumb) resizes it, its top handle
    /// (RotateThumb) turns the element; the pad applies and records the change when a drag ends.
    /// It lies on the pad at Canvas.Left/Top.
    /// </summary>
    public class DesignerItemDecorator : Control
    {
        public DesignerItemDecorator()
        {
            Template = CreateTemplate();
        }

        /// <summary>
        /// Shows the frame and the resize and rotate handles.
        /// </summary>
        public void ShowDecorator()
        {
            Opacity = 1;
        }

        public void HideDecorator()
        {
            Opacity = 0;
        }

        /// <summary>
        /// The pad places its children by InkCanvas.Left/Top; the frame follows Canvas.Left/Top.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == Canvas.LeftProperty)
                InkCanvas.SetLeft(this, (double)e.NewValue);
            else if (e.Property == Canvas.TopProperty)
                InkCanvas.SetTop(this, (double)e.NewValue);
        }

        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));

            FrameworkElementFactory move = new FrameworkElementFactory(typeof(MoveThumb));
            move.SetValue(Control.TemplateProperty, ThumbTemplate(Brushes.Transparent, Brushes.DodgerBlue));
            grid.AppendChild(move);

            FrameworkElementFactory resize = new FrameworkElementFactory(typeof(ResizeThumb));
            resize.SetValue(FrameworkElement.WidthProperty, 12.0);
            resize.SetValue(FrameworkElement.HeightProperty, 12.0);
            resize.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            resize.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            resize.SetValue(FrameworkElement.CursorProperty, System.Windows.Input.Cursors.SizeNWSE);
            resize.SetValue(Control.TemplateProperty, ThumbTemplate(Brushes.DodgerBlue, Brushes.White));
            grid.AppendChild(resize);

            FrameworkElementFactory rotate = new FrameworkElementFactory(typeof(RotateThumb));
            rotate.SetValue(FrameworkElement.WidthProperty, 12.0);
            rotate.SetValue(FrameworkElement.HeightProperty, 12.0);
            rotate.SetValue(FrameworkElement.MarginProperty, new Thickness(0, -20, 0, 0));
            rotate.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            rotate.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            rotate.SetValue(FrameworkElement.CursorProperty, System.Windows.Input.Cursors.Hand);
            rotate.SetValue(Control.TemplateProperty, ThumbTemplate(Brushes.DodgerBlue, Brushes.White));
            grid.AppendChild(rotate);

            return new ControlTemplate(typeof(DesignerItemDecorator)) { VisualTree = grid };
        }

        private static ControlTemplate ThumbTemplate(Brush fill, Brush border)
        {
            FrameworkElementFactory face = new FrameworkElementFactory(typeof(Border));
            face.SetValue(Border.BackgroundProperty, fill);
            face.SetValue(Border.BorderBrushProperty, border);
            face.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            return new ControlTemplate(typeof(Thumb)) { VisualTree = face };
        }
    }
}
