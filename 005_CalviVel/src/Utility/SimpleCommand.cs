namespace CalviVel.Utility
{
    using System;
    using System.Windows.Input;

    /// <summary>Whether a command can run.</summary>
    public enum CommandStatus
    {
        Enabled,
        Disabled,
    }

    /// <summary>
    /// A command that runs a delegate. A delegate that returns a CommandStatus gives the status
    /// the command has after the run; CanExecute is true while the status is Enabled.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly Func<object, CommandStatus> execute;
        private CommandStatus status = CommandStatus.Enabled;

        public SimpleCommand(Action<object> execute)
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            this.execute = p => { execute(p); return this.status; };
        }

        public SimpleCommand(Func<object, CommandStatus> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return this.status == CommandStatus.Enabled;
        }

        public void Execute(object parameter)
        {
            var next = this.execute(parameter);
            if (next != this.status)
            {
                this.status = next;
                this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
