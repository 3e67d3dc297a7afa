/*
 * Saves the current clip and passes it on for upload. A null parameter sends the SAVE macro input
 * and picks the save wording on failure, and any other value sends RISK and the 投放 wording. A
 * successful save writes a static image, makes sure a team exists, fills a SaveRecord and
 * publishes it with the clip under SaveWithNewPassword, then runs P2PSave(false). A refused save
 * shows the authorisation dialog.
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
    public class SaveCommand : CommandBase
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
            if (parameter == null)
            {
                MacroManager.inputSend(InputIndex.SAVE);
            }
            else
            {
                MacroManager.inputSend(InputIndex.RISK);
            }

            ClipManager clipMgr = new ClipManager();
            try
            {        
                // SaveClip's result decides between the upload path and the dialog. An exception
                // from anywhere inside the try is only logged.
                if (this.ViewModel.SaveClip())
                {
                    Logger.GetInstance().Error("保存成功-------------------------------"+DateTime.Now);
                    Log.GetInstance().Debug("保存成功---------------------- "+DateTime.Now);
                    GlobalItemEventHandle._clipPath.SaveStaticImage(this.ViewModel.CurrentClip.ClipID);
                    var team = Global.CurrentTeam;
                    if (team == null)
                    {
                        // With no current team, one is created with an empty name and read back
                        // before its TeamID is used.
                        Global.CreateNewTeam(string.Empty);
                        team = Global.CurrentTeam;
                    }
                    SaveRecord sr = new SaveRecord();
                    sr.TeamID = team.TeamID;
                    //投放
                    if (team.ServerGroupNo != null && team.ServerGroupNo.Trim() != "")
                    {
                        // Set only when ServerGroupNo is non-null and not blank after trimming;
                        // otherwise TeamGroup stays unset.
                        sr.TeamGroup = team.ServerGroupNo;
                    }
                    sr.MemberID = Global.UserName;
                    var id = Guid.NewGuid();
                    // Each successful save gives the view model a fresh Guid, which is not put
                    // into the SaveRecord.
                    this.ViewModel.DesignationId = id;
                    var actCtrl = Global.UnityContainer.Resolve<JudgeActivationStatusCtrl>();
                    sr.Restore = actCtrl.Restore;
                    // The record's time is the Unix time rendered as a string.
                    sr.Time = DateTime.Now.ToUnixTime().ToString();
                    sr.HostToken = Global.OwnID;
                    var data = new Object[] { this.ViewModel.CurrentClip, sr };
                    // Paging state and the clip password are cleared before SaveWithNewPassword is
                    // published.
                    this.ViewModel.PageCount = 0;
                    this.ViewModel.TimeSaveList = null;
                    clipMgr.ClearPassword();
                    EventManager.GetInstance().Publish((int)EventIDs.SaveWithNewPassword, null, data);                   
                    ViewModel.P2PSave(false);
                }
                else
                {
                    Logger.GetInstance().Error("保存不成功!");
                    Utility.AuthorizeAlert1 wnd = new Utility.AuthorizeAlert1();
                    wnd.Owner = Application.Current.MainWindow;
                    if (parameter == null)
                    {
                        wnd.Message = "保存不成功，黑板尚未激活或已过试用期，您可以激活后"+"\n"+ "再使用保存功能。" + "\n" + "需要购买请致电;" + "400-000-0000";
                    }
                    else
                    {
                        wnd.Message = "投放不成功，黑板尚未激活或已过试用期，您可以" + "\n" + "激活后再使用投放功能。" + "\n" + "需要购买请致电;" + "400-000-0000";  
                    }
                    wnd.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Error(ex.Message);
            }

            // Published on every path, including a refused save and a caught exception, and the
            // two flags below are set in the same way.
            EventManager.GetInstance().Publish((int)EventIDs.SaveCompleted, null, null);
            ViewModel.IsSaveCommand = true; //保存标志

            if (ServerLag.Instance() != null)//投放标志
            {
                ViewModel.IsHandleDropCommand = true;
            }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
