namespace CalviVel.Controls.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that runs an action, either plain or taking the CommandParameterEx the trigger
    /// built (another parameter reaches it as null).
    /// </summary>
    public class ExecuteActionCommand : ICommand
    {
        private readonly Action<CommandParameterEx> execute;

        public ExecuteActionCommand(Action execute)
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            this.execute = p => execute();
        }

        public ExecuteActionCommand(Action<CommandParameterEx> execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.execute(parameter as CommandParameterEx);
        }
    }
}
