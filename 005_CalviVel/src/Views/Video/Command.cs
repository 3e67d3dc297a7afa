// The command of the members list (gaps/005.md G8: Views/Video/Members.xaml.cs builds
// new Command(SelectMember)), written from that call.
namespace CalviVel.Views.Video
{
    using System;
    using System.Windows.Input;

    /// <summary>Runs its action with the parameter as text (a member's session ID).</summary>
    public class Command : ICommand
    {
        private readonly Action<string> execute;

        public Command(Action<string> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.execute(parameter as string);
        }
    }
}
