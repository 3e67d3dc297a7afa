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
        /// The parameter must be a bool, and null or another type throws. True only switches back
        /// to ink through HandleInkCommand.
        /// </summary>
        public override void Execute(object parameter)
        {
            //粘贴会进入DragSelectedStroke(),在那里面粘贴了操作
            bool posType = (bool)parameter;
            if (posType == true)
            {
                EventManager.GetInstance().Publish((int)EventIDs.HandleInkCommand, "Ink", this);
                return;
            }
            EventManager.GetInstance().Publish((int)EventIDs.ToolbarControlsUpdate, null, this);
            CommandInvoker.Initialize(this.ViewModel);
        }
    }
}
