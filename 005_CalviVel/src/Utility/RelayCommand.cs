/*
 * Wraps delegates as ICommand objects: RelayCommand runs a parameterless action and always reports
 * it can run, while RelayCommand2 passes the command parameter to its action and to an optional
 * predicate. Only RelayCommand2 forwards CanExecuteChanged to CommandManager.RequerySuggested, so
 * WPF re-checks it; RelayCommand never raises its event.
 */
namespace CalviVel.Utility
{
    using System;
    using System.Windows.Input;

    /// <summary>A command that runs an action; it can always run.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        public RelayCommand(Action execute)
        {
            // A null action throws here, so Execute never has to check it.
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.execute();
        }
    }

    /// <summary>A command that runs an action with its parameter, while the predicate allows it.</summary>
    public class RelayCommand2 : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand2(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand2(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, as from the one-argument constructor, the command can always run.
            return this.canExecute == null || this.canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this.execute(parameter);
        }
    }
}
