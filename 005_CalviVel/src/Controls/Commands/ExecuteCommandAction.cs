/*
 * A trigger action aimed at a UIElement that exposes Command and CommandParameter as dependency
 * properties, so XAML can bind the command and its argument.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace CalviVel.Controls.Commands
{
    public class ExecuteCommandAction : TargetedTriggerAction<UIElement>
    {
        public static readonly DependencyProperty CommandProperty;
        public static readonly DependencyProperty CommandParameterProperty;

        static ExecuteCommandAction()
        {
            // Both properties are registered as attached, owned by this class and defaulting to
            // null; the instance properties below read and write them on this action through
            // GetValue and SetValue.
            CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(ExecuteCommandAction), new FrameworkPropertyMetadata(null));

            CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(ExecuteCommandAction), new FrameworkPropertyMetadata(null));
        }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// 命令执行时的参数
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
        }
    }
}
