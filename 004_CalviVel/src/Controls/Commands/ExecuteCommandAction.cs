/*
 * Trigger action that, when its trigger fires, runs a bound ICommand with the CommandParameter set
 * on the action. The event argument passed by the trigger is discarded. The command is skipped
 * when it is null or when its CanExecute returns false for that same parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace CalviVel.Controls.Commands
{
    public class ExecuteCommandAction : TargetedTriggerAction<UIElement>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(ExecuteCommandAction), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(ExecuteCommandAction), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Both CanExecute and Execute get CommandParameter rather than the trigger's parameter. A
        /// command that expects event args therefore receives only the value bound here.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
