using CalviVel.Controls.InkPad;
using System.Windows.Ink;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows;
using CalviVel.Data;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class PasteCommand : CommandBase
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// True only switches back to ink through HandleInkCommand; false or none (Ctrl+V gives no
        /// parameter) pastes the strokes copied last (InkPadCanvas.DragSelectedStroke).
        /// </summary>
        public override void Execute(object parameter)
        {
            //粘贴会进入DragSelectedStroke(),在那里面粘贴了操作
            bool posType = parameter is bool && (bool)parameter;
            if (posType == true)
            {
                EventManager.GetInstance().Publish((int)EventIDs.HandleInkCommand, "Ink", this);
                return;
            }
            this.ViewModel.InkPad.DragSelectedStroke();
            EventManager.GetInstance().Publish((int)EventIDs.ToolbarControlsUpdate, null, this);
            CommandInvoker.Initialize(this.ViewModel);
        }
    }
}
