/*
 * Drives a two-step join flow on two on-screen keyboards. The meeting-ID pad comes first; its
 * confirm stores the typed ID, records it among up to five recent IDs and switches to the password
 * pad. The password pad's confirm calls VIPJoinMeeting with the stored ID and the typed password.
 * That method asks VBoardClient to join, shows a retry or OK notice on failure, and on success
 * records the meeting as recent and starts the VIP meeting view model. The private tip methods
 * choose between a desktop notice window and a VIP dialog, depending on which window
 * UI.GetMouseCapture returns.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using VBoard.Control;
using VBoard.Control.UserControls;
using CalviVel.Data;
using VBoard.Model;
using VBoard.Models;
using VBoard.Navigation;
using VBoard.Properties;
using CalviVel.ViewModels.Document;
using CalviVel.Views.Document;
using CalviVel.Views.Meeting;
using CalviVel.ViewModels.Meeting;
using CalviVel.Views.Main;

namespace CalviVel.ViewModels.Document
{
    public class VIPJoinMeetingViewModel : NotificationObject, INavigationAware
    {
        UserControl view;

        public UserControl View
        {
            get { return view; }
            set { view = value; }
        }

        VIPPasswordKeyboardViewModel passwordKeyboardViewModel;
        public VIPPasswordKeyboardViewModel PasswordKeyboardViewModel
        {
            get { return passwordKeyboardViewModel; }
            set { passwordKeyboardViewModel = value; }
        }

        VIPMeetingIdKeyboardViewModel meetingIdKeyboardViewModel;
        public VIPMeetingIdKeyboardViewModel MeetingIdKeyboardViewModel
        {
            get { return meetingIdKeyboardViewModel; }
            set { meetingIdKeyboardViewModel = value; }
        }

        /// <summary>
        /// Held between the two steps: Step1Command writes it, and the password pad's confirm
        /// passes it to VIPJoinMeeting.
        /// </summary>
        private string meetingId;

        #region StepProgerss

        #region Step1Command

        /// <summary>
        /// Takes the meeting id typed (kept as a recent id) and goes on to the password step.
        /// </summary>
        public ICommand Step1Command
        {
            // Each get builds a new DelegateCommand with no CanExecute check, so an empty ID still
            // hides step 1 and shows the password pad; only saving it as recent is skipped.
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(() =>
                {
                    meetingId = MeetingIdKeyboardViewModel.Text;
                    SaveRecentMeetingId(meetingId);
                    Step1 = false;
                    PasswordKeyboardViewModel.Vis = true;
                });
            }
        }

        #endregion

        #region Step1

        /// <summary>
        /// True while the meeting-ID step is shown; change notification fires only when the value
        /// actually changes.
        /// </summary>
        bool _Step1 = true;
        public bool Step1
        {
            get
            {
                return _Step1;
            }
            set
            {
                if (_Step1 != value)
                {
                    _Step1 = value;
                    RaisePropertyChanged("Step1");
                }
            }
        }

        #endregion

        #endregion

        public VIPJoinMeetingViewModel()
        {
            MeetingIdKeyboardViewModel = new VIPMeetingIdKeyboardViewModel();

            MeetingIdKeyboardViewModel.InitializeKeyboard();

            PasswordKeyboardViewModel = new VIPPasswordKeyboardViewModel();

            PasswordKeyboardViewModel.InitializeKeyboard();

            // The id pad's confirm is step 1; the password pad's confirm joins with both.
            MeetingIdKeyboardViewModel.Confirm.DataExecuted = p => Step1Command.Execute(null);
            PasswordKeyboardViewModel.Confirm.DataExecuted = p => VIPJoinMeeting(meetingId, PasswordKeyboardViewModel.Text);

        }

        #region private Step2

        /// <summary>
        /// No exception leaves this method: a failed join shows a notice, and any exception is only
        /// logged, with no message to the user.
        /// </summary>
        private void VIPJoinMeeting(string meetingID, string password)
        {
            try
            {
                Window win = UI.GetMouseCapture();
                // Retries with the same ID and password only when the dialog returns true; each
                // retry can open another retry dialog, so this repeats until a join succeeds or
                // the user declines.
                Action actShowRetry = (() =>
                {
                    NoticeDialogForVIP wnd = UI.GetVIPNoticeView(win, ResourceUtil2.loadString("ConnectFailedRetry")).PopupRetryDialog();
                    if (wnd.DialogResult.HasValue && wnd.DialogResult.Value)
                    {
                        VIPJoinMeeting(meetingID, password);
                    }
                });

                var result = VBoardClient.JoinMeeting(meetingID, password);
                if (result.ActionSucceeded == false)
                {
                    // When the captured window is the desktop, the user gets the generic retry
                    // dialog; otherwise an OK dialog shows the server's message and no retry is
                    // offered.
                    if (object.Equals(PInvoke.DESKTOP, win))
                    {
                        actShowRetry();
                    }
                    else
                    {
                        NoticeDialogForVIP wnd = UI.GetVIPNoticeView(win, result.Message).PopupOkDialog();
                    }
                }
                else
                {
                    RecentMeeting recentMeeting = new RecentMeeting();
                    recentMeeting.meetingId = meetingID;
                    // Example: server "srv", port 8080 and meeting "42" give "srvn8080r42";
                    // EscapeDataString then percent-encodes any reserved characters, and roomUrl
                    // reuses the same value.
                    recentMeeting.roomIndex = Uri.EscapeDataString(result.MeetingAppServer + "n" + result.MeetingAppPort + "r" + result.MeetingId);
                    recentMeeting.roomUrl = recentMeeting.roomIndex;
                    recentMeeting.roomName = "";
                    recentMeeting.password = password;
                    recentMeeting.archiveId = meetingID;
                    recentMeeting.displayMeetingId = meetingID;
                    // Month and day are written without leading zeros.
                    recentMeeting.joinDate = DateTime.Now.ToString("yyyy-M-d");

                    // The region's recent list and the saved recent meetings are updated only when
                    // UpdateRecentMeeting returns true.
                    if (MyBoardContext.Instance.UpdateRecentMeeting(recentMeeting))
                    {
                        MyBoardRegion.Instance.AddRecentMeeting2(recentMeeting);
                        MyBoardRecent.Instance.SaveRecentMeeting();
                    }

                    // Host count and system meeting ID are set before Start is called with the
                    // join result.
                    MyBoardRegion.Instance.VIPMeetingViewModel.HostUserCount = result.hostCount;

                    VBoardClient.VipMeetingSysId = result.MeetingSysId;

                    MyBoardRegion.Instance.VIPMeetingViewModel.Start(result);

                }
            }
            catch (Exception ex)
            {
                NLogHelper.Error(ex);
            }
        }

        #endregion

        #region private Step1

        #region Recent merting

        /// <summary>
        /// Keeps AppSettings.Instance.VipMeetingId as a newest-first list of at most five distinct
        /// IDs, compared case-sensitively. Null or empty IDs are ignored, and an ID already present
        /// returns early without moving to the front. Example: with five IDs stored, a new one is
        /// inserted at index 0, making six, and the last one is removed. The list is changed in
        /// place, then assigned back, and errors are only logged.
        /// </summary>
        private void SaveRecentMeetingId(string meetingId)
        {
            try
            {
                if (!string.IsNullOrEmpty(meetingId))
                {
                    List<string> joinedMeetings = AppSettings.Instance.VipMeetingId;


                    foreach (var meetingID in joinedMeetings)
                    {
                        if (meetingId.Equals(meetingID))
                        {
                            return;
                        }
                    }

                    joinedMeetings.Insert(0, meetingId);

                    if (joinedMeetings.Count > 5)
                    {
                        joinedMeetings.RemoveAt(joinedMeetings.Count - 1);
                    }

                    AppSettings.Instance.VipMeetingId = joinedMeetings;
                }
            }
            catch (Exception ex)
            {
                NLogHelper.Error(ex);
            }

        }
        #endregion

        /// <summary>
        /// Once the notice is dismissed, closes the progress bar found in the VJoin dialog's
        /// content region and, when isBack is true, navigates the main region to MainView2.
        /// </summary>
        private void VipShowTips(string msg, bool isBack = false)
        {
            Window win = UI.GetMouseCapture();
            if (object.Equals(PInvoke.DESKTOP, win))
            {
                // On the desktop a topmost AppNoticeWnd is used; its callback also sets
                // IsVJoinMeeting to false, which the dialog path below does not do.
                AppNoticeWnd appNoticeWin = new AppNoticeWnd(
                    () =>
                    {
                        OpenMeetingOrCreateMeetingProgressBar progressBar = MyBoardRegion.Instance.VJoinDialog.Regions[RegionNames.ContentRegion].ActiveViews.FirstOrDefault() as OpenMeetingOrCreateMeetingProgressBar;
                        if (progressBar != null)
                        {
                            progressBar.Close();
                        }

                        if (isBack)
                        {
                            IRegionManager regionManager = MyBoardRegion.RegionManager;
                            regionManager.RequestNavigate(RegionNames.MainRegion, typeof(MainView2).FullName);
                        }
                        MyBoardRegion.Instance.IsVJoinMeeting = false;
                    });
                appNoticeWin.NoticeText = msg;
                appNoticeWin.WindowStartupLocation = WindowStartupLocation.Manual;
                // Positioned from the primary screen size: on a 1920 by 1080 screen, Left = (1920
                // - 100) / 2 - 250 = 660 and Top = (1080 - 100) / 2 - 100 = 390.
                appNoticeWin.Left = ((System.Windows.SystemParameters.PrimaryScreenWidth - 100) / 2 - 250);
                appNoticeWin.Top = ((System.Windows.SystemParameters.PrimaryScreenHeight - 100) / 2 - 100);
                appNoticeWin.Topmost = true;
                appNoticeWin.Show();
                return;
            }
            NoticeDialogForVIP wnd = UI.GetVIPNoticeView(win, msg);
            wnd.Closed += (_, a) =>
            {
                OpenMeetingOrCreateMeetingProgressBar progressBar = MyBoardRegion.Instance.VJoinDialog.Regions[RegionNames.ContentRegion].ActiveViews.FirstOrDefault() as OpenMeetingOrCreateMeetingProgressBar;
                if (progressBar != null)
                {
                    progressBar.Close();
                }
                if (isBack)
                {
                    IRegionManager regionManager = MyBoardRegion.RegionManager;
                    regionManager.RequestNavigate(RegionNames.MainRegion, typeof(MainView2).FullName);
                }

            };
            wnd.PopupOkDialog();
        }
        #endregion

        #region INavigationAware

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            switch (navigationContext.Parameters["action"])
            {
                case ViewNames.VIP.JoinMeetingView: break;
            }
        }

        /// <summary>
        /// Returning true lets Prism reuse this instance for every navigation to its view instead
        /// of creating a new one.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion


        #region Show Tips Windown
        /// <summary>
        /// Tells the user the host disbanded the meeting; on both the desktop path and the dialog
        /// path, acknowledging the notice navigates the main region back to MainView2.
        /// </summary>
        private void ShowMeetingDisbandedTips()
        {
            Window win = UI.GetMouseCapture();

            Window wind = UI.GetMouseCapture();
            if (object.Equals(PInvoke.DESKTOP, wind))
            {
                AppNoticeWnd appNoticeWin = new AppNoticeWnd(
                    () =>
                    {
                        IRegionManager regionManager = MyBoardRegion.RegionManager;
                        regionManager.RequestNavigate(RegionNames.MainRegion, typeof(MainView2).FullName);
                    });
                appNoticeWin.NoticeText = ResourceUtil2.loadString("MeetingDisbandedByHost");
                appNoticeWin.WindowStartupLocation = WindowStartupLocation.Manual;
                appNoticeWin.Left = ((System.Windows.SystemParameters.PrimaryScreenWidth - 100) / 2 - 250);
                appNoticeWin.Top = ((System.Windows.SystemParameters.PrimaryScreenHeight - 100) / 2 - 100);
                appNoticeWin.Topmost = true;
                appNoticeWin.Show();
                return;
            }

            NoticeDialogForVIP nd = UI.GetVIPNoticeView(win, ResourceUtil2.loadString("MeetingDisbandedByHost"));
            nd.Closed += (_, a) =>
            {
                IRegionManager regionManager = MyBoardRegion.RegionManager;
                regionManager.RequestNavigate(RegionNames.MainRegion, typeof(MainView2).FullName);
            };
            nd.PopupOkDialog();
        }

        /// <summary>
        /// On the desktop a topmost ShowMessageForm shows the meeting-ID error text; otherwise a
        /// VIP OK dialog opens over the captured window.
        /// </summary>
        private void ShowMeetingIdErrorTips(string id)
        {
            Window win = UI.GetMouseCapture();
            if (object.Equals(PInvoke.DESKTOP, win))
            {
                ShowMessageForm wnd = new ShowMessageForm() { KeepOnTopmost = true };

                wnd.ShowMessage(ResourceUtil2.loadString("MeetingIdError"));
                return;
            }

            NoticeDialogForVIP nd = UI.GetVIPNoticeView(win, ResourceUtil2.loadString("MeetingIdError"));
            nd.PopupOkDialog();
        }

        /// <summary>
        /// Makes the same desktop-or-dialog choice as ShowMeetingIdErrorTips, using the password
        /// error text.
        /// </summary>
        private void ShowPasswordErrorTips(string password)
        {
            Window win = UI.GetMouseCapture();
            if (object.Equals(PInvoke.DESKTOP, win))
            {
                ShowMessageForm wnd = new ShowMessageForm() { KeepOnTopmost = true };

                wnd.ShowMessage(ResourceUtil2.loadString("PasswordError"));
                return;
            }

            NoticeDialogForVIP nd = UI.GetVIPNoticeView(win, ResourceUtil2.loadString("PasswordError"));
            nd.PopupOkDialog();
        }

        #endregion

    }
}
