/*
 * Drives the small floating meeting window. InitCommand binds its buttons to application events
 * and MeetingClient calls. ProcessUIEvent sizes and docks the window beside a given width.
 * UpdateStream picks the loudest remote stream, plays it in the window and adjusts local
 * publishing, device state and masking. currentSession remembers which session is being shown
 * between UpdateStream calls, so an unchanged speaker is not restarted. The window-touching work
 * runs inside UIService.Current.Execute.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Unity;
using CalviVel.Data;
using VBoard.Properties;
using VBoard.Services;
using CalviVel.Utility;
using CalviVel.Views.Components;
using CalviVel.Views.Video;
using Common = VPCommonTools;
using MirivanLiveRoom = com.mirivan.MirivanLiveRoom;
namespace CalviVel.ViewModels.Video
{
    public class SmallWindowViewModel : NotificationObject
    {
        #region Property
        public SmallWindow View { get; set; }
        public VideoCellViewModel PlayerViewModel { get; set; }
        public IntPtr ScreenShareHandle { get; set; } = IntPtr.Zero;
        public ICommand Maximize { get; set; }
        public ICommand Minimize { get; set; }
        public ICommand ExitMeeting { get; set; }
        public ICommand Mic { get; set; }
        public ICommand Camera { get; set; }
        public ICommand DoubleClick { get; set; }
        /// <summary>
        /// Notifies only on a real change. The Mic command reads this value to decide what to
        /// request.
        /// </summary>
        public Boolean MicEnabled
        {
            get { return _MicEnabled; }
            set
            {
                if (_MicEnabled != value)
                {
                    _MicEnabled = value;
                    RaisePropertyChanged("MicEnabled");
                }
            }
        }
        public Boolean CameraEnabled
        {
            get { return _CameraEnabled; }
            set
            {
                if (_CameraEnabled != value)
                {
                    _CameraEnabled = value;
                    RaisePropertyChanged("CameraEnabled");
                }
            }
        }
        public String ScreenShareDisplayName => _ScreenShareDisplayName;
        /// <summary>
        /// A null, empty or whitespace-only name hides the screen-share display.
        /// </summary>
        public Boolean ShowScreenShare => !String.IsNullOrWhiteSpace(ScreenShareDisplayName);
        #endregion
        #region Field
        SmallWindow view;
        VideoCellViewModel playerViewModel;
        IntPtr screenShareHandle = IntPtr.Zero;
        ICommand maximize;
        ICommand minimize;
        ICommand exitMeeting;
        ICommand mic;
        ICommand camera;
        ICommand doubleClick;
        Boolean _MicEnabled;
        Boolean _CameraEnabled;
        String _ScreenShareDisplayName;
        /// <summary>
        /// Holds the session whose stream UpdateStream last started, and null when nothing is
        /// playing or the shown session went offline.
        /// </summary>
        MeetingSession currentSession = null;
        private String lastScreenShareSessionId = String.Empty;
        #endregion
        #region Method
        private void Current_MaximumVolumeSessionChanged(Object sender, MeetingSessionManager.ValueChangedEventArgs<MeetingSession> e)
        {
            
        }
        private void InitCommand()
        {
            // The UI changes are handed to UIService.Current.Execute. The redisplay event is
            // raised after that call returns.
            Maximize = new DelegateCommand(() =>
            {
                UIService.Current.Execute(new Action(() =>
                {
                    AppEvent.TriggerMeetingDock();
                    MeetingShareViewModel.Instance.Smallfullscreen = false;
                    View.IsSmall = false;
                    MeetingClient.Instance.RenewWindowPos = true;
                }));
                AppEvent.TriggerVideoRedisplay();
            });
            Minimize = new DelegateCommand(() =>
            {
                AppEvent.TriggerMeetingDock();
            });
            ExitMeeting = new DelegateCommand(() =>
            {
                AppEvent.TriggerExitMeeting();
            });
            Mic = new DelegateCommand(() =>
            {
                // Sends the opposite of the current MicEnabled value, for example false to true.
                // MicEnabled itself is not changed here, so the button state follows only when
                // something else sets it.
                MeetingClient.Instance.SendMessage(!MicEnabled, DeviceType.Audio);
            });
            Camera = new DelegateCommand(() =>
            {
                MeetingClient.Instance.SendMessage(!CameraEnabled, DeviceType.Video);
            });
            // Does the same as Maximize, and also signals ResetEvent on the shared player before
            // asking for a redisplay.
            DoubleClick = new DelegateCommand(() =>
            {
                UIService.Current.Execute(new Action(() =>
                {
                    AppEvent.TriggerMeetingDock();
                    MeetingShareViewModel.Instance.Smallfullscreen = false;
                    View.IsSmall = false;
                    MeetingClient.Instance.RenewWindowPos = true;
                }));
                MeetingShareViewModel.Instance.PlayerViewModel.ResetEvent.Set();
                AppEvent.TriggerVideoRedisplay();
            });
        }
        private void RegisterEvent()
        {
            
        }
        private void ProcessUIEvent(UIEventArgs e)
        {
            UIService.Current.Execute(new Action(() =>
            {
                // The window is placed at x = e.Width, y = 0, with the height from
                // SmallWindowHeight and a width that keeps the big-window aspect ratio. For
                // example, a height of 180 with settings 1920 and 1080 gives a width of 180 × 1.78
                // = 320. The Double cast keeps the ratio fractional; with whole numbers, 1920/1080
                // would divide to 1.
                Rect rect = new Rect(e.Width, 0, Resources.SmallWindowHeight * ((Double)Settings.Default.大窗口宽度 / Settings.Default.大窗口高度), Resources.SmallWindowHeight);
                Common.Common.LogInfoAsync($"小窗口尺寸{rect.ToString()}");
                View.Left = rect.Left;
                View.Top = rect.Top;
                View.Width = rect.Width;
                View.Height = rect.Height;
                View.BorderWidth = 1;
                View.BorderColor_Top = (Color)Application.Current.FindResource("ShadowColor");
                View.BorderColor_Left = (Color)Application.Current.FindResource("ShadowColor");
                View.BorderColor_Right = (Color)Application.Current.FindResource("ShadowColor");
                View.BorderColor_Bottom = (Color)Application.Current.FindResource("ShadowColor");
                View.VideoContainerChildren.Clear();
                // Setting Topmost to false and then true again pushes the visible window back to
                // the front of the topmost windows.
                if (View.IsVisible)
                {
                    View.Topmost = false;
                    View.Topmost = true;
                }
            }));
        }
        internal void UpdateStream()
        {
            UIService.Current.Execute(new Action(() =>
            {
                MirivanLiveRoom.MirivanRoomInfo roomInfo = MeetingClient.Instance.GetRoomInfo();
                // With one stream or none, nothing here runs and the current display is left as it
                // is.
                if (roomInfo.StreamList.Length > 1)
                {
                    // The volume array is read in parallel with StreamList. Each stream's volume
                    // is found by locating that stream's index in StreamList with Equals.
                    Single[] volumns = MeetingClient.Instance.GetMicrophoneVolumn();
                    Watch.WatchManager.Instance.Add("502-3", 502, 3, roomInfo.StreamList);

                    // Keeps streams that have a user ID, a known session and a user other than the
                    // local one. It sorts them by volume, loudest first, then by newest
                    // CreateTime. For example, A at 0.8 ranks ahead of B at 0.2, and on equal
                    // volume the later-created stream wins. The query is deferred, so the log line
                    // and FirstOrDefault each evaluate it again.
                    IOrderedEnumerable<MirivanLiveRoom.MirivanStreamInfo> streamArray = from t in roomInfo.StreamList
                                                                                  where !String.IsNullOrEmpty(t.UserId) && MeetingClient.Instance.MeetingSessionManager.TryGetSession(t.UserId, out _) && MeetingClient.Instance.MeetingSessionManager.Current.UserID != t.UserId
                                                                                  orderby volumns[Array.FindIndex(roomInfo.StreamList, f => f.Equals(t))] descending, t.CreateTime descending
                                                                                  select t;
                    // The mix log is written only when that setting is on.
                    if (Settings.Default.是否发送声音数据回调)
                    {
                        Common.Common.LogInfo("小窗口混音", $"{MeetingClient.Instance.MeetingSessionManager.Current.Name}({MeetingClient.Instance.MeetingSessionManager.Current.UserIdentityType})", $"{String.Join(",", streamArray.Select(_ => $"{_.UserName}（{_.StreamID}）{volumns[Array.FindIndex(roomInfo.StreamList, f => f.Equals(_))]:F2}"))}");
                    }

                    MirivanLiveRoom.MirivanStreamInfo firstStream = streamArray.FirstOrDefault();
                    if (firstStream != null)
                    {
                        if (MeetingClient.Instance.MeetingSessionManager.TryGetSession(firstStream.UserId, out MeetingSession session))
                        {
                            // Enters when the top speaker changed or the shown session went
                            // offline. When currentSession is null the first test is already true,
                            // so State is never read on null.
                            if (currentSession != session || currentSession.State == SessionState.Offline)
                            {
                                MeetingClient.Instance.MeetingSessionManager.CurrentVideoSession = session;
                                // An offline speaker is stopped and forgotten. An online one is
                                // played into this window's DisplayView and remembered in
                                // currentSession.
                                if (session.State == SessionState.Offline)
                                {
                                    PlayerViewModel.Stop();
                                    MeetingClient.Instance.LogInfo($"显示数据流？{firstStream.StreamID}");
                                    MeetingClient.Instance.StopPlayingStream(firstStream.StreamID);
                                    currentSession = null;
                                }
                                else
                                {
                                    PlayerViewModel.Source = session.Video;
                                    MeetingClient.Instance.LogInfo($"显示数据流？{firstStream.StreamID}");
                                    MeetingClient.Instance.StartPlayingStream(firstStream.StreamID, PlayerViewModel.DisplayView);
                                    currentSession = session;
                                }
                                // For the host and the three 授权 identity types, this player is set
                                // to AspectFit and FirstFrameArrived is marked true. For any other
                                // identity, the shared meeting player is set instead and the flag
                                // is cleared.
                                if (session.UserIdentityType == IdentityType.Host || session.UserIdentityType == IdentityType.全体授权 || session.UserIdentityType == IdentityType.组内授权 || session.UserIdentityType == IdentityType.个人授权)
                                {
                                    this.PlayerViewModel.Mode = MirivanLiveRoom.MirivanViewMode.AspectFit;
                                    session.FirstFrameArrived = true;
                                }
                                else
                                {
                                    MeetingShareViewModel.Instance.PlayerViewModel.Mode = MirivanLiveRoom.MirivanViewMode.AspectFit;
                                    session.FirstFrameArrived = false;
                                }
                                // When the speaker is the host or 全体授权, the local user's video
                                // record is dropped and local publishing stops.
                                if (session.UserIdentityType == IdentityType.Host || session.UserIdentityType == IdentityType.全体授权)
                                {
                                    MeetingClient.Instance.MeetingSessionManager.Current.Video = null;
                                    MeetingClient.Instance.MeetingSessionManager.Current.MediaList.RemoveAll(_ => _.MediaType == MediaType.Video);
                                    // currentSession was just set to session in the online branch,
                                    // so this extra stop runs only after the offline branch
                                    // cleared it.
                                    if (currentSession != session)
                                    {
                                        MeetingClient.Instance.StopPlayingStream(firstStream.StreamID);
                                    }
                                    MeetingClient.Instance.StopPublishingStream();
                                }
                                else
                                {
                                    // Otherwise, if the local user has no video and the Video
                                    // setting is on, local publishing starts. The stream ID is
                                    // ClassID_UserID_main, for example "c1_u7_main". TrimStart
                                    // drops any leading underscores before the ID is published.
                                    if (!MeetingClient.Instance.MeetingSessionManager.Current.Video.HasValue && (Boolean)Settings.Default.Video)
                                    {
                                        String streamId = String.Concat(MeetingClient.Instance.MeetingSessionManager.Current.ClassID, "_", MeetingClient.Instance.MeetingSessionManager.Current.UserID, "_main");
                                        MeetingClient.Instance.StartPublishingStream(streamId.TrimStart('_'), PublishFlag.JoinPublish);
                                        MeetingClient.Instance.StartPreview(CommonService.CurrentDevice.CamId);
                                        MeetingClient.Instance.MeetingSessionManager.Current.Video = new MediaState(MediaType.Video, streamId);
                                    }
                                }
                            }
                            else
                            {
                                // The same session is still on top. It is torn down only if it
                                // went offline; otherwise playback continues untouched.
                                if (session.State == SessionState.Offline)
                                {
                                    PlayerViewModel.Stop();
                                    MeetingClient.Instance.LogInfo($"显示数据流？{firstStream.StreamID}");
                                    MeetingClient.Instance.StopPlayingStream(firstStream.StreamID);
                                    currentSession = null;
                                }
                            }
                            // The query has already filtered out the local user's streams, so in
                            // practice MicEnabled alone picks the branch. When it is false, local
                            // audio and video are disabled, the grid is masked and the speaker's
                            // session is marked Banned.
                            if (firstStream.UserId != MeetingClient.Instance.MeetingSessionManager.Current.UserID && !MicEnabled)
                            {
                                MeetingClient.Instance.EnableAudio(false);
                                MeetingClient.Instance.EnableVideo(false);
                                View.MixVideoGrid.Mask();
                                session.State = SessionState.Banned;
                            }
                            else
                            {
                                MeetingClient.Instance.EnableAudio(true);
                                MeetingClient.Instance.EnableVideo(true);
                                View.MixVideoGrid.Mask(false);
                                // Only a session marked Banned is restored: its audio and video
                                // are re-enabled and it goes back to Online.
                                if (session.State == SessionState.Banned)
                                {
                                    session.EnableAudio(true);
                                    session.EnableVideo(true);
                                    session.State = SessionState.Online;
                                }
                            }
                        }
                        else
                        {
                            // The stream's user has no session, so its playback stops and nothing
                            // is remembered as shown.
                            MeetingClient.Instance.StopPlayingStream(firstStream.StreamID);
                            currentSession = null;
                        }
                    }
                    else
                    {
                        // No remote stream qualified. The last shown session is torn down only if
                        // it went offline, and its stream is stopped only when its video ID is
                        // known.
                        if (currentSession != null && currentSession.State == SessionState.Offline)
                        {
                            PlayerViewModel.Stop();
                            if (currentSession.Video.HasValue)
                            {
                                MeetingClient.Instance.LogInfo($"显示数据流？{currentSession.Video.Value.StreamID}");
                                MeetingClient.Instance.StopPlayingStream(currentSession.Video.Value.StreamID);
                            }
                            currentSession = null;
                        }
                    }
                }
            }));
        }
        #endregion
    }
}
