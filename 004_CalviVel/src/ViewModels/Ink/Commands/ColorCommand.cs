/*
 * Applies a chosen ink colour. The clip tool goes to Scaling mode, the colour becomes
 * CurrentInkingColor and the input source's colour index, the INK macro input is sent, and the
 * toolbar is told to refresh.
 */
using CalviVel.Controls.InkPad;
using System.Windows.Ink;
using CalviVel.Controls.InkPad.StrokeEx;
using VBoard.Macro;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class ColorCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            this.ViewModel.InkPad.ClipTool.ChangeMode(ClipMode.Scaling);
            // The parameter must unbox to this Color type. Null or any other type throws here,
            // after the clip tool mode has already changed.
            this.ViewModel.CurrentInkingColor = (Color)parameter;
            //自动抽笔
            MacroManager.inputSend(InputIndex.INK);

            //drawcanvas的属性也要改，否则如果是根据specia手势来选择笔迹的话，将不会用canvas的属性
            InkPad.InputStrategy.InputSource.colorIndex = (int)ViewModel.CurrentInkingColor;

            // The toolbar re-reads its state from this event, so it shows the new colour.
            EventManager.GetInstance().Publish((int)EventIDs.ToolbarControlsUpdate, null, this);
            
            Log.GetInstance().AddLog("选择颜色给顶层");
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
