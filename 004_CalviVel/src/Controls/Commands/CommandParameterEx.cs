using System;
using System.Windows;

namespace CalviVel.Controls.Commands
{
    /// <summary>
    /// Plain holder that bundles an event's sender and arguments with an extra value, so one object
    /// can travel as a command parameter. No field is checked or required.
    /// </summary>
    public class CommandParameterEx
    {
        private DependencyObject _sender;
        private EventArgs _eventArgs;
        private object _parameter;

        public DependencyObject Sender
        {
            get
            {
                return _sender;
            }
            set
            {
                _sender = value;
            }
        }

        public EventArgs EventArgs
        {
            get
            {
                return _eventArgs;
            }
            set
            {
                _eventArgs = value;
            }
        }

        public object Parameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                _parameter = value;
            }
        }
    }
}
