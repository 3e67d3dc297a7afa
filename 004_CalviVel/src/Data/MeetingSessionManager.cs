namespace CalviVel.Data
{
    using InkPad.Protocol.WP;
    using InkPad.Protocol.WP.Notify;
    using Microsoft.Practices.ServiceLocation;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using VBoard.Library;
    using VBoard.Message;
    using VBoard.Module;
    using CalviVel.Utility;

    /// <summary>
    /// Holds the current meeting's state. Of its members, only the session collection is guarded by
    /// sessionLocker.
    /// </summary>
    public class MeetingSessionManager
    {
        /// <summary>
        /// Newtonsoft.Json skips private fields unless they are opted in, so this attribute matters
        /// only in that case.
        /// </summary>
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
        /// <summary>
        /// Sessions hands out this live collection without the lock. Use SessionsSnap for a copy
        /// taken under sessionLocker.
        /// </summary>
        private ObservableCollection<MeetingSession> _Sessions;
        private string screenShareSessionID;

        public MeetingSessionManager()
        {
            this.sessionLocker = new object();
            this._Sessions = new ObservableCollection<MeetingSession>();
        }

        /// <summary>
        /// Resolved from ServiceLocator on every read, so it is one shared instance only if the
        /// container registers MeetingSessionManager as a singleton.
        /// </summary>
        [JsonIgnore]
        public static MeetingSessionManager Current
        {
            get { return ServiceLocator.Current.GetInstance<MeetingSessionManager>(); }
        }

        /// <summary>
        /// False for both null and empty IDs. Reset clears the ID, so InMeeting is false
        /// afterwards.
        /// </summary>
        public bool InMeeting
        {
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

        [JsonIgnore]
        public MeetingSession SelfSession
        {
            get
            {
                return default(MeetingSession);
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

        /// <summary>
        /// ToList copies under the lock, so callers can enumerate freely. Adds or removes made
        /// later do not show up in the copy.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<MeetingSession> SessionsSnap
        {
            get
            {
                lock (this.sessionLocker)
                {
                    return this._Sessions.ToList();
                }
            }
        }

        /// <summary>
        /// Returns null when nothing matches. With duplicate UserIDs only the first one added is
        /// returned. The string comparison is ordinal and case-sensitive.
        /// </summary>
        public MeetingSession this[string userId]
        {
            get
            {
                lock (this.sessionLocker)
                {
                    return this._Sessions.FirstOrDefault(s => s.UserID == userId);
                }
            }
        }

        /// <summary>
        /// Null is ignored. There is no duplicate check, so the same session or UserID can be added
        /// twice.
        /// </summary>
        public void AddSession(MeetingSession session)
        {
            if (session == null)
            {
                return;
            }
            lock (this.sessionLocker)
            {
                this._Sessions.Add(session);
            }
        }

        /// <summary>
        /// Null is ignored. Only the first Equals match is removed, and a session that is absent is
        /// a no-op.
        /// </summary>
        public void RemoveSession(MeetingSession session)
        {
            if (session == null)
            {
                return;
            }
            lock (this.sessionLocker)
            {
                this._Sessions.Remove(session);
            }
        }

        /// <summary>
        /// The scalar fields are reset without sessionLocker; only the session clear is locked.
        /// </summary>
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
            this.ClearSession();
        }

        public void Update(UpdateMeetingStatusProtocol protocol)
        {
        }

        /// <summary>
        /// ObservableCollection raises CollectionChanged synchronously, so Clear, Add and Remove
        /// handlers run on the calling thread while sessionLocker is held.
        /// </summary>
        public void ClearSession()
        {
            lock (this.sessionLocker)
            {
                this._Sessions.Clear();
            }
        }
    }
}
