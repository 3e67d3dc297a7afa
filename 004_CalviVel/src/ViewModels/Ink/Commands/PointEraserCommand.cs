/*
 * Switches to the point eraser. It sets the EraseByPoint input type and inking mode, pen width 8,
 * eraser width 50 and eraser type 0 on the input source, sends the POINT macro input and rebinds
 * the shared commands.
 */
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class PointEraserCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            this.ViewModel.CurrentInputType = InputType.EraseByPoint;

            this.ViewModel.InkPad.InkingMode = CalviVel.Controls.InkPad.InkCanvasInkingMode.EraseByPoint;
            this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = 8;
            this.ViewModel.InkPad.InkPropertyProcessor.EraserWidth = 50;
            // CurrentThickness takes the eraser width, 50. It then matches what ThicknessCommand
            // edits in this input type, since that command writes EraserWidth for EraseByPoint.
            this.ViewModel.CurrentThickness = this.ViewModel.InkPad.InkPropertyProcessor.EraserWidth;
            MacroManager.inputSend(InputIndex.POINT);

            //drawcanvas的属性也要改，否则如果是根据specia手势来选择笔迹的话，将不会用canvas的属性
            InkPad.InputStrategy.InputSource.eraserType = 0;

            Log.GetInstance().AddLog("点擦1");

            CommandInvoker.Initialize(this.ViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
