/*
 * Clears the board: it sends the CLEAR macro input, removes content from the view canvas and from
 * the current clip's canvas, sets the input type to Undefined and rebinds the shared commands.
 */
using System.Collections.Generic;
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using System.Windows.Input;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class ClearCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            MacroManager.inputSend(InputIndex.CLEAR);

            this.ViewModel.Canvas.DrawCanvas.Remove(this.ViewModel.Canvas.DrawCanvas.ActualHeight, 0, this.ViewModel.Canvas.DrawCanvas.ActualWidth, 0);
            // Undefined matches none of the branches in ThicknessCommand, so a width chosen after
            // clearing only updates CurrentThickness until a tool is picked again.
            this.ViewModel.CurrentInputType = InputType.Undefined;
            this.ViewModel.CurrentClip.DrawCanvas.RemoveRange();
            Log.GetInstance().AddLog("清除");

            CommandInvoker.Initialize(this.ViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
