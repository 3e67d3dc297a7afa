using System;
using System.Windows.Input;

namespace CalviVel.Controls.Commands
{
    /// <summary>
    /// Wraps a typed delegate as an ICommand. CanExecute always returns true, whichever constructor
    /// was used.
    /// </summary>
    public class DefaultCommand<T> : ICommand
    {
        private Action<T> _executeAction;
        private Func<T, bool> _canExecuteAction;

        public event EventHandler CanExecuteChanged;

        public DefaultCommand(Action<T> executeAction)
        {
            _executeAction = executeAction;
            _canExecuteAction =
                delegate(T p)
                    {
                        return true;
                    };
        }

        public DefaultCommand(Action<T> executeAction, Func<T, bool> canExecuteAction)
        {
            _executeAction = executeAction;
            _canExecuteAction = canExecuteAction;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Null becomes default(T), so a value-type T avoids a failed unboxing. A non-null
            // argument of the wrong type throws InvalidCastException.
            if (parameter == null)
            {
                _executeAction(default(T));
            }
            else
            {
                _executeAction((T)parameter);
            }
        }
    }
}
