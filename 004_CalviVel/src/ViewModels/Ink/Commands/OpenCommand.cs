/*
 * Opens saved clips. It sends the OPEN macro input and refuses with an authorisation dialog for
 * activation statuses 0 and 1. Otherwise it opens through the view model, with or without a
 * password. When no clips are loaded yet or AppToken is 2, it fetches the team's clip group times
 * through a ClipManager. A fetched or existing list then sets SaveClipPage to its count and resets
 * PageCount.
 */
using System;
using CalviVel.ViewModels.Ink;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using System.Windows.Ink;
using VBoard.Services;
using CalviVel.Data;
using CalviVel.Utility;
using System.Windows;
using VBoard.Macro;
using Unity;

namespace CalviVel.ViewModels.Ink.Commands
{
    public class OpenCommand : CommandBase
    {
        public override string Name
        {
            get
            {
                return this.GetType().Name;
            }
        }

        public override void Execute(object parameter)
        {
            MacroManager.inputSend(InputIndex.OPEN);

            var actCtrl = Global.UnityContainer.Resolve<JudgeActivationStatusCtrl>();
            int actStatus = actCtrl.JudgeActivationStatus();
            // Only these two status values block. Any other returned value goes on to open.
            if ((actStatus == 1) || (actStatus == 0))
            {
                Utility.AuthorizeAlert1 wnd = new Utility.AuthorizeAlert1();
                wnd.Owner = Application.Current.MainWindow;
                wnd.ShowDialog();
                return;
            }

            string pwd = parameter as string;
            bool flag;
            // A null, non-string or empty parameter opens with false and no password. A non-empty
            // string opens with true and that string.
            if (string.IsNullOrEmpty(pwd))
            {
                flag = this.ViewModel.OpenClip(false, pwd);
            }
            else
            {
                flag = this.ViewModel.OpenClip(true, pwd);
            }
            if (!flag)
            {
                return;
            }
            //判断login条件还是没登陆状态登陆后的加载或者在登录状态下复制其他用户的拷贝到当前用户时的打开
            if (this.ViewModel.ClipsList.Count == 0 || Global.AppToken == 2)
            {
                string teamId = GlobalItemEventHandle.LoginTeamId;
                ClipManager clipMgr = new ClipManager();
                try
                {
                    var result = clipMgr.GetClipGroupTime(teamId);
                    if (result != null&&result.clipGroupTimes!=null)
                    {
                        this.ViewModel.TimeSaveList = result.clipGroupTimes;
                    }
                    else
                    {
                        // A null result or a null list returns without touching TimeSaveList,
                        // while the exception path below sets it to null before returning.
                        return;
                    }

                }
                catch (Exception ex)
                {
                    this.ViewModel.TimeSaveList = null;
                    return;
                }

            }
            // When the fetch above was skipped, the TimeSaveList left by earlier calls decides the
            // page count here.
            if (this.ViewModel.TimeSaveList != null)
            {
                // E.g. five saved groups give SaveClipPage 5 and PageCount 0.
                this.ViewModel.SaveClipPage = this.ViewModel.TimeSaveList.Count;
                this.ViewModel.PageCount = 0;
            }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
