/*
 * Holds the current meeting's state and its member list, which the rest of the client reads
 * through Current. Two sources fill it: the whiteboard server's UpdateMeetingStatusProtocol and
 * the meeting process's MeetingInfo. Both end in ReplaceSessions, which merges members by UserID,
 * plays the join and leave cues, and starts or stops a once-a-second timer that picks the loudest
 * member. The methods that read or change the list hold sessionLocker, but Sessions hands out the
 * collection itself. Reset empties it all.
 */
namespace CalviVel.Data
{
    using InkPad.Protocol;
    using InkPad.Protocol.WP.Notify;
    using CommonServiceLocator;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using CalviVel.Audio;
    using CalviVel.Utility;

    public class MeetingSessionManager
    {
        public event EventHandler<ValueChangedEventArgs<MeetingSession>> MaximumVolumeSessionChanged;

        [JsonIgnore]
        private object sessionLocker;
        private string _MeetingID;
        private string meetingSysId;
        private string _MeetingTheme;
        private string mirivanRoomID;
        private bool isLocked;
        private bool isHostRole;
        private Guid activeClipID;
        private bool _IsPermissionOpened;
        private ObservableCollection<MeetingSession> _Sessions;
        private string screenShareSessionID;
        private string _Password;
        /// <summary>
        /// Runs UpdateVolumn every second while InMeeting is true; null when stopped.
        /// </summary>
        private Timer updateVolumnTimer;
        /// <summary>
        /// The member last announced as loudest; null until the first announcement and after each
        /// stop.
        /// </summary>
        private MeetingSession maxVolumeSession;
        /// <summary>
        /// Another member becomes the loudest only after it was the loudest on limit ticks in a
        /// row; count holds how many so far.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// With one tick a second, a limit of 3 makes a new loudest speaker wait about three
        /// seconds.
        /// </summary>
        private int limit = 3;
        /// <summary>
        /// Made on the first cue that plays.
        /// </summary>
        private SoundPlayService sound = null;

        public MeetingSessionManager()
        {
            this.sessionLocker = new object();
            this._Sessions = new ObservableCollection<MeetingSession>();
        }

        [JsonIgnore]
        public static MeetingSessionManager Current
        {
            // Each read asks the service locator again; nothing is cached here.
            get { return ServiceLocator.Current.GetInstance<MeetingSessionManager>(); }
        }

        public bool InMeeting
        {
            // A null or empty MeetingID means no meeting; ReplaceSessions starts or stops the
            // volume monitor on this.
            get { return !string.IsNullOrEmpty(this._MeetingID); }
        }

        public string MeetingID
        {
            get { return this._MeetingID; }
            set { this._MeetingID = value; }
        }

        public string MeetingSysId
        {
            get { return this.meetingSysId; }
            set { this.meetingSysId = value; }
        }

        public string MeetingTheme
        {
            get { return this._MeetingTheme; }
            set { this._MeetingTheme = value; }
        }

        public string Password
        {
            get { return this._Password; }
            set { this._Password = value; }
        }

        /// <summary>
        /// The board mode of the meeting (the settings' meeting modes).
        /// </summary>
        public int BoardType { get; set; }

        public string MirivanRoomID
        {
            get { return this.mirivanRoomID; }
            set { this.mirivanRoomID = value; }
        }

        public bool IsLocked
        {
            get { return this.isLocked; }
            set { this.isLocked = value; }
        }

        public bool IsHostRole
        {
            get { return this.isHostRole; }
            set { this.isHostRole = value; }
        }

        /// <summary>
        /// 会议主持人; null when no member has the host role.
        /// </summary>
        [JsonIgnore]
        public MeetingSession Host
        {
            get
            {
                lock (this.sessionLocker)
                {
                    return this._Sessions.FirstOrDefault(s => s.Role == MeetingRole.Host);
                }
            }
        }

        /// <summary>
        /// This client's own session: the member whose UserID is Global.OwnID; null when absent.
        /// </summary>
        [JsonIgnore]
        public MeetingSession SelfSession
        {
            get
            {
                // The null check matters: without it, the indexer would match a member whose
                // UserID is null.
                return Global.OwnID == null ? null : this[Global.OwnID];
            }
        }

        public Guid ActiveClipID
        {
            get { return this.activeClipID; }
            set { this.activeClipID = value; }
        }

        public bool IsPermissionOpened
        {
            get { return this._IsPermissionOpened; }
            set { this._IsPermissionOpened = value; }
        }

        public ObservableCollection<MeetingSession> Sessions
        {
            get { return this._Sessions; }
            private set { this._Sessions = value; }
        }

        public string ScreenShareSessionID
        {
            get { return this.screenShareSessionID; }
            set { this.screenShareSessionID = value; }
        }

        [JsonIgnore]
        public IEnumerable<MeetingSession> SessionsSnap
        {
            get
            {
                lock (this.sessionLocker)
                {
                    // A copy taken under the lock, so callers can enumerate it while the list
                    // changes.
                    return this._Sessions.ToList();
                }
            }
        }

        public MeetingSession this[string userId]
        {
            get
            {
                lock (this.sessionLocker)
                {
                    // Ordinal string match; if a UserID is listed twice, the first one wins.
                    return this._Sessions.FirstOrDefault(s => s.UserID == userId);
                }
            }
        }

        public void AddSession(MeetingSession session)
        {
            if (session == null)
            {
                return;
            }
            lock (this.sessionLocker)
            {
                // There is no duplicate check, so AddSession can list a UserID twice.
                this._Sessions.Add(session);
            }
        }

        public void RemoveSession(MeetingSession session)
        {
            if (session == null)
            {
                return;
            }
            lock (this.sessionLocker)
            {
                // Removes by the object's equality, not by UserID.
                this._Sessions.Remove(session);
            }
        }

        public void Reset()
        {
            this._MeetingID = null;
            this.meetingSysId = null;
            this._MeetingTheme = null;
            this.mirivanRoomID = null;
            this.isLocked = false;
            this.isHostRole = false;
            this.activeClipID = Guid.Empty;
            this._IsPermissionOpened = false;
            this.screenShareSessionID = null;
            this._Password = null;
            this.BoardType = 0;
            // Unlike ReplaceSessions, this plays no leave cue; the members are simply cleared.
            this.StopVideoVolumnMonitor();
            this.ClearSession();
        }

        /// <summary>
        /// Takes the meeting state the whiteboard server sends. Members are matched by UserID: a
        /// known member keeps its session (and what else is known of it), a new one gets a
        /// session with its UserID as SessionId, and a member no longer listed is removed.
        /// </summary>
        public void Update(UpdateMeetingStatusProtocol protocol)
        {
            // Every field here is overwritten, with null or empty values too. Password and
            // BoardType are not in this message and keep their values.
            this._MeetingID = protocol.MeetingID;
            this.meetingSysId = protocol.MeetingSysId;
            this._MeetingTheme = protocol.MeetingTheme;
            this.mirivanRoomID = protocol.MirivanRoomID;
            this.isLocked = protocol.IsLocked;
            this.isHostRole = protocol.IsHostRole;
            this.activeClipID = protocol.ActiveClipID;
            this._IsPermissionOpened = protocol.IsPermissionOpened;
            this.screenShareSessionID = protocol.ScreenShareSessionID;
            // Members from the server carry only an id and a name, so SessionId copies UserID.
            // Example: {UserID "u1", Name "N"} becomes SessionId "u1", UserID "u1", DisplayName
            // "N".
            var sessions = (protocol.Sessions ?? new List<InkPad.Protocol.WP.Common.SessionData>())
                .Select(d => new MeetingSession { SessionId = d.UserID, UserID = d.UserID, DisplayName = d.Name })
                .ToList();
            this.ReplaceSessions(sessions);
        }

        #region 更新会议信息

        /// <summary>
        /// Takes the meeting state the meeting process sends over the pipe.
        /// </summary>
        public void Update(MeetingInfo protocol)
        {
            // MirivanRoomID, the host role, the active page and the permission keep their values.
            // Password comes only from this message.
            this._MeetingID = protocol.MeetingID;
            this.meetingSysId = protocol.MeetingSysId;
            this._MeetingTheme = protocol.MeetingTheme;
            this._Password = protocol.Password;
            this.isLocked = protocol.IsLocked;
            this.screenShareSessionID = protocol.ScreenShareSessionID;
            // A member whose UserID is already listed keeps its old object, so the new details
            // sent for it are dropped.
            this.ReplaceSessions(protocol.Sessions ?? new List<MeetingSession>());
        }

        /// <summary>
        /// 获取共享屏幕的流ID，如果没有开启共享屏幕，就返回null
        /// </summary>
        public string GetScreenShareStreamId()
        {
            if (string.IsNullOrEmpty(this.screenShareSessionID))
            {
                return null;
            }
            lock (this.sessionLocker)
            {
                // Returns the id only while a member with that SessionId is listed, so a share by
                // a member who has left gives null.
                return this._Sessions.FirstOrDefault(s => s.SessionId == this.screenShareSessionID)?.SessionId;
            }
        }

        #endregion

        /// <summary>
        /// Keeps the sessions of members still listed, adds the new ones and removes the rest;
        /// the loudest-speaker monitor runs while a meeting does.
        /// </summary>
        private void ReplaceSessions(List<MeetingSession> sessions)
        {
            bool joined = false;
            bool left = false;
            lock (this.sessionLocker)
            {
                // Removals come first, then additions. ToList copies the removals so the
                // collection is not changed while it is enumerated.
                foreach (var gone in this._Sessions.Where(s => !sessions.Any(n => n.UserID == s.UserID)).ToList())
                {
                    this._Sessions.Remove(gone);
                    left = true;
                }
                foreach (var session in sessions)
                {
                    // Matched by UserID. With old [a, b] and new [b, c], a is removed, b keeps its
                    // old object and c is added, so joined and left are both true.
                    if (!this._Sessions.Any(s => s.UserID == session.UserID))
                    {
                        this._Sessions.Add(session);
                        joined = true;
                    }
                }
            }
            // Cues and the timer are handled after the lock is released.
            this.PlaySounds(joined, left);
            // Update set MeetingID before this call, so the monitor follows the new value.
            if (this.InMeeting)
            {
                this.StartVideoVolumnMonitor();
            }
            else
            {
                this.StopVideoVolumnMonitor();
            }
        }

        /// <summary>
        /// The join and leave cues, when the settings turn sounds on (AppData: off by default).
        /// </summary>
        private void PlaySounds(bool joined, bool left)
        {
            // If nobody joined or left, or sounds are off, nothing plays.
            if ((!joined && !left) || !AppData.Current.Constants.IsSoundPlay)
            {
                return;
            }
            if (this.sound == null)
            {
                this.sound = new SoundPlayService();
            }
            // When members both joined and left, only the join cue plays.
            if (joined)
            {
                this.sound.PlayMemeberJoin();
            }
            else
            {
                this.sound.PlayMemberExit();
            }
        }

        private void StartVideoVolumnMonitor()
        {
            if (this.updateVolumnTimer == null)
            {
                // The first tick comes after one second, then one every second; a timer that is
                // already running is kept.
                this.updateVolumnTimer = new Timer(this.UpdateVolumn, null, 1000, 1000);
            }
        }

        private void StopVideoVolumnMonitor()
        {
            // Also resets the run, so after a restart the first loudest member is announced again
            // only after limit ticks.
            this.updateVolumnTimer?.Dispose();
            this.updateVolumnTimer = null;
            this.maxVolumeSession = null;
            this.count = 0;
        }

        /// <summary>
        /// One tick of the loudest-speaker monitor: raises MaximumVolumeSessionChanged once another
        /// member has been the loudest (above silence) on limit ticks in a row.
        /// </summary>
        private void UpdateVolumn(object state)
        {
            // Members with a volume of 0 or less are skipped. On equal volume the one earlier in
            // the list wins, as OrderByDescending keeps the order of ties.
            var loudest = this.SessionsSnap.Where(s => s.Volume > 0).OrderByDescending(s => s.Volume).FirstOrDefault();
            // When nobody speaks, or the announced member is still the loudest, the count starts
            // over.
            if (loudest == null || loudest == this.maxVolumeSession)
            {
                this.count = 0;
                return;
            }
            // Example with limit 3: another member is loudest on ticks 1 and 2, which return early
            // with count 1 and then 2; on tick 3 the count reaches 3 and the event fires.
            if (++this.count < this.limit)
            {
                return;
            }
            this.count = 0;
            var old = this.maxVolumeSession;
            this.maxVolumeSession = loudest;
            // Raised on the timer's thread, not the UI thread; old is null for the first
            // announcement.
            this.MaximumVolumeSessionChanged?.Invoke(this, new ValueChangedEventArgs<MeetingSession>(loudest, old));
        }

        public void ClearSession()
        {
            lock (this.sessionLocker)
            {
                // Plays no cues and leaves the volume monitor running; Reset stops the monitor
                // before calling this.
                this._Sessions.Clear();
            }
        }

        #region 内部类

        /// <summary>
        /// Carries the new value and the previous one of a change; both are set once, in the
        /// constructor.
        /// </summary>
        public class ValueChangedEventArgs<T> : EventArgs
        {
            private T _NewItem;
            public T NewItem
            {
                get { return _NewItem; }
                private set { _NewItem = value; }
            }

            private T _OldItem;
            /// <summary>
            /// 获取旧的值.
            /// </summary>
            public T OldItem
            {
                get { return _OldItem; }
                private set { _OldItem = value; }
            }

            public ValueChangedEventArgs(T newItem, T oldItem)
            {
                NewItem = newItem;
                OldItem = oldItem;
            }
        }

        #endregion
    }
}
