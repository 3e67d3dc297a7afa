/*
 * Switches to ordinary drawing ink. It sets the DrawnInk input type and ink mode, resets pen width
 * to 8 and eraser width to 30, keeps the current inking colour, sends the PENCIL macro input and
 * rebinds the shared commands.
 */
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using System.Windows.Input;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class InkCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            this.ViewModel.CurrentInputType = InputType.DrawnInk;

            this.ViewModel.InkPad.InkingMode = CalviVel.Controls.InkPad.InkCanvasInkingMode.Ink;
            this.ViewModel.InkPad.InkPropertyProcessor.EraserWidth = 30;
            this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = 8;
            // CurrentThickness copies the 8 just set, and the next line writes it back unchanged,
            // so both end at 8.
            this.ViewModel.CurrentThickness = this.ViewModel.InkPad.InkPropertyProcessor.PenWidth;

            this.ViewModel.InkPad.InkPropertyProcessor.PenWidth = this.ViewModel.CurrentThickness;
            // Unlike PenCommand and HighlighterCommand, this command picks no fixed colour. The
            // pen keeps whatever CurrentInkingColor holds.
            this.ViewModel.InkPad.InkPropertyProcessor.PenColor = this.ViewModel.CurrentInkingColor;

            MacroManager.inputSend(InputIndex.PENCIL);

            CommandInvoker.Initialize(this.ViewModel);

            Log.GetInstance().AddLog("画1");
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
