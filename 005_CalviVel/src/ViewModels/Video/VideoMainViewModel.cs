/*
 * Drives the toolbar and member list of a video meeting window, and switches and pages the video
 * layout views in the layout region. The View setter hooks the view's Loaded event. On load the
 * view model reads this board's session ID, subscribes to UI events and per-user messenger
 * channels, then builds the member list. Toolbar commands publish UIEventArgs through PubSubEvent.
 * ProcessUIEvent, registered on PubSubEvent's AppEvent, turns layout, paging and query operations
 * into region navigation and session-assignment events. The layout menu items all share the Layout
 * command, and their IsChecked flags decide the layout that GetLayout reports. currentPageIndex is
 * reset by NavigateLayout and moved only by SwitchPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using VBoard.Events;
using CalviVel.Data;
using CalviVel.Utility;
using CalviVel.ViewModels;
using CalviVel.Views.Video;
using System.Windows;
using System.Windows.Media;
using Microsoft.Practices.Prism.ViewModel;
using System.Diagnostics;
using VBoard.Events.Helper;
using System.Windows.Forms.Integration;
using VBoard.Controller;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace CalviVel.ViewModels.Video
{
    public partial class VideoMainViewModel : NotificationObject
    {
        #region Fields
        private VideoMainView _View;
        /// <summary>
        /// The tip text starts as the resource looked up under the key "Video3". Assigning
        /// ScreenShareTip replaces it and notifies bindings.
        /// </summary>
        private string _ScreenShareTip = Global.FindResource("Video3");
        #endregion

        #region Property
        /// <summary>
        /// View实例
        /// </summary>
        public VideoMainView View
        {
            get { return _View; }
            set
            {
                // Each assignment attaches OnViewLoaded to the new view's Loaded event and does
                // not detach it from an earlier view. Assigning the same view twice therefore runs
                // the load steps twice per load. A null assignment only clears the field.
                _View = value;
                if (_View != null)
                {
                    _View.Loaded += OnViewLoaded;
                }
            }
        }

        /// <summary>
        /// 共享提示语
        /// </summary>
        public string ScreenShareTip
        {
            get
            {
                return _ScreenShareTip;
            }
            set
            {
                _ScreenShareTip = value;
                // Notifies on every assignment, even when the value is unchanged. ShowMuteAll, by
                // contrast, notifies only on change.
                this.RaisePropertyChanged(() => ScreenShareTip);
               
            }
        }

        /// <summary>
        /// 显示屏幕共享提示语
        /// </summary>
        public bool ShowScreenShareTip { get { return true; } }
        /// <summary>
        /// 是否显示屏幕共享按钮
        /// </summary>
        public bool ShowScreenShare { get { return true; } }

        /// <summary>
        /// 是否显示布局菜单
        /// </summary>
        public bool ShowLayout { get { return true;} }
        /// <summary>
        /// 是否显示翻页菜单
        /// </summary>
        public bool ShowPageNavigator { get { return true; } }
        public ICommand Whiteboard { get; set; }
        public ICommand Members { get; set; }
        public ICommand Layout { get; set; }
        public ICommand StartScreenShare { get; set; }
        public ICommand StopScreenShare { get; set; }
        public ICommand Previous { get; set; }
        public ICommand Next { get; set; }
        public ICommand Speaker { get; set; }
        public ICommand Mic { get; set; }
        public ICommand Camera { get; set; }
        public ICommand ExitMeeting { get; set; }
        public ICommand MuteAll { get; set; }

        /// <summary>
        /// The Speaker, Mic and Camera commands flip their device flags on this object rather than
        /// on this view model's own MicEnabled and CameraEnabled properties.
        /// </summary>
        public DeviceSettingViewModel DeviceSettingViewModel { get; set; }
        /// <summary>
        /// The Mic command reads this flag to choose the LiftHand event it raises, but never writes
        /// it. Only the setter changes it, and the setter notifies bindings each time.
        /// </summary>
        private bool _MicEnabled = true;
        public bool MicEnabled
        {
            get
            {

                return _MicEnabled;
            }
            set
            {
                _MicEnabled = value;
                RaisePropertyChanged(() => MicEnabled);
            }
        }
        /// <summary>
        /// The Camera command reads this flag to decide whether to raise a show or a hide of member
        /// video. The command itself does not change the flag.
        /// </summary>
        private bool _CameraEnabled = true;
        /// <summary>
        /// 相机状态
        /// </summary>
        public bool CameraEnabled
        {
            get
            {
                return _CameraEnabled;
            }
            set
            {
                _CameraEnabled = value;
                RaisePropertyChanged(() => CameraEnabled);
            }
        }

        
        private string _PageInfo;
        public string PageInfo
        {
            get
            {
                return _PageInfo;
            }
            set
            {
                _PageInfo = value;
                this.RaisePropertyChanged(() => PageInfo);
            }
        }

        private string _MeetingTitle;
        public string MeetingTitle
        {
            get
            {
                return _MeetingTitle;
            }
            set
            {
                _MeetingTitle = value;
                this.RaisePropertyChanged(() => MeetingTitle);
            }
        }

        private ObservableCollection<MeetingMemberDataModel> _MeetingMembers;
        /// <summary>
        /// 会议成员
        /// </summary>
        public ObservableCollection<MeetingMemberDataModel> MeetingMembers
        {
            get
            {
                return _MeetingMembers;
            }
            set
            {
                _MeetingMembers = value;
                RaisePropertyChanged(() => MeetingMembers);
            }
        }


        private List<LayoutDataModel> _LayoutDataModels;
        /// <summary>
        /// Exposes the fixed seven-item layout menu built in the constructor, in menu order. There
        /// is no setter, so bindings see the same list instance for the view model's lifetime.
        /// </summary>
        public List<LayoutDataModel> LayoutViewModel
        {
            get { return _LayoutDataModels; }
        }

        /// <summary>
        /// The Members command toggles this flag and then opens or closes the popup to match it.
        /// The popup's FormClosed handler sets it back to false, so the toggle stays in step when
        /// the popup is closed by other means.
        /// </summary>
        private bool _IsMembersPopupOpened;
        public bool IsMembersPopupOpened
        {
            get
            {
                return _IsMembersPopupOpened;
            }
            set
            {
                
                this._IsMembersPopupOpened = value;
                RaisePropertyChanged(() => IsMembersPopupOpened);
            }
        }
        /// <summary>
        /// The Layout button toggles this flag. Choosing a menu item, and loading the view, both
        /// set it back to false.
        /// </summary>
        private bool _IsLayoutPopupOpened;
        public bool IsLayoutPopupOpened
        {
            get
            {
                return _IsLayoutPopupOpened;
            }
            set
            {
                this._IsLayoutPopupOpened = value;
                RaisePropertyChanged(() => IsLayoutPopupOpened);
            }
        }

		private string _MemberCount;
        /// <summary>
        /// 会议成员
        /// </summary>
        public string MemberCount
        {
            get
            {
                return _MemberCount;
            }
            set
            {
                _MemberCount = value;
                RaisePropertyChanged(() => MemberCount);
            }
        }
		
        /// <summary>
        /// Starts true. BindMeetingMembers and its collection handlers set it from the member
        /// count, the machine type and the host role. It notifies only when the value actually
        /// changes.
        /// </summary>
        private bool _ShowMuteAll = true;
        /// <summary>
        /// 是否显示全部静音功能
        /// </summary>
        public bool ShowMuteAll
        {
            get
            {
                return _ShowMuteAll;
            }
            set
            {
                if(_ShowMuteAll != value)
                {
                    _ShowMuteAll = value;
                    RaisePropertyChanged(() => ShowMuteAll);
                }
            }
        } 
        #endregion

        #region Field
        /// <summary>
        /// Zero-based page of members shown in the layout cells. NavigateLayout resets it to 0, and
        /// SwitchPage moves it one page at a time within the page count.
        /// </summary>
        private int currentPageIndex;
        /// <summary>
        /// Set in OnViewLoaded before RegisterEvent runs. It suffixes the messenger channel names,
        /// so the listeners only hear messages addressed to this user.
        /// </summary>
        private string selfUserID;
        private bool firstLoad = true;
        private string targetSessionId;
        private LayoutMode lastLayout;
        private MembersPopup membersPopup;
        #endregion

        #region Constructor
        /// <summary>
        /// InitCommand must run before InitLayoutDataModels. The menu items copy the Layout command
        /// when they are built, and built first they would hold null.
        /// </summary>
        public VideoMainViewModel()
        {

            InitCommand();

            InitLayoutDataModels();

            this.DeviceSettingViewModel = new DeviceSettingViewModel();
        }
        #endregion

        /// <summary>
        /// 初始化布局菜单
        /// </summary>
        private void InitLayoutDataModels()
        {
            // Seven items in menu order One, Two, Three, Four, Six, Nine and Sixteen. None is
            // checked at first, so GetLayout falls back to Nine until a flag is set.
            _LayoutDataModels = new List<LayoutDataModel>
                {
                    new LayoutDataModel((int)LayoutMode.One) {Command = Layout},
                    new LayoutDataModel((int)LayoutMode.Two) {Command = Layout},
                    new LayoutDataModel((int)LayoutMode.Three) {Command = Layout},
                    new LayoutDataModel((int)LayoutMode.Four) {Command = Layout},
                    new LayoutDataModel((int)LayoutMode.Six) {Command = Layout},
                    new LayoutDataModel((int)LayoutMode.Nine) {Command = Layout},
                    new LayoutDataModel((int)LayoutMode.Sixteen) {Command = Layout}
                };
        }

        /// <summary>
        /// 处理视图加载完成事件
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // The self ID is read first because RegisterEvent builds its channel names from it.
            // The member list is bound only after the subscriptions are in place.
            selfUserID = VRSessionController.Instance().SelfSession.Session.ID;
            RegisterEvent();
            BindMeetingMembers();
           
            IsLayoutPopupOpened = false;
            IsMembersPopupOpened = false;
        }

        #region Private Method

        /// <summary>
        ///     视频流发布失败的
        /// </summary>
        void Instance_PublishStreamFailed(object sender, EventArgs e)
        {
            // Shows the message stored under that resource key, then hands over to ReSelectHost,
            // which closes the host's floating window and asks the session controller to reselect
            // a host.
            string exceedMaxQty = Global.FindResource("NNEE08E25BC4D");
            MessageBox.Show(exceedMaxQty);
            ReSelectHost();
        }
        void Instance_Logged(object sender, CalviVel.Audio.EventArgs<string> e)
        {
            log4net.ILog log = log4net.LogManager.GetLogger("video.errors");
            log.Debug(@"大班课主持人退出." + e.Value);
        }
        private void ReSelectHost()
        {

            MessageBox.Show(Global.FindResource("NNEE08E25BC4D"));

            // The floating host window is closed before the reselect request is sent.
            MainWindow.HostExitVideoWindow.Close();//关闭悬浮窗

            VRSessionController.Instance().Invoke(VR_Enum_Function.RESELECT_HOST);
        }


        /// <summary>
        /// Closes the layout menu, then publishes SwitchToVideoLayout carrying the chosen layout.
        /// ProcessUIEvent answers by navigating to the view named after that layout. This path does
        /// not set any menu item's IsChecked flag.
        /// </summary>
        private void OnLayoutCommandExecute(LayoutMode layout)
        {
            IsLayoutPopupOpened = false;
            PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.SwitchToVideoLayout, Invoker = this, LayoutMode = layout });
        }
        private void InitCommand()
        {
            //标注
            Whiteboard = new DelegateCommand<object>(o =>
                {
                    //点击标注按钮之后最小化悬浮窗，退出视频大班课
                    PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.ReduceVideoWindowWhenWhiteBoard, Invoker = this, Command = Whiteboard, IsOperated = true });
                }, o => true);

            //参会人员
            Members = new DelegateCommand<object>(o =>
            {
                // The flag is flipped first and then passed on, so the popup is opened when the
                // flag becomes true and closed when it becomes false.
                IsMembersPopupOpened = !IsMembersPopupOpened;
                ShowMembersPopup(IsMembersPopupOpened);
            }, o => true);

            //布局
            Layout = new DelegateCommand<object>(o =>
            {
                // A menu item passes its layout, which is switched to; the button opens or closes the menu.
                if (o is LayoutMode)
                {
                    // Returns straight away, so picking a layout does not also toggle the menu
                    // flag. OnLayoutCommandExecute closes the menu itself.
                    OnLayoutCommandExecute((LayoutMode)o);
                    return;
                }
                IsLayoutPopupOpened = !IsLayoutPopupOpened;
            }, o => true);
            //开始共享
            StartScreenShare = new DelegateCommand<object>(o =>
            {
                // The second argument, true, starts sharing; StopScreenShare sends false in that
                // slot. UpdateStreams then shows the screen-share view or the member layout,
                // depending on Global's sharing state.
                VRSessionController.Instance().Invoke(VR_Enum_Function.SHARE_SCREEN_PIC_SWITCH, new object[] { true, true });
                UpdateStreams();
            }, o => true);

            //停止共享
            StopScreenShare = new DelegateCommand<object>(o =>
                {
                    VRSessionController.Instance().Invoke(VR_Enum_Function.SHARE_SCREEN_PIC_SWITCH, new object[] { true, false });

                    UpdateStreams();
                }, o => true);


            //上一页
            Previous = new DelegateCommand<object>(o =>
            {
                // The page is switched through ProcessUIEvent, by one page backward for Previous
                // or forward for Next. PageInfo is then cleared unless a whiteboard with pages is
                // current.
                PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.SwitchToPrevious, Invoker = this, Command = Previous });
                ResetPageInfo();
            }, o => true);
            //下一页
            Next = new DelegateCommand<object>(o =>
                {
                    PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.SwitchToNext, Invoker = this, Command = Next });
                    ResetPageInfo();
                }, o => true);

            //开启、关闭喇叭
            Speaker = new DelegateCommand<object>(o =>
            {
                // Flips only the device-setting flag. No meeting event is published for the
                // speaker.
                this.DeviceSettingViewModel.SpeakerEnabled = !this.DeviceSettingViewModel.SpeakerEnabled;
            }, o => true);
            //开启、关闭麦克风
            Mic = new DelegateCommand<object>(o =>
            {
                // While the mic is off, LiftHand is raised with IsOperated true; while it is on,
                // with IsOperated false. The device flag is flipped afterwards, whichever branch
                // ran.
                if (!MicEnabled)
                {
                    PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.LiftHand, Invoker = this, Command = Mic, IsOperated = true });
                }
                else if (MicEnabled)
                {
                    PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.LiftHand, Invoker = this, Command = Mic, IsOperated = false });
                }
                this.DeviceSettingViewModel.MicrophoneEnabled = !this.DeviceSettingViewModel.MicrophoneEnabled;
            }, o => true);
            //开启、关闭摄像头
            Camera = new DelegateCommand<object>(o =>
            {
                // A camera that is off raises a show of member video with IsShow and IsOperated
                // true. A camera that is on raises a hide with both false. The device flag is then
                // flipped.
                if (!CameraEnabled)
                {
                    PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.ShowOrHideMemberVideo, Invoker = this, Command = Camera, IsShow = true, IsOperated = true });
                }
                else
                {
                    PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.ShowOrHideMemberVideo, Invoker = this, Command = Camera, IsShow = false, IsOperated = false });
                }
                this.DeviceSettingViewModel.CameraEnabled = !this.DeviceSettingViewModel.CameraEnabled;
            }, o => true);
            ExitMeeting = new DelegateCommand<object>(o =>
                {
                    ExitInfoWindow();
                }, o => true);


            MuteAll = new DelegateCommand<object>(
                o =>
                {
                    // Mute-all only acts in a video class. In any other class type the command
                    // runs without effect, although it can still always execute.
                    if (ClassTypeAppModel.Instance.ClassType == ClassType.VideoClass)
                    {
                        this.REQMute();
                    }
                },
                o =>
                {
                    return true;
                }
                );

        }

        private void ExitInfoWindow()
        {
            // The exit prompt is modal and owned by the main window. Confirming through either the
            // end or the leave event runs the same steps.
            HostExitVideo exit = new HostExitVideo();
            exit.Owner = MainWindow.Instance;


            // On confirm (end the meeting, or leave it), the dialog is closed first and the
            // meeting is left afterwards.
            exit.EndMeetingEvent += delegate
            {
                // Setting DialogResult on a window opened with ShowDialog ends that dialog. The
                // meeting is left only after the dialog has closed.
                exit.DialogResult = true;
                exit.Close();
                ExitVideoAndBoard();
            };
            exit.ExitMeetingEvent += delegate
            {
                exit.DialogResult = true;
                exit.Close();
                ExitVideoAndBoard();
            };

            // Only sets DialogResult to false, which by itself ends the modal dialog. Nothing is
            // left and no device changes.
            exit.CancerMeetingEvent += delegate
            {
                exit.DialogResult = false;
                
            };
            // Runs however the dialog closes, including cancel, and hides the floating window's
            // camera button when that window exists.
            exit.Closed += delegate
            {
                if (MainWindow.FloatingWindow != null) MainWindow.FloatingWindow.ComponentVisibilityChange(MainWindow.FloatingWindow.UseCameraButton, false);
            };
            exit.ShowDialog();
        }

        /// <summary>
        /// 退出会议
        /// </summary>
        private void ExitVideoAndBoard()
        {
            // Hides the camera button, sends a mute-all call whose first argument is false, marks
            // the whiteboard meeting as exited, requests the asynchronous video exit, and finally
            // hands over the meeting through MeetingHandover.Leave.
            MiniWindow floatWindow = MainWindow.FloatingWindow;
            if (floatWindow != null) floatWindow.ComponentVisibilityChange(floatWindow.UseCameraButton, false);

            VRSessionController.Instance().Invoke(VR_Enum_Function.ALL_MUTE_INVOKE, new object[] { false, true });

            // The dialog that asked has closed itself before this runs.

            
            //V2.10.0：退出视频会议，更改底图上白板会议状态
            //如果是自由模式，需要取消互动
            ConfManager.Instance().ExitVideo();

            //退出视频会议：异步
            VRSessionController.Instance().Invoke(VR_Enum_Function.EXIT_VIDEO);
            CalviVel.ViewModels.Toolbar.MeetingHandover.Leave();
        }
        private void Shutdown()
        {
            Application.Current.Shutdown();
        }

        /// <summary>Asks to mute every other member.</summary>
        private void REQMute()
        {
            // Same call as the exit path but with the first argument true. The member-mute
            // listener in RegisterEvent uses this two-argument form for the host case.
            VRSessionController.Instance().Invoke(VR_Enum_Function.ALL_MUTE_INVOKE, new object[] { true, true });
        }

        private void RegisterEvent()
        {
            // RegisterEvent runs on each view load, and each run adds another subscription and two
            // more listeners.
            PubSubEvent<UIEventArgs>.AppEvent += new SubEventHandler<UIEventArgs>(ProcessUIEvent);
            // The channel is "ShareScreen" plus this user's ID. Only a message sent with "video"
            // and "Whiteboard" starts sharing, through the same StartScreenShare command the
            // button uses.
            Messenger<string, string, VideoSharing>.AddListener("ShareScreen" + selfUserID, (u, s, p) =>
            {
                if (u == "video" && s == "Whiteboard")
                {
                    StartScreenShare.Execute(p);
                }
            });
            // For a member request with a non-empty member ID, that ID is passed as a third
            // argument so only that member is muted. A member request with an empty ID does
            // nothing. A host request sends the two-argument mute-all form.
            Messenger<string, string, CollaborationEventArgs>.AddListener("MuteHostOrIndividual" + selfUserID, (u, s, p) =>
            {
                if (u == "video" && s == "Whiteboard")
                {
                    if (!p.IsHost)
                    {
                        if (!string.IsNullOrEmpty(p.MemberId))
                        {
                            VRSessionController.Instance().Invoke(VR_Enum_Function.ALL_MUTE_INVOKE, new object[] { true,true,p.MemberId});
                        }
                    }
                    if (p.IsHost)
                    {
                        VRSessionController.Instance().Invoke(VR_Enum_Function.ALL_MUTE_INVOKE, new object[] { true, true});
                    }
                }
            });
        }

        private void BindMeetingMembers()
        {
            //一体机成员
            var hardwareSessions = VRSessionController.Instance()
                                            .SessionCatch
                                            .HardwareVRSessions
                                            .Where(f => f.VO_VRSessionInfo.PresenceInfo == EM_VR_PresenceInfo.VIDEO_ON || f.VO_VRSessionInfo.PresenceInfo == EM_VR_PresenceInfo.VIDEO_OFF)
                                            .ToObservableCollection();
            //会议顺序互动成员
            var agreementInterationVRSessions = VRSessionController.Instance()
                                                        .SessionCatch
                                                        .AgreementList
                                                        .ToObservableCollection();


            // The hardware list wins whenever it holds at least one session; otherwise the
            // agreement list fills the members. For example, 0 hardware sessions and 3 agreement
            // sessions give 3 members.
            this.MeetingMembers = hardwareSessions.Count > 0 ? new ObservableCollection<MeetingMemberDataModel>(hardwareSessions.Select(f => new MeetingMemberDataModel(f))) : new ObservableCollection<MeetingMemberDataModel>(agreementInterationVRSessions.Select(f => new MeetingMemberDataModel(f)));

            hardwareSessions.CollectionChanged += delegate
            {
                // Each change rebuilds the whole member list from the hardware sessions, even when
                // none are left and agreement members exist.
                this.MeetingMembers = new ObservableCollection<MeetingMemberDataModel>(hardwareSessions.Select(f => new MeetingMemberDataModel(f)));

                //一体机
                if (ClassTypeAppModel.Instance.MachineType == MachineType.EasyMeeting && ClassTypeAppModel.Instance.ClassType == ClassType.VideoClass)
                {
                    // On the EasyMeeting machine in a video class, mute-all hides when exactly one
                    // member remains and shows otherwise. On other setups this handler only hides
                    // it at zero members and never turns it back on.
                    if (this.MeetingMembers.Count == 1)
                    {
                        this.ShowMuteAll = false;
                    }
                    else
                    {
                        this.ShowMuteAll = true;
                    }
                }
                //通用版
                else
                {
                    if (this.MeetingMembers.Count == 0)
                    {
                        this.ShowMuteAll = false;
                    }
                }

            };

            agreementInterationVRSessions.CollectionChanged += delegate
                                                    {
                                                        //只有会议顺序互动成员变动，才显示变更视图
                                                        if (hardwareSessions.Count <= 0)
                                                        {
                                                            // Agreement changes rebuild the members only while
                                                            // no hardware session is present. While hardware
                                                            // sessions exist, they keep the list.
                                                            this.MeetingMembers = new ObservableCollection<MeetingMemberDataModel>(agreementInterationVRSessions.Select(f => new MeetingMemberDataModel(f)));
                                                        }


                                                        //会议顺序互动：如果有人員加入或离开，需要重新选择布局（目前不支持会议顺序自定义布局）
                                                        if (ClassTypeAppModel.Instance.ClassType == ClassType.VideoClass && ClassTypeAppModel.Instance.MachineType != MachineType.EasyMeeting && VRSessionController.Instance().CollaborationMode == CollaborationMode.AGREEMENT_PATTERN)
                                                        {

                                                            //通用版
                                                            if (ClassTypeAppModel.Instance.MachineType == MachineType.Common)
                                                            {

                                                                // Picks a grid from the number of members other than
                                                                // one. For example, 11 members give 10, which is
                                                                // above 9, so Sixteen is chosen. 2 members give 1, which
                                                                // falls through to One.
                                                                if (this.MeetingMembers.Count - 1 > 16)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Sixteen);
                                                                }
                                                                else if (this.MeetingMembers.Count - 1 > 12)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Sixteen);
                                                                }
                                                                else if (this.MeetingMembers.Count - 1 > 9)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Sixteen);
                                                                }
                                                                else if (this.MeetingMembers.Count - 1 > 6)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Nine);
                                                                }
                                                                else if (this.MeetingMembers.Count - 1 > 4)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Nine);
                                                                }
                                                                else if (this.MeetingMembers.Count - 1 > 3)
                                                                {
                                                                    // Counting members other than one: 4 gives Six, 3
                                                                    // gives Four and 2 gives Two. A list of 0 or 1
                                                                    // members gives -1 or 0, which lands on One.
                                                                    this.OnLayoutCommandExecute(LayoutMode.Six);
                                                                }
                                                                else if (this.MeetingMembers.Count - 1 > 2)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Four);
                                                                }
                                                                else if (this.MeetingMembers.Count - 1 > 1)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Two);
                                                                }
                                                                else
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.One);
                                                                }

                                                                // 优先顺序：南北、X型、东西线性。
                                                                if (this.MeetingMembers.Count <= 5)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Four);
                                                                }
                                                                else if (this.MeetingMembers.Count <= 11)
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Four);
                                                                }
                                                                else
                                                                {
                                                                    this.OnLayoutCommandExecute(LayoutMode.Four);
                                                                }
                                                            }
                                                        }


                                                        //通用版
                                                        if (ClassTypeAppModel.Instance.MachineType == MachineType.Common)
                                                        {
                                                            //显示全体静音按钮
                                                            if (VRSessionController.Instance().HostVRSession.IsGlobalCollaborationMaster() && VRSessionController.Instance().SelfVRSession.ID == GlobalConst.HOST_ID)
                                                            {


                                                                if (VRSessionController.Instance().CollaborationMode == CollaborationMode.AGREEMENT_PATTERN)
                                                                {
                                                                    if (this.MeetingMembers.Count == 0)
                                                                    {
                                                                        this.ShowMuteAll = false;
                                                                    }
                                                                    else
                                                                    {
                                                                        this.ShowMuteAll = true;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    this.ShowMuteAll = true;
                                                                }

                                                            }
                                                            else
                                                            {
                                                                this.ShowMuteAll = false;

                                                            }

                                                        }
                                                    };
            // Initial state at bind time, using the same rule as the hardware handler. On other
            // setups ShowMuteAll keeps its current value, which starts true.
            if (ClassTypeAppModel.Instance.MachineType == MachineType.EasyMeeting && ClassTypeAppModel.Instance.ClassType == ClassType.VideoClass)
            {
                if (this.MeetingMembers.Count == 1)
                {
                    this.ShowMuteAll = false;
                }
                else
                {
                    this.ShowMuteAll = true;
                }
            }
        }

        /// <summary>
        /// 获取投屏状态下，是否为自我共享
        /// </summary>
        /// <returns></returns>
        private bool? IsSelfScreenShare()
        {
            // Null while nobody shares; else whether the shared session is this board's.
            var shared = MeetingSessionManager.Current.ScreenShareSessionID;
            return shared == null ? (bool?)null : shared == MeetingSessionManager.Current.SelfSession?.SessionId;
        }
        private void ProcessUIEvent(UIEventArgs e)
        {
            // Query operations write their answer back into the event args' LayoutMode, so whoever
            // raised the event reads the result from that same object once the handler returns.
            switch (e.Operation)
            {
                case Operations.CurrentMeetingEntered:
                    {
                        UpdateStreams();
                        break;
                    }
                case Operations.SwitchToVideoLayout:
                    {
                        // The view name is the enum member's name plus "LayoutView". For example,
                        // LayoutMode.Four navigates to "FourLayoutView".
                        NavigateLayout(e.LayoutMode + "LayoutView");
                        break;
                    }
                case Operations.SwitchToPrevious:
                case Operations.SwitchToNext:
                    {
                        SwitchPage(e.Operation == Operations.SwitchToNext ? 1 : -1);
                        break;
                    }
                case Operations.ReduceVideoWindowWhenWhiteBoard:
                    {
                        // The whiteboard view takes the main region.
                        Global.UnityContainer.Resolve<IRegionManager>().RequestNavigate(RegionNames.MainRegion, "InkView");
                        break;
                    }
                case Operations.QueryLayout:
                    {
                        // QueryLayout always yields a layout, falling back to Nine.
                        // QueryCurrentLayout below yields null when no menu item is checked.
                        e.LayoutMode = this.GetLayout();

                        break;
                    }
                case Operations.QueryCurrentLayout:
                    {
                        e.LayoutMode = this.GetCurrentLayout();

                        break;
                    }

                default:
                    break;

            }
            

        }
        /// <summary>
        /// Returns null when no menu item is checked. A layout raised automatically checks no
        /// item.
        /// </summary>
        private LayoutMode? GetCurrentLayout()
        {
            foreach (LayoutDataModel ldm in _LayoutDataModels)
            {
                if (ldm.IsChecked)
                    return ldm.Layout;
            }

            return null;
        }
        /// <summary>
        /// A shared screen shows in the screen-share layout; otherwise the chosen layout shows the
        /// members.
        /// </summary>
        private void UpdateStreams()
        {
            // For example, with no sharing and no item checked, GetLayout falls back to Nine and
            // the region navigates to "NineLayoutView".
            NavigateLayout(Global.instance().IsSharing() ? "ScreenShareLayoutView" : GetLayout() + "LayoutView");
        }

        /// <summary>
        /// Shows the layout view in the layout region, and its cells then get the members of its
        /// first page.
        /// </summary>
        private void NavigateLayout(string view)
        {
            // The page index is reset before navigating, so a fresh layout always starts on its
            // first page.
            this.currentPageIndex = 0;
            Global.UnityContainer.Resolve<IRegionManager>().RequestNavigate(RegionNames.VideoLayoutRegion, view);
            Global.UnityContainer.Resolve<IEventAggregator>().GetEvent<AssignedSessionChangedEventArgs>()
                .Publish(this, new AssignedSessionChangedEventArgs { Value = MeetingSessionManager.Current.SessionsSnap.FirstOrDefault() });
        }

        /// <summary>
        /// Turns the layouts' page of members (by one, within the pages the members fill at the
        /// chosen layout's size), then the cells get the members of that page.
        /// </summary>
        private void SwitchPage(int step)
        {
            // The page size is the numeric value of the current layout, with a minimum of 1. For
            // example, with a page size of 9 and 20 sessions, the page count is (20 + 8) / 9 = 3.
            int pageSize = Math.Max(1, (int)GetLayout());
            // This is a ceiling division with a minimum of one page, so an empty session list
            // still has a page 0.
            int pages = Math.Max(1, (MeetingSessionManager.Current.SessionsSnap.Count() + pageSize - 1) / pageSize);
            // Clamps the new index to the range 0 to pages - 1. With 3 pages, stepping forward
            // from page 2 stays on 2, and stepping back from page 0 stays on 0.
            this.currentPageIndex = Math.Min(pages - 1, Math.Max(0, this.currentPageIndex + step));
            var aggregator = Global.UnityContainer.Resolve<IEventAggregator>();
            // Publishes the page number one-based; index 0 is sent as 1.
            aggregator.GetEvent<UIEventArgs>().Publish(this, new UIEventArgs { Identity = CalviVel.Utility.Events.FirstPageSessionChanged, ValueGus = this.currentPageIndex + 1 });
            aggregator.GetEvent<AssignedSessionChangedEventArgs>()
                .Publish(this, new AssignedSessionChangedEventArgs { Value = MeetingSessionManager.Current.SessionsSnap.FirstOrDefault() });
        }

        /// <summary>Opens the members popup under the members button, or closes it.</summary>
        private void ShowMembersPopup(bool show)
        {
            if (!show)
            {
                // The null-conditional call does nothing when no popup has been opened yet. The
                // flag has already been set false by the caller.
                membersPopup?.Close();
                return;
            }
            var button = View.btnMembers;
            // The button's top-right corner in screen coordinates becomes the popup's location.
            // The target control's height is the button's height measured between two screen
            // points.
            var corner = button.PointToScreen(new Point(button.ActualWidth, 0));
            // Each open builds a new popup and replaces the stored reference to the previous one.
            membersPopup = new MembersPopup
            {
                StartPosition = System.Windows.Forms.FormStartPosition.Manual,
                Location = new System.Drawing.Point((int)corner.X, (int)corner.Y),
                TargetControl = new System.Windows.Forms.Control { Height = (int)(button.PointToScreen(new Point(0, button.ActualHeight)).Y - corner.Y) },
            };
            membersPopup.FormClosed += delegate { IsMembersPopupOpened = false; };
            membersPopup.Show();
        }

        /// <summary>
        /// Returns the first checked item in menu order. With none checked it falls back to
        /// Nine, unlike GetCurrentLayout, which returns null.
        /// </summary>
        private LayoutMode GetLayout()
        {
            // Scans the menu in order and returns the first checked layout. For example, with Four
            // and Nine both checked it returns Four.
            for (int i = 0; i < this._LayoutDataModels.Count; i++)
            {
                if (this._LayoutDataModels[i].IsChecked)
                {
                    return this._LayoutDataModels[i].Layout;
                }
            }
            return LayoutMode.Nine;
        }

        private void ResetPageInfo()
        {
            // 查找画板内容是否存在，如果不存在，页面信息置空
            var sessionCatch = VRSessionController.Instance().SessionCatch;

            // Only a video class with a view attached is touched. There, PageInfo is cleared
            // unless there is a current collaboration whose current whiteboard has at least one
            // page; in every other case PageInfo is left as it is.
            if (ClassTypeAppModel.Instance.ClassType == ClassType.VideoClass && this.View != null)
            {
                if (sessionCatch.CurrentColl(
                        out var collaboration))
                {
                    if (sessionCatch.CurrentWhiteboard(
                        out var whiteboard))
                    {
                        if (whiteboard.Pages.Count > 0)
                        {
                            return;

                        }
                    }
                }

                this.PageInfo = "";
            }
        }

        #endregion
    }

    /// <summary>
    /// 布局Model
    /// </summary>
    public class LayoutDataModel : NotificationObject
    {
        #region Field
        /// <summary>
        /// Set only by the constructor. The Layout property has no working setter, so an item's
        /// layout is fixed once it is built.
        /// </summary>
        private LayoutMode _Layout;
        private ICommand _Command;
        private ImageSource _Image;
        private ImageSource _Image2;
        private ImageSource _Image3;
        #endregion

        #region Property
        public LayoutMode Layout
        {
            get { return _Layout; }
            private set { }
        }

        /// <summary>
        /// Every menu item is given the shared Layout command, which switches to the layout it
        /// receives as a parameter.
        /// </summary>
        public ICommand Command
        {
            get { return _Command; }
            set
            {
                _Command = value;
            }
        }

        public ImageSource Image
        {
            get { return _Image; }
            set
            {
                _Image = value;
            }
        }

        public ImageSource Image2
        {
            get { return _Image2; }
            set
            {
                _Image2 = value;
            }

        }

        public ImageSource Image3
        {
            get { return _Image3; }
            set
            {
                _Image3 = value;
            }

        }

        private bool _IsChecked;
        /// <summary>
        /// GetLayout and GetCurrentLayout read this flag to find the chosen layout. Assigning it
        /// raises no property change.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
            }
        }
        #endregion

        #region Constructor
        public LayoutDataModel(int layout)
        {
            // The cast takes any int, so the caller must pass a value of a defined LayoutMode.
            // InitLayoutDataModels passes enum members cast to int.
            _Layout = (LayoutMode)layout;
        } 
        #endregion
    }

}
