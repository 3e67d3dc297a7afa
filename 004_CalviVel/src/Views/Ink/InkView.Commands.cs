using System;
using System.Globalization;
using System.Windows.Input;
using CalviVel.Controls.InkPad;
using CalviVel.ViewModels.Ink;
using CalviVel.ViewModels.Ink.Commands;

namespace CalviVel.Views.Ink
{
    public partial class InkView
    {
        /// <summary>
        /// The pad.
        /// </summary>
        public InkPadCanvas InkPadCanvas
        {
            get { return inkCanvas; }
        }

        /// <summary>
        /// The toolbar's commands, for the buttons within this view: a routed command that names a
        /// shared command (InkPadCommands.Ink runs InkCommand; ApplicationCommands.Undo, Redo,
        /// Save, Open and Paste run UndoCommand..., New runs NewClipCommand) runs it through
        /// CommandInvoker with the button's parameter; Shape (a ShapeMode) draws shapes; ZoomIn and
        /// ZoomOut (a scale) zoom the page, or resize the strokes the lasso selected; Copy copies
        /// the strokes the lasso selected.
        /// </summary>
        private void BindCommands(InkViewModel model)
        {
            RoutedCommand[] shared =
            {
                InkPadCommands.Ink, InkPadCommands.Pen, InkPadCommands.Highlighter, InkPadCommands.PointEraser,
                InkPadCommands.RectEraser, InkPadCommands.Color, InkPadCommands.Thickness, InkPadCommands.Clear,
                InkPadCommands.Lasso, ApplicationCommands.Undo, ApplicationCommands.Redo, ApplicationCommands.New,
                ApplicationCommands.Save, ApplicationCommands.Open,
            };
            foreach (RoutedCommand command in shared)
                CommandBindings.Add(new CommandBinding(command, CommandInvoker.Execute, (s, e) => CommandInvoker.CanExecute(s, e)));

            CommandBindings.Add(new CommandBinding(InkPadCommands.Shape, (s, e) => inkCanvas.SetShapeMode((ShapeMode)e.Parameter)));
            // The pad (an InkCanvas) takes Copy and Paste for the system clipboard and stops them
            // there, so this view takes them first, as they tunnel down to the pad.
            CommandBindings.Add(Preview(ApplicationCommands.Copy, (s, e) => inkCanvas.CopySelectedStroke()));
            CommandBindings.Add(Preview(ApplicationCommands.Paste, CommandInvoker.Execute));
            CommandBindings.Add(new CommandBinding(InkPadCommands.ZoomIn, (s, e) =>
            {
                double rate = Convert.ToDouble(e.Parameter, CultureInfo.InvariantCulture);
                if (inkCanvas.LassoAdorner.HasSelection)
                    inkCanvas.LassoAdorner.ZoomIn(rate);
                else
                    model.ZoomIn(rate);
            }));
            CommandBindings.Add(new CommandBinding(InkPadCommands.ZoomOut, (s, e) =>
            {
                double rate = Convert.ToDouble(e.Parameter, CultureInfo.InvariantCulture);
                if (inkCanvas.LassoAdorner.HasSelection)
                    inkCanvas.LassoAdorner.ZoomOut(rate);
                else
                    model.ZoomOut(rate);
            }));
        }

        private static CommandBinding Preview(ICommand command, ExecutedRoutedEventHandler executed)
        {
            CommandBinding binding = new CommandBinding(command, null, (s, e) => e.CanExecute = true);
            binding.PreviewCanExecute += (s, e) => e.CanExecute = true;
            binding.PreviewExecuted += executed;
            return binding;
        }

        /// <summary>
        /// Gives the pen (ink modes) or the eraser (erasing modes) the thickness, when update is
        /// set.
        /// </summary>
        public void UpdateInkThickness(System.Windows.Controls.InkCanvasEditingMode editingMode, double thickness, bool update)
        {
            if (!update)
                return;
            if (editingMode == System.Windows.Controls.InkCanvasEditingMode.EraseByPoint || editingMode == System.Windows.Controls.InkCanvasEditingMode.EraseByStroke)
                inkCanvas.InkPropertyProcessor.EraserWidth = (int)thickness;
            else
                inkCanvas.InkPropertyProcessor.PenWidth = (int)thickness;
        }
    }
}
