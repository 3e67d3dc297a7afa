using System;
using System.Windows.Input;

namespace CalviVel.Controls.Commands
{
    /// <summary>
    /// Wraps a typed delegate as an ICommand. CanExecute asks the predicate given to the
    /// constructor; without one it returns true.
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

        /// <summary>
        /// Also takes the action run after each execution and a display name for the command.
        /// </summary>
        public DefaultCommand(Action<T> executeAction, Func<T, bool> canExecuteAction, Action<T> dataExecuted, string name)
            : this(executeAction, canExecuteAction)
        {
            DataExecuted = dataExecuted;
            _name = name;
        }

        private readonly string _name;

        /// <summary>
        /// Runs after each execution, with the same argument.
        /// </summary>
        public Action<T> DataExecuted { get; set; }

        public bool CanExecute(object parameter)
        {
            if (_canExecuteAction == null)
            {
                return true;
            }
            return _canExecuteAction(parameter == null ? default(T) : (T)parameter);
        }

        public void Execute(object parameter)
        {
            // Null becomes default(T), so a value-type T avoids a failed unboxing. A non-null
            // argument of the wrong type throws InvalidCastException.
            T data = parameter == null ? default(T) : (T)parameter;
            _executeAction(data);
            DataExecuted?.Invoke(data);
        }
    }
}
