/*
 * Applies a chosen line width. It stores the width as CurrentThickness and copies it to the pen
 * width for DrawnInk and Highlighter, or to the eraser width for EraseByPoint. It then sends the
 * THICKNESS macro input, logs and rebinds.
 */
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class ThicknessCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            // The parameter must be a boxed int. A double or null throws before anything changes.
            this.ViewModel.CurrentThickness = (int)parameter;

            if (this.ViewModel.CurrentInputType == InputType.DrawnInk)
            {
                this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = this.ViewModel.CurrentThickness;
            }
            else if (this.ViewModel.CurrentInputType == InputType.Highlighter)
            {
                this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = this.ViewModel.CurrentThickness;
            }
            else if (this.ViewModel.CurrentInputType == InputType.EraseByPoint)
            {
                // For example, after PointEraserCommand a parameter of 40 sets EraserWidth to 40.
                // Other input types, such as SelectStrokes, keep their widths and only
                // CurrentThickness changes.
                this.ViewModel.InkPad.InkPropertyProcessor.EraserWidth = this.ViewModel.CurrentThickness;
            }

            MacroManager.inputSend(InputIndex.THICKNESS);
            Log.GetInstance().AddLog("线宽 " + (int)parameter);
            CommandInvoker.Initialize(this.ViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
