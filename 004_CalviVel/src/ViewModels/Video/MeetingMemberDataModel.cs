/*
 * Provides one row of the meeting member list. It copies identity, device type and role from a
 * MeetingSession and keeps permission and audio/video flags whose setters raise property-changed
 * notifications for binding. The parameterless constructor builds all five commands, and the
 * session constructor chains to it, so every instance has them. Each command acts on this row's
 * SessionID. It either calls MessageService directly or, when the member's audio or video is off,
 * routes an apply event with Mute = 0 through UiRouter. The CanExecute lambdas read HasPermisson,
 * ShowKick and IsSelf at the moment they run, so the current flag values decide what each command
 * allows.
 */
using InkPad.Protocol;
using System;
using System.Windows.Input;
using CalviVel.Data;
using CalviVel.Events;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Video
{
    public class MeetingMemberDataModel : NotifyBase
    {
        #region 私有字段

        private string _SessionId;

        private string _DisplayName;

        private float _VideoVolumn;

        private bool _ShowKick;

        private bool _IsSelf;

        private DeviceType _deviceT;

        private bool _HasPermisson;

        private bool _IsAudioOn2;

        private bool _IsVideoOn2;

        private bool isHost;

        private bool _CanSwitch;

        private bool _ShowHost;

        private ICommand _SwitchHostCommand;

        private ICommand _MuteCommand;

        private ICommand _KickCommand;

        private ICommand _ChangeMicStateCommand;

        private ICommand _ChangeCameraStateCommand;

        private bool _HasPublishStream = true;

        private DateTime clickTime;

        #endregion

        #region 属性

        public string SessionID
        {
            get { return _SessionId; }
            set { _SessionId = value; RaisePropertyChanged("SessionID"); }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; RaisePropertyChanged("DisplayName"); }
        }

        public float VideoVolumn
        {
            get { return _VideoVolumn; }
            set { _VideoVolumn = value; RaisePropertyChanged("VideoVolumn"); }
        }

        public bool ShowKick
        {
            get { return _ShowKick; }
            set { _ShowKick = value; RaisePropertyChanged("ShowKick"); }
        }

        /// <summary>
        /// Read-only: true only for the row the session constructor builds for this client's own
        /// session; the mic and camera commands below execute only for that row.
        /// </summary>
        public bool IsSelf
        {
            get { return _IsSelf; }
        }

        public DeviceType DeviceT
        {
            get { return _deviceT; }
            set { _deviceT = value; RaisePropertyChanged("DeviceT"); }
        }

        public bool HasPermisson
        {
            get { return _HasPermisson; }
            set { _HasPermisson = value; RaisePropertyChanged("HasPermisson"); }
        }

        /// <summary>
        /// Chooses the branch of MuteCommand and ChangeMicStateCommand: true sends a soft mute,
        /// false routes the apply event.
        /// </summary>
        public bool IsAudioOn2
        {
            get { return _IsAudioOn2; }
            set { _IsAudioOn2 = value; RaisePropertyChanged("IsAudioOn2"); }
        }

        /// <summary>
        /// Plays the same role for ChangeCameraStateCommand.
        /// </summary>
        public bool IsVideoOn2
        {
            get { return _IsVideoOn2; }
            set { _IsVideoOn2 = value; RaisePropertyChanged("IsVideoOn2"); }
        }

        public bool IsHost
        {
            get { return isHost; }
            set { isHost = value; RaisePropertyChanged("IsHost"); }
        }

        public bool CanSwitch
        {
            get { return _CanSwitch; }
            set { _CanSwitch = value; RaisePropertyChanged("CanSwitch"); }
        }

        public bool ShowHost
        {
            get { return _ShowHost; }
            set { _ShowHost = value; RaisePropertyChanged("ShowHost"); }
        }

        public ICommand SwitchHostCommand
        {
            get { return _SwitchHostCommand; }
            set { _SwitchHostCommand = value; RaisePropertyChanged("SwitchHostCommand"); }
        }

        public ICommand MuteCommand
        {
            get { return _MuteCommand; }
            set { _MuteCommand = value; RaisePropertyChanged("MuteCommand"); }
        }

        public ICommand KickCommand
        {
            get { return _KickCommand; }
            set { _KickCommand = value; RaisePropertyChanged("KickCommand"); }
        }

        public ICommand ChangeMicStateCommand
        {
            get { return _ChangeMicStateCommand; }
            set { _ChangeMicStateCommand = value; RaisePropertyChanged("ChangeMicStateCommand"); }
        }

        public ICommand ChangeCameraStateCommand
        {
            get { return _ChangeCameraStateCommand; }
            set { _ChangeCameraStateCommand = value; RaisePropertyChanged("ChangeCameraStateCommand"); }
        }

        /// <summary>
        /// New members count as publishing until told otherwise.
        /// </summary>
        public bool HasPublishStream
        {
            get { return _HasPublishStream; }
            set { _HasPublishStream = value; RaisePropertyChanged("HasPublishStream"); }
        }

        /// <summary>
        /// True only when strictly more than 3 seconds have passed since clickTime. Before any
        /// click, clickTime is DateTime.MinValue, so it reads true.
        /// </summary>
        private bool ClickActive
        {
            get { return (DateTime.Now - clickTime).TotalSeconds > 3; }
        }

        #endregion

        /// <summary>
        /// The row of a meeting member; IsSelf marks this client's own session (Global.OwnID).
        /// </summary>
        public MeetingMemberDataModel(MeetingSession session)
            : this()
        {
            // These assignments go through the setters, so each raises PropertyChanged. They run
            // after this(), so the commands already exist.
            this.SessionID = session.SessionId;
            this.DisplayName = session.DisplayName;
            this.DeviceT = session.DeviceType;
            // Any role other than exactly MeetingRole.Host gives false.
            this.IsHost = session.Role == MeetingRole.Host;
            // The null check keeps a session without a UserID from counting as self even when
            // Global.OwnID is null too, where the plain string comparison would give true.
            this._IsSelf = session.UserID != null && session.UserID == Global.OwnID;
        }

        public MeetingMemberDataModel()
        {
            // If the member's audio is on, this asks MessageService to soft-mute that session.
            // Otherwise it routes a SoftMuteApplyEvent for the same session. It can run only when
            // HasPermisson and ShowKick are both true.
            MuteCommand = new RelayCommand2((o) =>
            {
                if (this.IsAudioOn2)
                {
                    MessageService.SoftMuteAudio(this.SessionID);
                }
                else { SoftMuteApplyEvent evntData = new SoftMuteApplyEvent() { Mute = 0, SessionID = this.SessionID }; UiRouter.RouteEvent(evntData); }
            }, o => { return (HasPermisson) && ShowKick; });
            // After the attendee is removed, ShowKick becomes false. Because mute, kick and switch
            // all require ShowKick, all three then report that they cannot run for this row.
            KickCommand = new RelayCommand2((o) =>
            {
                MessageService.RemoveAttendee(this.SessionID);
                this.ShowKick = false;
            }, o => { return (HasPermisson) && ShowKick; });
            // Asks MessageService to put this session on the main screen. It uses the same
            // HasPermisson and ShowKick guard as kick and mute.
            SwitchHostCommand = new RelayCommand2((o) =>
            {
                MessageService.SwitchMainScreen(this.SessionID);
            }, o => { return HasPermisson && ShowKick; });

            // Has the same body as MuteCommand but a different guard: only this client's own row
            // with permission, whatever ShowKick is.
            ChangeMicStateCommand = new RelayCommand2((o) =>
            {
                if (this.IsAudioOn2)
                {
                    MessageService.SoftMuteAudio(this.SessionID);
                }
                else
                {
                    SoftMuteApplyEvent evntData = new SoftMuteApplyEvent() { Mute = 0, SessionID = this.SessionID };
                    UiRouter.RouteEvent(evntData);
                }
            }, o => { return IsSelf && HasPermisson; });
            // Is the camera counterpart. It uses IsVideoOn2, SoftMuteVideo and
            // SoftMuteVideoApplyEvent under the same IsSelf and HasPermisson guard.
            ChangeCameraStateCommand = new RelayCommand2((o) =>
            {
                if (this.IsVideoOn2)
                {
                    MessageService.SoftMuteVideo(this.SessionID);
                }
                else
                {
                    SoftMuteVideoApplyEvent evntData = new SoftMuteVideoApplyEvent() { Mute = 0, SessionID = this.SessionID };
                    UiRouter.RouteEvent(evntData);
                }
            }, o => { return IsSelf && HasPermisson; });

        }
    }
}
