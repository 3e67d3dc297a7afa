/*
 * Adds a new clip through the view model, and free users only get a message box. After a
 * successful add with no parameter, it calls OpenRightNagaClip when IsOpenRight is set, rebinds
 * the shared commands and publishes the pen colour.
 */
using System.Windows;
using CalviVel.Controls.InkPad;
using CalviVel.Data;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class NewClipCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            if (Global.IsFreeUser)
            {
                MessageBox.Show("粉板销售版需要连接服务器进行授权后使用此功能!");
                return;
            }
            if (this.ViewModel.NewClip())
            {
                //判断是参数为了不做保存操作，而是为了作为登录后加载然后打开所有的拷贝
                if (parameter != null)
                {
                    // A non-null parameter stops here once the clip exists, so the
                    // OpenRightNagaClip call, the rebinding and the colour event are all skipped.
                    return;
                }
                if (this.ViewModel.IsOpenRight)
                {
                    ViewModel.OpenRightNagaClip();
                }
                CommandInvoker.Initialize(this.ViewModel);

                // NagativeInkViewModel subscribes to this event and turns the pen colour into its
                // own pad's colour.
                EventManager.GetInstance().Publish((int)EventIDs.NagativeInkViewColorChanged, null, ViewModel.InkPad.InkPropertyProcessor.PenColor);
            }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
