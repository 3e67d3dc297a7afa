/*
 * Switches to lasso selection. It sets the SelectStrokes input type and Select inking mode, sends
 * the FRAME macro input, prepares the pad's clip environment for Select and rebinds the shared
 * commands.
 */
using System.Linq;
using System.Windows.Input;
using CalviVel.Controls.InkPad;
using System.Windows.Ink;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class LassoCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            this.ViewModel.CurrentInputType = InputType.SelectStrokes;

            this.ViewModel.InkPad.InkingMode = CalviVel.Controls.InkPad.InkCanvasInkingMode.Select;

            MacroManager.inputSend(InputIndex.FRAME);

            // Runs after InkingMode is already Select, with the same mode passed in.
            this.ViewModel.InkPad.CreateClipEnv(InkCanvasInkingMode.Select);

            Log.GetInstance().AddLog("套索1");
       
            CommandInvoker.Initialize(this.ViewModel);
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
