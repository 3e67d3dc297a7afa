/*
 * Base for the ink toolbar commands. Each one holds the InkViewModel it acts on, set by
 * CommandInvoker.Initialize, and is found by its Name.
 */
namespace CalviVel.ViewModels.Ink.Commands
{
    public abstract class CommandBase
    {
        InkViewModel viewModel;

        public abstract void Execute(object parameter);

        public abstract bool CanExecute(object parameter);

        public InkViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; }
        }

        /// <summary>
        /// Defaults to the runtime class name, e.g. "UndoCommand", the same string CommandInvoker
        /// uses as its dictionary key.
        /// </summary>
        public virtual string Name
        {
            get { return this.GetType().Name; }
        }
    }
}
