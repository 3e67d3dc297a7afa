/*
 * Backs a document panel's function menu: it sets the enabled flags on FunctionViewModel, locks or
 * unlocks the selected meeting, and opens the menu's pop-up dialogs. Control arrives in two ways,
 * through FunctionViewModel.LockMeetingCommand and through the shared UIEvent. LogStateChange
 * recomputes the login, permission and share flags, and LockMeeting sends a change-conference
 * request. To find the meeting, SearchMeetingInfo re-queries the conference list into the shared
 * Meetinginfo field and returns the selected entry. Each dialog handler puts a new
 * PopContentWindow into the static CalviVelClientApp.popwindow and shows its content there, so the
 * most recent dialog replaces that reference.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using CommonServiceLocator;
using CalviVel.Controls.Commands;
using CalviVel.Events;
using CalviVel.Framework;
using CalviVel.ServiceAgent;
using CalviVel.Utility;
using CalviVel.ViewModels.Toolbar;
using CalviVel.Views.Document;
using CalviVel.Views.Meeting;
using InkPad.Common;
using CalviVel.Model;
using CalviVel.ViewModels.Video;
using CalviVel.Views.Defined;
using System.Windows.Controls;

namespace CalviVel.ViewModels.Document
{
    public class FileAccessViewModel : NotificationObject
    {
        private const double FixHeight = 350.0;
        /// <summary>
        /// SetFunctionState checks this code against MainFormViewModel.UserPermission. Having it
        /// sets both the create and the join flag to true.
        /// </summary>
        private const string CreateMeetingPermissionCode = "8002";
        /// <summary>
        /// Raises no PropertyChanged, unlike the other properties of this class.
        /// </summary>
        private UIState _State;
        private double _ViewHeight = 0;
        private FunctionViewModel _FunctionViewModel;
        private QRShareViewModel _QRShareViewModel;
        private CreateMeetingExViewModel _CreateViewModel;
        private JoinMeetingViewExViewModel _JoinViewModel;
        private System.Windows.Controls.UserControl _View;
        /// <summary>
        /// Holds the last QueryConference result. It starts as an empty instance and is overwritten
        /// by each SearchMeetingInfo call, which can also leave it null.
        /// </summary>
        MeetingInfo Meetinginfo = new MeetingInfo();
        public UIState State
        {
            get { return _State; }
            set { _State = value; }
        }
        public double ViewHeight
        {
            get { return _ViewHeight; }
            set { _ViewHeight = value; RaisePropertyChanged("ViewHeight"); }
        }
        public FunctionViewModel FunctionViewModel
        {
            get { return _FunctionViewModel; }
            set { _FunctionViewModel = value; RaisePropertyChanged("FunctionViewModel"); }
        }
        public QRShareViewModel QRShareViewModel
        {
            get { return _QRShareViewModel; }
            set { _QRShareViewModel = value; RaisePropertyChanged("QRShareViewModel"); }
        }

        public CreateMeetingExViewModel CreateViewModel
        {
            get { return _CreateViewModel; }
            set { _CreateViewModel = value; RaisePropertyChanged("CreateViewModel"); }
        }

        public JoinMeetingViewExViewModel JoinViewModel
        {
            get { return _JoinViewModel; }
            set { _JoinViewModel = value; RaisePropertyChanged("JoinViewModel"); }
        }

        public System.Windows.Controls.UserControl View
        {
            get { return _View; }
            set { _View = value; RaisePropertyChanged("View"); }
        }

        /// <summary>
        /// 是否按键有效
        /// </summary>
        public bool IsEnableShow
        {
            // Recomputed on every read from the static UserPermissions. It is true only when all
            // three codes are present, and it raises no notification when permissions change.
            get
            {
                var a = CalviVelAppMessageService.UserPermissions.Contains("8010");
                var b = CalviVelAppMessageService.UserPermissions.Contains("8001");
                var c = CalviVelAppMessageService.UserPermissions.Contains("8002");

                return a && b && c;
            }
        }
        /// <summary>
        /// View is still null during construction, so the SetIViewModel call below is skipped
        /// unless a subclass supplies it. The function flags live in FunctionViewModel, made here;
        /// its lock-meeting command locks or unlocks the selected meeting.
        /// </summary>
        public FileAccessViewModel()
        {
            FunctionViewModel = new FunctionViewModel();
            FunctionViewModel.LockMeetingCommand = new DelegateCommand(RaiseFunctionLockCommand);
            RegisterUIEvent();

            var fileAccessView = View as IFileAccessView;
            if (fileAccessView != null)
                fileAccessView.SetIViewModel(this);
        }
        private void LockMeeting()
        {
            // This tests the result of the previous query, not a fresh one. If that query left the
            // field null, nothing is sent until a later SearchMeetingInfo call fills it again.
            if (Meetinginfo != null)
            {
                MeetingInfoViewModel viewModel = SearchMeetingInfo();
                // SearchMeetingInfo returns null when there is no meeting or none is selected;
                // nothing is sent then.
                if (viewModel == null)
                    return;
                ChangeConferenceRequest conferenceRequest = new ChangeConferenceRequest();
                // The action code follows ConferenceState: for example, a meeting whose state is
                // "2" sends action 9 and any other state sends 8. The other three request fields
                // are the same in both branches.
                if (viewModel.ConferenceState == "2")
                {
                    conferenceRequest.hostSiteId = viewModel.Station;
                    conferenceRequest.confrId = viewModel.ConferenceNum;
                    conferenceRequest.action = 9;
                    conferenceRequest.userName = GlobalParams.Instance.UserAccount;
                }
                else
                {
                    conferenceRequest.hostSiteId = viewModel.Station;
                    conferenceRequest.confrId = viewModel.ConferenceNum;
                    conferenceRequest.action = 8;
                    conferenceRequest.userName = GlobalParams.Instance.UserAccount;
                }

                ChangeConferenceResponse changeConferenceRsp = new ChangeConferenceResponse();
                // Only the InvokeResult is inspected; the response that comes back through the out
                // parameter is not read.
                InvokeResult invokeResult = CalviVelAppMessageService.Instance.ChangeConference(conferenceRequest, out changeConferenceRsp);
                // A null result leaves IsLock unchanged. On success IsLock is set according to the
                // action just sent, and any other result code sets IsLock to true.
                if (invokeResult != null)
                {
                    if (invokeResult.Code == Consts.cnSuccess)
                    {
                        if (conferenceRequest.action == 9)
                        {
                            MessageBox.Show("锁定会议成功");
                            FunctionViewModel.IsLock = false;
                        }
                        else
                        {
                            MessageBox.Show("解锁会议成功");
                            FunctionViewModel.IsLock = true;
                        }
                    }
                    else
                    {
                        FunctionViewModel.IsLock = true;
                    }

                }
            }

        }
        /// <summary>
        /// Reads the conference list first. Returns null when there is no meeting, and when
        /// meetings exist but none is selected.
        /// </summary>
        private MeetingInfoViewModel SearchMeetingInfo()
        {
            // The query's return value is ignored, so a failed call is seen only through whatever
            // it leaves in the out parameter.
            CalviVelAppMessageService.Instance.QueryConference(out Meetinginfo);
            if (Meetinginfo == null || Meetinginfo.MeetingList == null || Meetinginfo.MeetingList.Count == 0)
                return null;
            // If several meetings are marked selected, the first in list order wins.
            return Meetinginfo.MeetingList.Where(p => p.IsSelect == true).FirstOrDefault();
        }
        public void IsAddShareMethod(object sender, EventArgs e)
        {
            // The returned flag is dropped; the call's only effect is to show the login prompt
            // when the user is logged out.
            CheckLogin(Consts.cnShare);
        }
        /// <summary>
        /// 检查是否登录
        /// </summary>
        /// <param name="previousAction">登录成功后需要再次进行的操作</param>
        private bool CheckLogin(string previousAction = null)
        {
            // When logged out, a new pop-up holds a fresh login view, with the static receiveNum
            // reset to 0 before it is shown. It returns false so callers can stop.
            if (CalviVelClientApp.Instance.IsLogin() ==false)
            {
                CalviVelClientApp.popwindow = new PopContentWindow();
                CalviVelClientApp.popwindow.contentwindow.IsClose = 1;
                calvivelLogin VBLogin=new calvivelLogin();
                calvivelLogin.receiveNum = 0;
                CalviVelClientApp.popwindow.contentwindow.ShowContent(VBLogin);
                return false;
            }
            return true;
        }
        private void SetFunctionState()
        {
            // The logged-out path clears the share and login flags and returns early, leaving the
            // create and join flags as they were.
            if (CalviVelClientApp.Instance.IsLogin() == false)
            {
                FunctionViewModel.IsShareDisable = false;
                FunctionViewModel.IsLogin = false;
                return;
            }

            FunctionViewModel.IsLogin = true;

            CalviVel.ViewModels.MainFormViewModel mainForm = ServiceLocator.Current.GetInstance<MainFormViewModel>();
            // The main form's view model is resolved from the service locator on every call, so it
            // must be registered before the first LogStateChange arrives.
            if (mainForm.UserPermission.Contains(CreateMeetingPermissionCode))
            {
                FunctionViewModel.IsCreateMeetingDisable = true;
                FunctionViewModel.IsJoinMeetingDisable = true;
            }
            else
            {
                FunctionViewModel.IsCreateMeetingDisable = false;
                FunctionViewModel.IsJoinMeetingDisable = false;
            }

            // A missing QR share URL sets IsShareDisable to true, and any non-null URL sets it to
            // false.
            if (CalviVelClientApp.QRShareUrl == null)
            {
                FunctionViewModel.IsShareDisable = true;
            }
            else
            {
                FunctionViewModel.IsShareDisable = false;
            }
        }
        private void RegisterUIEvent()
        {
            // The subscription runs inside CalviVelClientApp.Try at the given log level, and the
            // constructor calls it once per instance.
            CalviVelClientApp.Instance.Try(() =>
            {
                ActionLog.Log("FAVM-Register");
                // 由于界面布局改变需要对其他相关界面进行调整
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<UIEvent>().Subscribe((x => this.OnUIEvent(x)));
            },LogLevels.需跟踪);
        }
        private void OnUIEvent(UIEventArgs e)
        {
            switch (e.Type)
            {
                case UIEventType.LogStateChange:
                    ActionLog.LogVariable("FAVM-LogStateChange");
                    SetFunctionState();
                    break;
                // The LockMeeting event goes straight to LockMeeting without
                // RaiseFunctionLockCommand's Level check.
                case UIEventType.LockMeeting:
                    LockMeeting();
                    break;
            }
        }

        /// <summary>
        /// 退出登录菜单事件
        /// </summary>
        private void RaiseLogoutCommand()
        {
            CalviVelClientApp.Instance.Logout();
        }
        /// <summary>
        /// 关于菜单事件
        /// </summary>
        private void RaiseAboutCommand()
        {
            // Every dialog handler follows the same steps: it replaces the shared pop-up window,
            // sets IsClose to 1, and shows a newly built view in that window.
            CalviVelClientApp.popwindow = new PopContentWindow();
            CalviVelClientApp.popwindow.contentwindow.IsClose = 1;
            calvivelAbout vba = new calvivelAbout();
            CalviVelClientApp.popwindow.contentwindow.ShowContent(vba);
        }

        /// <summary>
        /// 会议设置菜单事件
        /// </summary>
        private void RaiseSettingCommand()
        {
            CalviVelClientApp.popwindow = new PopContentWindow();
            CalviVelClientApp.popwindow.contentwindow.IsClose = 1;
            MeetingSettingView meetingsetting = new MeetingSettingView();
            CalviVelClientApp.popwindow.contentwindow.ShowContent(meetingsetting);
        }

        /// <summary>
        /// 会议管理菜单事件
        /// </summary>
        private void RaiseMeetingManagerCommand()
        {
            CalviVelClientApp.popwindow = new PopContentWindow();
            CalviVelClientApp.popwindow.contentwindow.IsClose = 1;
            CalviVel.Views.Fun_Meeting_Real.TroopsMessage meetingmanager = new Views.Fun_Meeting_Real.TroopsMessage();
            CalviVelClientApp.popwindow.contentwindow.ShowContent(meetingmanager);
        }

        /// <summary>
        /// 会议邀请菜单事件
        /// </summary>
        private void RaiseMeetingInvitationCommand()
        {
            CalviVelClientApp.popwindow = new PopContentWindow();
            CalviVelClientApp.popwindow.contentwindow.IsClose = 1;
            CalviVel.Views.Fun_Meeting_Real.MeetingInvitation ViewModelinverstion = new Views.Fun_Meeting_Real.MeetingInvitation();
            CalviVelClientApp.popwindow.contentwindow.ShowContent(ViewModelinverstion);

        }
        /// <summary>
        /// 锁定会议菜单事件
        /// </summary>
        private void RaiseFunctionLockCommand()
        {
            MeetingInfoViewModel infoViewModel = SearchMeetingInfo();
            if (infoViewModel != null)
            {
                // A selected meeting whose Level is below 2, for example 1, ends the command here,
                // while 2 or more goes on. With no selected meeting LockMeeting still runs, but
                // its own query finds nothing and it returns without sending.
                if (Convert.ToInt32(infoViewModel.Level) < 2)
                {
                    return;
                }
            }

            LockMeeting();
        }
        //录像开启
        private void RaiseRecorVideoCommand()
        {
            // The pop-up is created before the query, so the recording view and the notice both
            // appear in the same window.
            CalviVelClientApp.popwindow = new PopContentWindow();
            CalviVelClientApp.popwindow.contentwindow.IsClose = 1;
            MeetingInfo conference = new MeetingInfo();
            InvokeResult invokeResult = CalviVelAppMessageService.Instance.QueryConference(out conference);
            // Recording opens only when the query returns code "0000" and at least one meeting;
            // otherwise a message view is shown instead.
            if (invokeResult.Code == "0000" && conference.MeetingList.Count > 0)
            {
                CalviVel.Views.FunRecordVideo.RecordVideoView recordvideo = new CalviVel.Views.FunRecordVideo.RecordVideoView();
                CalviVelClientApp.popwindow.contentwindow.ShowContent(recordvideo);
            }
            else
            {
                calvivelMsg vbaMsg = new calvivelMsg("参会方加入会议后方可录制 ", "提示");
                CalviVelClientApp.popwindow.contentwindow.ShowContent(vbaMsg);
            }
        }
        private void RaisePasswordModifyCommand()
        {
            CalviVelClientApp.popwindow = new PopContentWindow();
            CalviVelClientApp.popwindow.contentwindow.IsClose = 1;
            // Each call builds a new view model and passes it to a new view, so no state carries
            // over between openings.
            CalviVel.ViewModels.Document.BletDocumentsViewModel BletDoc = new BletDocumentsViewModel();
            CalviVel.Views.Document.BletDocumentsView recordvideo = new CalviVel.Views.Document.BletDocumentsView(BletDoc);
            CalviVelClientApp.popwindow.contentwindow.ShowContent(recordvideo);
        }
    }
}
