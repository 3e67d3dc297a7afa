/*
 * Switches to the signing pen. It sets the DrawnInk input type, ink mode and the PEN macro input,
 * with a fixed width of 10 and the palette entry keyed 红色 copied to the pen processor. The input
 * source is marked as not a highlighter and gets colour index 0.
 */
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class PenCommand : CommandBase
    {
        public override void Execute(object parameter)
        { 
            this.ViewModel.CurrentInputType = InputType.DrawnInk;

            this.ViewModel.InkPad.InkingMode = CalviVel.Controls.InkPad.InkCanvasInkingMode.Ink;

            MacroManager.inputSend(InputIndex.PEN);

            //drawcanvas的属性也要改，否则如果是根据specia手势来选择笔迹的话，将不会用canvas的属性
            InkPad.InputStrategy.InputSource.isHighlighter = false;
            // Index 0 here, against 7 in HighlighterCommand, is what the input source uses when
            // strokes are chosen by gesture.
            InkPad.InputStrategy.InputSource.colorIndex = 0;

            // Width and colour go to the view model first and are then copied to the pen
            // processor, so the two stay equal.
            this.ViewModel.CurrentThickness = 10;
            this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = this.ViewModel.CurrentThickness;
            this.ViewModel.CurrentInkingColor = GsColors.GsColorNames["红色"];
            this.ViewModel.InkPad.InkPropertyProcessor.PenColor = this.ViewModel.CurrentInkingColor;

            Log.GetInstance().AddLog("签字笔");

            CommandInvoker.Initialize(this.ViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
