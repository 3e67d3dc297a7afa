using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// The pad's modes as the toolbar commands choose them (InkPadCanvas.InkingMode).
    /// </summary>
    public enum InkCanvasInkingMode
    {
        Ink,
        Select,
        EraseByPoint,
        EraseByStroke
    }

    /// <summary>
    /// The lasso tool's mode: Clipping while a lasso is drawn, Scaling once its strokes are
    /// selected and can be moved or resized.
    /// </summary>
    public enum ClipMode
    {
        Scaling,
        Clipping
    }

    /// <summary>
    /// The undo operation a command sends to the other clients: an add, a delete, or neither (a
    /// move or transform).
    /// </summary>
    public enum CommandOperation
    {
        None,
        Add,
        Delete
    }

    /// <summary>
    /// The pen and eraser of a pad: widths and pen colour go to its DefaultDrawingAttributes and
    /// EraserShape.
    /// </summary>
    public class InkPropertyProcessor
    {
        private readonly InkCanvas _canvas;
        private int _eraserWidth;
        private StrokeEx.Color _penColor;

        public InkPropertyProcessor(InkCanvas canvas)
        {
            _canvas = canvas;
        }

        public int PenWidth
        {
            get { return (int)_canvas.DefaultDrawingAttributes.Width; }
            set
            {
                _canvas.DefaultDrawingAttributes.Width = value;
                _canvas.DefaultDrawingAttributes.Height = value;
            }
        }

        public int EraserWidth
        {
            get { return _eraserWidth; }
            set
            {
                _eraserWidth = value;
                _canvas.EraserShape = new EllipseStylusShape(value, value);
                // A new shape takes effect only when the editing mode is set again.
                if (_canvas.EditingMode == InkCanvasEditingMode.EraseByPoint)
                {
                    _canvas.EditingMode = InkCanvasEditingMode.None;
                    _canvas.EditingMode = InkCanvasEditingMode.EraseByPoint;
                }
            }
        }

        public StrokeEx.Color PenColor
        {
            get { return _penColor; }
            set
            {
                _penColor = value;
                _canvas.DefaultDrawingAttributes.Color = (System.Windows.Media.Color)ColorConverter.ConvertFromString(value.ToString());
            }
        }
    }
}
