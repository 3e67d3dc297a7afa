using System.Windows.Input;
using CalviVel.Controls.Ink;
using CalviVel.Utility;
using CalviVel.ViewModels.Toolbar;
using CalviVel.Views.Toolbar;

namespace CalviVel.Views.Ink
{
    /// <summary>
    /// The whiteboard toolbar over the board, and what the toolbar calls on the board as
    /// App.CurrentInkManager: its tools (the ruler, drawn on RulerScaleCanvas) and the pad's smart
    /// shapes.
    /// </summary>
    public partial class InkView
    {
        private readonly Ruler ruler = new Ruler();

        /// <summary>
        /// The toolbar's undo and redo are the routed commands this view binds (BindCommands), as
        /// are its pen, eraser and lasso commands; its "more" popup holds the MoreView.
        /// </summary>
        private void AddToolbar()
        {
            ToolbarViewModel toolbar = new ToolbarViewModel { UndoCommand = ApplicationCommands.Undo, RedoCommand = ApplicationCommands.Redo };
            toolbar.View = new ToolbarView(toolbar);
            MoreViewModel more = new MoreViewModel();
            more.View = new MoreView(more);
            toolbar.View.morePopup.Child = more.View;
            toolbarHost.Content = toolbar.View;
        }

        /// <summary>
        /// The board's tool of the type: its one ruler; null for the others.
        /// </summary>
        public object GetTool(ToolType type)
        {
            return type == ToolType.Ruler ? ruler : null;
        }

        /// <summary>
        /// Stops the pad's smart shapes (智能图形).
        /// </summary>
        public void CloseInteligent()
        {
            inkCanvas.IsStartSmartGraphic = false;
        }
    }
}
