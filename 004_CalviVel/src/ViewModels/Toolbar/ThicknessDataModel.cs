/*
 * Describes one line-width choice in the pen popup: the command, the width shown, the width passed
 * to the command, and checked and enabled flags. PenViewModel fills Thickness and CommandParameter
 * from the same number. It later checks an entry by comparing an incoming double with Thickness.
 * IsChecked and Enabled notify only when their value changes; the other three are plain fields.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;

namespace CalviVel.ViewModels.Toolbar
{
    public class ThicknessDataModel : NotificationObject
    {
       
        private RoutedCommand command;
        public RoutedCommand Command
        {
            get
            {
                return this.command;
            }
            set
            {
                this.command = value;
            }
        }

        private double thickness;

        /// <summary>
        /// Kept as a double, separate from the int CommandParameter, so an event carrying 8.0
        /// matches the entry built from 8 by plain equality.
        /// </summary>
        public double Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                this.thickness = value;
            }
        }
        private int commandParameter;

        /// <summary>
        /// The width the command takes (InkPadCommands.Thickness runs the whiteboard's
        /// ThicknessCommand with an Int32).
        /// </summary>
        public int CommandParameter
        {
            get
            {
                return this.commandParameter;
            }
            set
            {
                this.commandParameter = value;
            }
        }
        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                if (_IsChecked != value)
                {
                    _IsChecked = value;
                    RaisePropertyChanged(() => IsChecked);
                }
            }
        }
        private bool _Enabled;
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    RaisePropertyChanged(() => Enabled);
                }
            }
        }
    }
}
