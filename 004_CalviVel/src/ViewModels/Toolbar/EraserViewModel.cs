/*
 * Builds the toolbar's eraser choices as small holders that pair an ink-pad routed command with
 * its state: a point eraser that carries a stylus shape, a rectangle eraser and a clear-all. The
 * view binds to these holders, and SwitchToEraserMode announces point-eraser mode on the UI event
 * bus with the same shape the point-eraser command uses. The setters shown here store values
 * without raising change notices, so a bound view sees only what was set before it read them.
 */
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls.Commands;
using CalviVel.Controls.InkPad;
using CalviVel.Utility;
using System.Windows.Ink;
using System.Windows.Input;

namespace CalviVel.ViewModels.Toolbar
{
    public class DataInputParas
    {
        public string InputData;
        public string InputOperate;
    }

    /// <summary>
    /// Pairs the rectangle-erase command with a checked flag; unlike the point eraser, it starts
    /// unchecked and carries no command parameter.
    /// </summary>
    public class RectEraserDataModel : NotificationObject
    {
        private RoutedCommand _Command;
        public RoutedCommand Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { 
                _IsChecked = value; 
            }
        }
       
       
    }

    public class ClearStrokeDataModel : NotificationObject
    {
        private RoutedCommand _Command;
        public RoutedCommand Command
        {
            get { return _Command; }
            set { _Command = value; }
        }
    }

    public class EraserViewModel : NotificationObject
    {
        private PointEraserDataModel _PointEraser;
        public PointEraserDataModel PointEraser
        {
            get { return _PointEraser; }
            set { _PointEraser = value; }
        }

        private RectEraserDataModel _RectEraser;
        public RectEraserDataModel RectEraser
        {
            get { return _RectEraser; }
            set { _RectEraser = value; }
        }

        private ClearStrokeDataModel _ClearStroke;
        public ClearStrokeDataModel ClearStroke
        {
            get { return _ClearStroke; }
            set { _ClearStroke = value; }
        }


        /// <summary>
        /// The three choices run the whiteboard's eraser commands; the point eraser, a 20-pixel
        /// circle, is the one checked at first.
        /// </summary>
        public EraserViewModel()
        {
            PointEraser = new PointEraserDataModel
            {
                Command = InkPadCommands.PointEraser,
                CommandParameter = new EllipseStylusShape(20, 20),
                IsChecked = true,
            };
            RectEraser = new RectEraserDataModel { Command = InkPadCommands.RectEraser };
            ClearStroke = new ClearStrokeDataModel { Command = InkPadCommands.Clear };
        }

        /// <summary>
        /// Sends PointEraserMode with PointEraser.CommandParameter, by default the 20-by-20
        /// ellipse, so listeners erase with the shape the toolbar offers; PointEraser must already
        /// be set.
        /// </summary>
        internal void SwitchToEraserMode()
        {
            EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.PointEraserMode, PointEraser.CommandParameter));
        }
    }
}
