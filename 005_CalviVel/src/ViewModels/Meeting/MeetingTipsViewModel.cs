/*
 * Drives the meeting tips panel. It listens to the shared UI event stream to show the meeting
 * password or hide the tips, and exposes TileCommand to start a meeting. BeginMeeting compares the
 * user's ID with SysMeetingID. On a match it loads the MeetingBoard module, closes open tip views,
 * navigates the board region to MeetingBoardView and shows the lock icon. Otherwise it closes the
 * tip views and opens a modal MeetingTalkView.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls;
using VBoard.Model;
using VBoard.Properties;
using CalviVel.Utility;
using VBoard.View;
using VBoard.View.Meeting;

namespace CalviVel.ViewModels.Meeting
{
    public class MeetingTipsViewModel : NotificationObject
    {
        private string _MeetingTipsInfo;
        private bool _ShowMeetingTips;
        public ICommand TileCommand;
        private Visibility _lockMeeting;
        private Thickness _TileThickness;
        public MeetingTipsViewModel()
        {
            // Starting state: lock icon hidden, tips shown, and a tile margin of 6 on the left and
            // 32 at the bottom.
            LockMeeting = Visibility.Collapsed;
            ShowMeetingTips = true;
            TileThickness = new Thickness(6, 0, 0, 32);
            RegisterEvent();
            TileCommand = new RelayCommand(BeginMeeting);
        }

        /// <summary>
        ///     会议提示消息
        /// </summary>
        public string MeetingTipsInfo
        {
            get { return _MeetingTipsInfo; }
            // This setter raises a change notification, and so does ShowMeetingTips. Bound
            // views see new values as soon as they are set.
            set
            {
                _MeetingTipsInfo = value;
                RaisePropertyChanged("MeetingTipsInfo");
            }
        }

        /// <summary>
        ///     显示会议提示消息 或 二维码
        /// </summary>
        public bool ShowMeetingTips
        {
            get { return _ShowMeetingTips; }
            set
            {
                _ShowMeetingTips = value;
                RaisePropertyChanged("ShowMeetingTips");
            }
        }

        /// <summary>
        ///     LockMeeting图标
        /// </summary>
        public Visibility LockMeeting
        {
            get { return _lockMeeting; }
            set
            {
                _lockMeeting = value;
                RaisePropertyChanged("LockMeeting");
            }
        }

        /// <summary>
        ///     TileThickness
        /// </summary>
        public Thickness TileThickness
        {
            get { return _TileThickness; }
            set
            {
                _TileThickness = value;
                RaisePropertyChanged("TileThickness");
            }
        }

        private void RegisterEvent()
        {
            // Attached from the constructor, so every UIEvent raised after construction reaches
            // ProcessUIEvent.
            VBoard.View.Meeting.EventManager.UIEvent += ProcessUIEvent;
        }

        private void ProcessUIEvent(UIEventArgs e)
        {
            // Matches with Contains on the type's text rather than equality, and GetMeetingTips is
            // tested first. The message is shown after a password label, so a message of 1234 is
            // displayed as that label followed by 1234.
            if (e.Type.ToString().Contains("GetMeetingTips"))
            {
                MeetingTipsInfo = "会议密码：" + e.Message;
                ShowMeetingTips = true;
            }
            else if (e.Type.ToString().Contains("DisableTip"))
            {
                ShowMeetingTips = false;
            }
        }
        /// <summary>
        ///     开始会议
        /// </summary>
        private void BeginMeeting()
        {
            var userid = RuntimeContext.User.ID;
            var systemid = RuntimeContext.User.SysMeetingID;

            if (userid.Equals(systemid))
            {
                //当登录账号与会议号相等时,触发开始会议按钮
                IModuleManager moduleManager = ServiceLocator.MUR("");
                // Loaded before RequestNavigate below targets MeetingBoardView.
                moduleManager.LoadModule("MeetingBoard");
                if (Application.Current.MainWindow != null)
                {
                    IRegionManager manager = RegionManager.GetRegionManager(Application.Current.MainWindow);
                    var views = manager.Regions[RegionNames.MeetingBoardExtendRegion].Views;
                    var count = views.Count();
                    // Count is taken once before the loop. Each pass closes the tip helper, sets
                    // ShowMeetingTips back to true and closes one extend-region view, cast to
                    // MeetingTips.
                    for (var i = 0; i < count; i++)
                    {
                        MeetingTipUtil.CloseMeetingTip();
                        ShowMeetingTips = true;
                        ((MeetingTips)views.ElementAt(i)).Close();
                    }
                    manager.Regions[RegionNames.MeetingBoardRegion].RequestNavigate(new Uri(typeof(MeetingBoardView).FullName, UriKind.Relative));
                    // The lock icon appears only on this branch, after navigation has been
                    // requested.
                    LockMeeting = Visibility.Visible;
                }
            }
            else
            {
                if (Application.Current.MainWindow != null)
                {
                    IRegionManager manager = RegionManager.GetRegionManager(Application.Current.MainWindow);
                    var views = manager.Regions[RegionNames.MeetingBoardExtendRegion].Views;
                    var count = views.Count();
                    for (var i = 0; i < count; i++)
                    {
                        MeetingTipUtil.CloseMeetingTip();
                        ShowMeetingTips = true;
                        ((MeetingTips)views.ElementAt(i)).Close();
                    }
                    // ShowDialog blocks BeginMeeting until the dialog closes, and setting Owner
                    // keeps the dialog above the main window.
                    MeetingTalkView meetingMask = new MeetingTalkView();
                    meetingMask.Owner = Application.Current.MainWindow;
                    meetingMask.ShowDialog();
                }
            }
        }
    }
}
