namespace CalviVel.Controls.Commands
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using CalviVel.Views.Video;

    /// <summary>Closes the video settings: the window that shows a SettingView.</summary>
    public class SettingCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var window = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.Content is SettingView);
            window?.Close();
        }
    }

    /// <summary>Runs its action with the parameter when the left mouse button goes down.</summary>
    public class LeftMouseDownCommand : DefaultCommand
    {
        public LeftMouseDownCommand(Action<object> execute)
            : base(execute)
        {
        }
    }

    /// <summary>Runs its action with the parameter when the left mouse button goes up.</summary>
    public class LeftMouseUpCommand : DefaultCommand
    {
        public LeftMouseUpCommand(Action<object> execute)
            : base(execute)
        {
        }
    }
}
