/*
 * Declares the ink pad's tool and action commands as shared RoutedCommand instances, each
 * registered with InkPadCanvas as its owner type. A static constructor creates them all once,
 * before any field is first read.
 */
using System.Windows;
using System.Windows.Input;

namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// The class has only static members, so callers use the fields directly and need no instance.
    /// </summary>
    public class InkPadCommands
    {


        #region 类 - 构造函数

        /// <summary>
        /// Because the fields are readonly, this is the only place they are assigned, and each name
        /// string becomes the command's Name.
        /// </summary>
        static InkPadCommands()
        {
            None = new RoutedCommand("None", typeof(InkPadCanvas));
            Ink = new RoutedCommand("Ink", typeof(InkPadCanvas));
            Pen = new RoutedCommand("Pen", typeof(InkPadCanvas));
            Highlighter = new RoutedCommand("Highlighter", typeof(InkPadCanvas));
            // The Name here is "Selection", not the field name "Select", so code that matches
            // commands by Name must use "Selection".
            Select = new RoutedCommand("Selection", typeof(InkPadCanvas));
            PointEraser = new RoutedCommand("PointEraser", typeof(InkPadCanvas));
            StrokeEraser = new RoutedCommand("StrokeEraser", typeof(InkPadCanvas));
            RectEraser = new RoutedCommand("RectEraser", typeof(InkPadCanvas));
            Shape = new RoutedCommand("Shape", typeof(InkPadCanvas));
            Color = new RoutedCommand("Color", typeof(InkPadCanvas));
            Thickness = new RoutedCommand("Thickness", typeof(InkPadCanvas));
            Clear = new RoutedCommand("Clear", typeof(InkPadCanvas));
            ZoomIn = new RoutedCommand("ZoomIn", typeof(InkPadCanvas));
            ZoomOut = new RoutedCommand("ZoomOut", typeof(InkPadCanvas));
            Lasso = new RoutedCommand("Lasso", typeof(InkPadCanvas));
        }

        #endregion

    #region 成员 - 属性

        /// <summary>
        /// Each field keeps one instance for the life of the AppDomain, so a CommandBinding and a
        /// button that name the same field share one object.
        /// </summary>
        public static readonly RoutedCommand None;

        public static readonly RoutedCommand Ink;

        public static readonly RoutedCommand Pen;

        public static readonly RoutedCommand Highlighter;

        public static readonly RoutedCommand Select;

        public static readonly RoutedCommand PointEraser;

        public static readonly RoutedCommand StrokeEraser;

        public static readonly RoutedCommand RectEraser;

        public static readonly RoutedCommand Shape;

        public static readonly RoutedCommand Color;

        public static readonly RoutedCommand Thickness;

        public static readonly RoutedCommand Clear;

        public static readonly RoutedCommand ZoomIn;

        public static readonly RoutedCommand ZoomOut;

        public static readonly RoutedCommand Lasso;


        #endregion
    }
}
