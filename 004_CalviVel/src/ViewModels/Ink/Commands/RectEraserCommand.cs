/*
 * Switches to stroke erasing with a 30-wide eraser and pen width 8, sends the RECTANGLE macro
 * input and rebinds the shared commands.
 */
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class RectEraserCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            // The input type is EraseByPoint although the inking mode is EraseByStroke, so
            // ThicknessCommand adjusts EraserWidth here too. CurrentThickness itself keeps its
            // previous value.
            this.ViewModel.CurrentInputType = InputType.EraseByPoint;

            this.ViewModel.InkPad.InkingMode = CalviVel.Controls.InkPad.InkCanvasInkingMode.EraseByStroke;
            this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = 8;
            this.ViewModel.InkPad.InkPropertyProcessor.EraserWidth = 30;

            MacroManager.inputSend(InputIndex.RECTANGLE);

            Log.GetInstance().AddLog("挡笔");

            CommandInvoker.Initialize(this.ViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
