/*
 * An internal trigger action for any DependencyObject that exposes a bindable Command and
 * CommandParameter, plus CommandName, a plain auto-property holding the command's name in the view
 * model. Because CommandName is not a dependency property, it can be set in XAML but cannot be the
 * target of a binding.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace CalviVel.Controls.Commands
{
    internal class InvokeCommandActionEx : TriggerAction<DependencyObject>
    {
        private string commandName;

        public static readonly DependencyProperty CommandProperty;
        public static readonly DependencyProperty CommandParameterProperty;

        static InvokeCommandActionEx()
        {
            // Unlike ExecuteCommandAction, these are ordinary dependency properties, and the null
            // metadata leaves their default value null.
            CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandActionEx), null);
            CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandActionEx), null);
        }

        /// <summary>
        /// 命令的名称（在ViewModel中）
        /// </summary>
        public string CommandName { get; set; }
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

        private ICommand ResolveCommand()
        {
            return null;
        }
    }
}
