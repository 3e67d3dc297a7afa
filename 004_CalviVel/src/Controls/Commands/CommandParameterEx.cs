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

        /// <summary>
        /// The element the event was aimed at.
        /// </summary>
        public object Target { get; set; }

        /// <summary>
        /// The window that holds the sender.
        /// </summary>
        public Window Window { get; set; }

        /// <summary>
        /// The pressed key of a key event, as its name ("D1", "Back" ...).
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// The value a handler derives from the key.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Whether a handler accepted the key.
        /// </summary>
        public bool ReturnValue { get; set; }
    }
}
