namespace VBoard.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using CalviVel.Data;
    using CalviVel.Events;
    using CalviVel.Utility;
    using InkPad.Protocol;
    using Mirivan.LiveRoom;
    using Unity;
    using VBoard.Events;
    using VPCommonTool;
    using ZenveDex.Views.Video;

    /// <summary>The actions the controller performs (Invoke).</summary>
    public enum VR_Enum_Function
    {
        /// <summary>Ask for a new host.</summary>
        RESELECT_HOST,
        /// <summary>Share the screen (args: true, start) or stop sharing (true, false).</summary>
        SHARE_SCREEN_PIC_SWITCH,
        /// <summary>Mute (args: true, true[, member]) or unmute (false, true[, member]) every other member or one.</summary>
        ALL_MUTE_INVOKE,
        /// <summary>Leave the video meeting.</summary>
        EXIT_VIDEO,
    }

    /// <summary>How members take part: freely, or by the meeting's agreed order.</summary>
    public enum CollaborationMode
    {
        FREE_PATTERN,
        AGREEMENT_PATTERN,
    }

    public enum EM_VR_PresenceInfo
    {
        VIDEO_ON,
        VIDEO_OFF,
    }

    public enum MachineType
    {
        Common,
        EasyMeeting,
    }

    public enum ClassType
    {
        VideoClass,
        BoardClass,
    }

    /// <summary>The kind of program and machine: this program is the video meeting of a common board.</summary>
    public class ClassTypeAppModel
    {
        public static ClassTypeAppModel Instance { get; } = new ClassTypeAppModel();

        public MachineType MachineType
        {
            get { return MachineType.Common; }
        }

        public ClassType ClassType
        {
            get { return ClassType.VideoClass; }
        }
    }

    public static class GlobalConst
    {
        /// <summary>The session ID of the meeting's host; null without one.</summary>
        public static string HOST_ID
        {
            get { return MeetingSessionManager.Current.Host?.SessionId; }
        }
    }

    public class VRSessionInfo
    {
        public EM_VR_PresenceInfo PresenceInfo { get; set; }
    }

    /// <summary>A member as the controller reports it: the member's session, with its video presence.</summary>
    public class VRSession : MeetingSession
    {
        public VRSession(MeetingSession session)
        {
            this.SessionId = session.SessionId;
            this.UserID = session.UserID;
            this.DisplayName = session.DisplayName;
            this.Role = session.Role;
            this.DeviceType = session.DeviceType;
            this.Definition = session.Definition;
            this.IsMediaOn = session.IsMediaOn;
            this.Volume = session.Volume;
            this.VO_VRSessionInfo = new VRSessionInfo { PresenceInfo = session.IsMediaOn ? EM_VR_PresenceInfo.VIDEO_ON : EM_VR_PresenceInfo.VIDEO_OFF };
        }

        public string ID
        {
            get { return this.SessionId; }
        }

        /// <summary>The session's own record.</summary>
        public VRSession Session
        {
            get { return this; }
        }

        public VRSessionInfo VO_VRSessionInfo { get; private set; }

        /// <summary>True for the member who leads the meeting (its host).</summary>
        public bool IsGlobalCollaborationMaster()
        {
            return this.Role == MeetingRole.Host;
        }
    }

    /// <summary>A whiteboard and its pages.</summary>
    public class Whiteboard
    {
        public List<object> Pages { get; } = new List<object>();
    }

    /// <summary>What the controller knows of the meeting: its members, and its current collaboration.</summary>
    public class SessionCatch
    {
        /// <summary>The members on boards (each call reads the meeting anew).</summary>
        public IEnumerable<VRSession> HardwareVRSessions
        {
            get { return MeetingSessionManager.Current.SessionsSnap.Select(s => new VRSession(s)).ToList(); }
        }

        /// <summary>The members in the meeting's agreed order: none, as this program's meetings are free.</summary>
        public IEnumerable<VRSession> AgreementList
        {
            get { return new List<VRSession>(); }
        }

        /// <summary>The current collaboration: the meeting, while one runs.</summary>
        public bool CurrentColl(out object collaboration)
        {
            collaboration = Global.CurrentMeeting;
            return collaboration != null;
        }

        /// <summary>
        /// The collaboration's whiteboard: none here, as the whiteboard's pages belong to the
        /// whiteboard part (its clip manager), which the video part does not see.
        /// </summary>
        public bool CurrentWhiteboard(out Whiteboard whiteboard)
        {
            whiteboard = null;
            return false;
        }
    }

    /// <summary>
    /// The meeting session: it joins the AV room and publishes this board's stream when a meeting
    /// starts, tells the layouts of members who come and go, shares the screen, mutes, and leaves.
    /// </summary>
    public class VRSessionController
    {
        private static VRSessionController instance;
        private bool entered;

        public static VRSessionController Instance()
        {
            return instance ?? (instance = new VRSessionController());
        }

        private VRSessionController()
        {
            this.SessionCatch = new SessionCatch();
            MeetingSessionManager.Current.Sessions.CollectionChanged += this.OnSessionsChanged;
            MirivanAVApi.Instance.PublishStateUpdated += this.OnPublishStateUpdated;
        }

        public SessionCatch SessionCatch { get; private set; }

        public CollaborationMode CollaborationMode
        {
            get { return CollaborationMode.FREE_PATTERN; }
        }

        /// <summary>This board's member: its meeting session, or before one the signed-in user.</summary>
        public VRSession SelfVRSession
        {
            get
            {
                return new VRSession(MeetingSessionManager.Current.SelfSession
                    ?? new MeetingSession { SessionId = Global.OwnID, UserID = Global.OwnID, DisplayName = Global.UserName });
            }
        }

        public VRSession SelfSession
        {
            get { return this.SelfVRSession; }
        }

        /// <summary>The meeting's host; null without one.</summary>
        public VRSession HostVRSession
        {
            get
            {
                var host = MeetingSessionManager.Current.Host;
                return host == null ? null : new VRSession(host);
            }
        }

        public void Invoke(VR_Enum_Function function, object[] args = null)
        {
            switch (function)
            {
                case VR_Enum_Function.SHARE_SCREEN_PIC_SWITCH:
                    this.ShareScreen((bool)args[1]);
                    break;
                case VR_Enum_Function.ALL_MUTE_INVOKE:
                    this.Mute((bool)args[0], args.Length > 2 ? (string)args[2] : null);
                    break;
                case VR_Enum_Function.EXIT_VIDEO:
                    this.ExitVideo();
                    break;
                case VR_Enum_Function.RESELECT_HOST:
                    EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.ReSelectHost));
                    break;
            }
        }

        /// <summary>
        /// The screen replaces this board's camera in its stream: the shared session is this
        /// board's, the overlay shows until the stream is published again, and stopping ends both.
        /// </summary>
        private void ShareScreen(bool start)
        {
            var meeting = MeetingSessionManager.Current;
            var self = meeting.SelfSession;
            MirivanAVApi.Instance.EnableCustomVideoCapture(start);
            if (start)
            {
                meeting.ScreenShareSessionID = self?.SessionId;
                var overlay = ScreenShareWindow.Instance;
                overlay.Owner = Application.Current.MainWindow;
                ((ScreenShareViewModel)overlay.DataContext).Text = Global.FindResource("Video3");
                overlay.Show();
            }
            else
            {
                meeting.ScreenShareSessionID = null;
                UniqueEvent.Publish(PublicEvents.VIDEO, new UIEventArgs(UIEventType.StopScreenShare));
            }
            if (self != null && MirivanAVApi.Instance.GetLoggedInSessionID() != null)
            {
                MirivanAVApi.Instance.Room.StopPublishing();
                MirivanAVApi.Instance.Room.StartPublishing(meeting.MeetingTheme ?? "", self.SessionId, MirivanPublishFlag.JoinPublish, "");
            }
        }

        /// <summary>Mutes (through the member control) or asks to unmute one member, or every other member.</summary>
        private void Mute(bool mute, string memberId)
        {
            var ids = memberId != null
                ? new List<string> { memberId }
                : MeetingSessionManager.Current.SessionsSnap.Where(s => s.UserID != Global.OwnID).Select(s => s.SessionId).ToList();
            foreach (var id in ids)
            {
                if (mute)
                    MessageService.SoftMuteAudio(id);
                else
                    UiRouter.RouteEvent(new SoftMuteApplyEvent { Mute = 0, SessionID = id });
            }
        }

        /// <summary>Leaves the video meeting: sharing stops, the AV room is left and the meeting's state cleared.</summary>
        private void ExitVideo()
        {
            var meeting = MeetingSessionManager.Current;
            if (meeting.ScreenShareSessionID != null && meeting.ScreenShareSessionID == meeting.SelfSession?.SessionId)
            {
                this.ShareScreen(false);
            }
            MirivanAVApi.Instance.LogoutRoom();
            meeting.Reset();
        }

        /// <summary>
        /// Members came or went (on whatever thread changed them): on the UI thread the meeting is
        /// entered or left, and the layouts hear which session changed (none: clear them).
        /// </summary>
        private void OnSessionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var changed = (e.NewItems ?? e.OldItems)?.OfType<MeetingSession>().FirstOrDefault();
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var meeting = MeetingSessionManager.Current;
                if (meeting.InMeeting && !this.entered)
                {
                    this.entered = true;
                    this.EnterRoom(meeting);
                    PubSubEvent<UIEventArgs>.RaisExeEvent(new UIEventArgs { Operation = Operations.CurrentMeetingEntered, Invoker = this });
                }
                else if (!meeting.InMeeting && this.entered)
                {
                    this.entered = false;
                    MirivanAVApi.Instance.LogoutRoom();
                }
                Global.UnityContainer.Resolve<IEventAggregator>().GetEvent<AssignedSessionChangedEventArgs>()
                    .Publish(this, new AssignedSessionChangedEventArgs { Value = meeting.InMeeting ? changed : null });
            }));
        }

        /// <summary>
        /// Joins the meeting's AV room as the signed-in user; once in, the members whose streams
        /// are there have their media on, and this board publishes its own stream.
        /// </summary>
        private void EnterRoom(MeetingSessionManager meeting)
        {
            string room = meeting.MirivanRoomID ?? meeting.MeetingID;
            MirivanAVApi.Instance.LoginRoom(room, Global.OwnID, Global.UserName ?? Global.OwnID, (error, roomID, streams) =>
            {
                if (error != 0)
                    return;
                foreach (var session in meeting.SessionsSnap.Where(s => streams.Any(t => t.streamID == s.SessionId)))
                    session.IsMediaOn = true;
                var self = meeting.SelfSession;
                if (self != null)
                    MirivanAVApi.Instance.Room.StartPublishing(meeting.MeetingTheme ?? "", self.SessionId, MirivanPublishFlag.JoinPublish, "");
            });
        }

        /// <summary>
        /// This board's stream is published: its media is on, and while the screen is shared the
        /// engine reports the stream started (the overlay closes).
        /// </summary>
        private void OnPublishStateUpdated(int stateCode, string streamID)
        {
            var meeting = MeetingSessionManager.Current;
            var self = meeting.SelfSession;
            if (stateCode != 0 || self == null || self.SessionId != streamID)
                return;
            self.IsMediaOn = true;
            if (meeting.ScreenShareSessionID == streamID)
                Application.Current.Dispatcher.BeginInvoke(new Action(VpVideoMeeting.Instance.RaisePublishStreamStarted));
        }
    }

    /// <summary>The conference manager: leaving the video tells the whiteboard side the video meeting ended.</summary>
    public class ConfManager
    {
        private static readonly ConfManager instance = new ConfManager();

        public static ConfManager Instance()
        {
            return instance;
        }

        public void ExitVideo()
        {
            EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.ExitVideo));
        }
    }
}
