/*
 * Describes one eraser choice in the toolbar: the routed command to run, the StylusShape handed to
 * it as its parameter, and whether the choice shows as checked. Only IsChecked raises
 * PropertyChanged, and only when its value really changes; later changes to the command or its
 * shape are not announced.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using System.Windows.Ink;

namespace CalviVel.ViewModels.Toolbar
{
    public class PointEraserDataModel : NotificationObject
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
        private StylusShape commandParameter;

        public StylusShape CommandParameter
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
    }
}
