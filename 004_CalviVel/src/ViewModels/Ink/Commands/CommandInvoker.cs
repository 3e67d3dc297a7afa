/*
 * Routes WPF routed commands to a fixed set of command objects. A static dictionary holds one
 * shared instance per command type, keyed by class name. Initialize gives every instance the
 * InkViewModel, and the commands call it again after they run. Execute resolves the routed command
 * to an instance, runs it with the routed parameter and records it as the last command. Instances
 * read their ViewModel when they run, so Initialize has to be called before the first routed
 * command arrives.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace CalviVel.ViewModels.Ink.Commands
{
    public static class CommandInvoker
    {
        public static CommandBase LastExecuteCommand
        {
            get { return lastExecuteCommand; }
            private set { lastExecuteCommand = value; }
        }

        public static object LastExecuteCommandParameter
        {
            get { return lastExecuteCommandParameter; }
            private set { lastExecuteCommandParameter = value; }
        }

        static object lastExecuteCommandParameter;

        static CommandBase lastExecuteCommand;

        /// <summary>
        /// Fifteen entries, each created once when the class is first used and reused for every
        /// later call, so any state kept on an instance carries over between executions.
        /// </summary>
        static Dictionary<string, CommandBase> Commands = new Dictionary<string, CommandBase>
        {
            { typeof(InkCommand).Name, new InkCommand() },
            { typeof(PenCommand).Name, new PenCommand() },
            { typeof(HighlighterCommand).Name, new HighlighterCommand() },
            { typeof(PointEraserCommand).Name, new PointEraserCommand() },
            { typeof(RectEraserCommand).Name, new RectEraserCommand() },
            { typeof(ClearCommand).Name, new ClearCommand() },
            { typeof(UndoCommand).Name, new UndoCommand() },
            { typeof(RedoCommand).Name, new RedoCommand() },
            { typeof(ColorCommand).Name, new ColorCommand() },
            { typeof(SaveCommand).Name, new SaveCommand() },
            { typeof(ThicknessCommand).Name, new ThicknessCommand() },
            { typeof(NewClipCommand).Name, new NewClipCommand() },
            { typeof(LassoCommand).Name, new LassoCommand() },
            { typeof(PasteCommand).Name, new PasteCommand() },
            { typeof(OpenCommand).Name, new OpenCommand() }
        };

        /// <summary>
        /// Assigns the same model to all fifteen entries. A type added to the dictionary but not
        /// here would run with a null ViewModel.
        /// </summary>
        public static void Initialize(InkViewModel model)
        {
            Commands[typeof(InkCommand).Name].ViewModel = model;
            Commands[typeof(PenCommand).Name].ViewModel = model;
            Commands[typeof(HighlighterCommand).Name].ViewModel = model;
            Commands[typeof(PointEraserCommand).Name].ViewModel = model;
            Commands[typeof(RectEraserCommand).Name].ViewModel = model;
            Commands[typeof(ClearCommand).Name].ViewModel = model;
            Commands[typeof(UndoCommand).Name].ViewModel = model;
            Commands[typeof(RedoCommand).Name].ViewModel = model;
            Commands[typeof(ColorCommand).Name].ViewModel = model;
            Commands[typeof(SaveCommand).Name].ViewModel = model;
            Commands[typeof(ThicknessCommand).Name].ViewModel = model;
            Commands[typeof(NewClipCommand).Name].ViewModel = model;
            Commands[typeof(LassoCommand).Name].ViewModel = model;
            Commands[typeof(PasteCommand).Name].ViewModel = model;
            Commands[typeof(OpenCommand).Name].ViewModel = model;
        }

        /// <summary>
        /// The routed command names the shared command it runs (InkPadCommands.Ink runs
        /// InkCommand, ApplicationCommands.Undo runs UndoCommand, ApplicationCommands.New runs
        /// NewClipCommand), and the routed command's parameter is the command's own. Anything
        /// else is ignored.
        /// </summary>
        public static void Execute(object sender, ExecutedRoutedEventArgs e)
        {
            CommandBase popCommand = null;
            RoutedCommand routed = e.Command as RoutedCommand;
            if (routed != null)
            {
                // TryGetValue leaves popCommand null when no key matches. For example, a routed
                // command named "Copy" looks for "CopyCommand", finds none and falls through to
                // the early return.
                Commands.TryGetValue(routed == ApplicationCommands.New ? typeof(NewClipCommand).Name : routed.Name + "Command", out popCommand);
            }

            if (popCommand == null)
            {
                return;
            }

            popCommand.Execute(e.Parameter);

            // These are recorded only after Execute returns, so a command that throws leaves the
            // previous last command and parameter in place.
            LastExecuteCommand = popCommand;
            LastExecuteCommandParameter = e.Parameter;
        }

        public static bool CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every routed command bound here is reported as executable, and the commands' own
            // CanExecute is not consulted.
            e.CanExecute = true;

            return true;
        }
    }
}
