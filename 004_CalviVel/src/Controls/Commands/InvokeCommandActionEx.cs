/*
 * Trigger action that runs a command with a CommandParameterEx bundling the firing event, the
 * bound parameter, the event source, the containing window and, for key events, the key name. The
 * command comes from the Command property when it is set. Otherwise it is looked up by CommandName
 * on the associated object through reflection, first as a public parameterless method returning
 * the command and then as a property. CanExecute and Execute receive the same bundle.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace CalviVel.Controls.Commands
{
    internal class InvokeCommandActionEx : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
            typeof(ICommand), typeof(InvokeCommandActionEx), null);

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandActionEx), null);

        private string commandName;

        /// <summary>
        /// Plain CLR property on a Freezable-derived action. ReadPreamble and WritePreamble check
        /// thread access and frozen state, and WritePostscript raises the change notification.
        /// </summary>
        public string CommandName
        {
            get
            {
                ReadPreamble();
                return this.commandName;
            }

            set
            {
                if (CommandName != value)
                {
                    WritePreamble();
                    this.commandName = value;
                    WritePostscript();
                }
            }
        }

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

        protected override void Invoke(object parameter)
        {
            ICommand command = ResolveCommand();

            // The command gets the trigger's event together with the CommandParameter.
            var routed = parameter as RoutedEventArgs;
            // Target falls back to the associated object when the event is not routed. Key stays
            // null for events that are not key events.
            var args = new CommandParameterEx
            {
                Sender = AssociatedObject,
                EventArgs = parameter as EventArgs,
                Parameter = CommandParameter,
                Target = routed != null ? routed.Source : AssociatedObject,
                Window = Window.GetWindow(AssociatedObject),
                Key = (parameter as KeyEventArgs)?.Key.ToString(),
            };

            if (command != null && command.CanExecute(args))
            {
                command.Execute(args);
            }
        }

        private ICommand ResolveCommand()
        {
            ICommand command = null;

            if (Command != null)
            {
                return Command;
            }

            if (AssociatedObject != null)
            {
                // Only public members count, and methods that take parameters are skipped.
                var methods = AssociatedObject.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                var methodInfo =
                    methods.FirstOrDefault(
                    m => (m.Name == CommandName) && (m.GetParameters().Count() == 0));

                if (methodInfo != null)
                {
                    command = (ICommand)methodInfo.Invoke(AssociatedObject, null);
                }

                // The property is read after the method lookup, so a property with the same name
                // overrides a method's result. A name that matches neither leaves command null,
                // and Invoke then does nothing.
                var property = AssociatedObject.GetType().GetProperty(CommandName);

                if (property != null)
                {
                    command = (ICommand)property.GetValue(AssociatedObject, null);
                }
            }

            return command;
        }
    }
}
