/*
 * Declares a WPF ICommand typed by T, whose constructors take an execute action and, optionally, a
 * can-execute predicate over that same type.
 */
using System;
using System.Windows.Input;

namespace CalviVel.Controls.Commands
{
    public class DefaultCommand<T> : ICommand
    {
        private Action<T> _executeAction;
        private Func<T, bool> _canExecuteAction;

        public event EventHandler CanExecuteChanged;

        public DefaultCommand(Action<T> executeAction)
        {
        }

        public DefaultCommand(Action<T> executeAction, Func<T, bool> canExecuteAction)
        {
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
        }
    }
}
