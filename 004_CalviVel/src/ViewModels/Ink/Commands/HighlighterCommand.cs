/*
 * Switches to the highlighter. It sets ink mode with a 30-wide eraser and sends the HIGHLIGHT
 * macro input. A fixed width of 20 and the palette entry keyed 黄色 are written to the input source,
 * the view model and the pen processor.
 */
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class HighlighterCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            this.ViewModel.CurrentInputType = InputType.Highlighter;

            this.ViewModel.InkPad.InkingMode = CalviVel.Controls.InkPad.InkCanvasInkingMode.Ink;
            this.ViewModel.InkPad.InkPropertyProcessor.EraserWidth = 30;
            MacroManager.inputSend(InputIndex.HIGHLIGHT);

            //drawcanvas的属性也要改，否则如果是根据specia手势来选择笔迹的话，将不会用canvas的属性
            InkPad.InputStrategy.InputSource.isHighlighter = true;
            InkPad.InputStrategy.InputSource.thickness = 20;
            // The input source gets colour index 7 together with the palette colour set below.
            // PenCommand sets index 0.
            InkPad.InputStrategy.InputSource.colorIndex = 7;

            // PenWidth is taken from CurrentThickness, so both read 20. While the input type is
            // Highlighter, ThicknessCommand changes them together.
            this.ViewModel.CurrentThickness = 20;
            this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = this.ViewModel.CurrentThickness;
            this.ViewModel.CurrentInkingColor = GsColors.GsColorNames["黄色"];
            this.ViewModel.InkPad.InkPropertyProcessor.PenColor = this.ViewModel.CurrentInkingColor;

            Log.GetInstance().AddLog("荧光笔");

            CommandInvoker.Initialize(this.ViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
