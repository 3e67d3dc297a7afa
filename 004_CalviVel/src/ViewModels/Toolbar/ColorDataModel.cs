/*
 * Holds one toolbar palette entry: the routed command a button runs, the brush it shows, the
 * palette colour passed as that command's parameter, and whether the entry is checked. All setters
 * just store the value and raise no change notification, even though the class derives from
 * NotificationObject.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using System.Windows.Media;

namespace CalviVel.ViewModels.Toolbar
{
    public class ColorDataModel : NotificationObject
    {
        /// <summary>
        /// Assigned only through Command; the view reads it together with CommandParameter when the
        /// entry is clicked.
        /// </summary>
        private RoutedCommand _command;

        private Brush _color;

        private bool _IsChecked;

        public RoutedCommand Command
        {
            get
            {
                return this._command;
            }
            set
            {
                this._command = value;
            }
        }

        public Brush Color
        {
            get
            {
                return this._color;
            }
            set
            {
                this._color = value;
            }
        }

        private CalviVel.Controls.InkPad.StrokeEx.Color _commandParameter;

        /// <summary>
        /// The palette colour the command takes (InkPadCommands.Color runs the whiteboard's
        /// ColorCommand with it).
        /// </summary>
        public CalviVel.Controls.InkPad.StrokeEx.Color CommandParameter
        {
            get
            {
                return this._commandParameter;
            }
            set
            {
                this._commandParameter = value;
            }
        }

        /// <summary>
        /// Changing IsChecked after a binding has read it raises nothing.
        /// </summary>
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; } }
    }
}
