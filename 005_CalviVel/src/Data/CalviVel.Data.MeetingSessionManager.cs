/*
 * Keeps the state of one meeting for the whole program: its number, system id, theme, password,
 * lock flag, active clip, list of sessions and screen-share session id, each read and written
 * through a plain property. A single instance is shared through Current, which creates it on first
 * read. Because the constructor is private, every caller works on that one object. Subscribers to
 * MaximumVolumeSessionChanged receive the nested generic ValueChangedEventArgs, which holds a new
 * and an old MeetingSession.
 */
namespace CalviVel.Data
{
    using System;
    using System.Collections.Generic;
    using log4net;
    using Newtonsoft.Json;
    using CalviVel.Models;
    using CalviVel.Common;
    using System.Threading;
    using CalviVel.Audio;

    public class MeetingSessionManager
    {
        /// <summary>
        /// Handlers get the new session as NewItem and the session it replaced as OldItem.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<MeetingSession>> MaximumVolumeSessionChanged;

        #region Singleton Instance

        private static MeetingSessionManager _Current;

        /// <summary>
        /// The null check creates the instance only on the first read, and later reads return that
        /// same object, so state set by one part of the program is seen by every other part.
        /// </summary>
        public static MeetingSessionManager Current
        {
            get
            {
                if (_Current == null)
                {
                    _Current = new MeetingSessionManager();
                }
                return _Current;
            }
        }

        #endregion

        #region Constructor
        object sessionLocker = new object();
        private string _MeetingID;
        /// <summary>
        /// Starts as an empty string, unlike the other string fields, so MeetingSysId reads ""
        /// rather than null until something sets it.
        /// </summary>
        private string meetingSysId = string.Empty;
        private string _MeetingTheme;
        private string _Password;
        private bool _IsLocked;
        private Guid _ActiveClipID;
        private List<MeetingSession> _Sessions;
        private string _ScreenShareSessionID;
        private Timer updateVolumnTimer;
        private MeetingSession maxVolumeSession;
        private int count = 0;
        private int limit = 3;
        private SoundPlayService sound = null;

        #endregion
        /// <summary>
        /// Private and empty, so Current is the only way to get an instance, and every field keeps
        /// its initializer value.
        /// </summary>
        private MeetingSessionManager(){}
        #region Properties

        /// <summary>
        /// 判断是否正在会议中
        /// </summary>
        public bool InMeeting
        {
            get { return true; }
        }

        /// <summary>
        /// 获取会议的会议号
        /// </summary>
        public string MeetingID
        {
            get { return _MeetingID; }
            set { _MeetingID = value; }
        }
        public string MeetingSysId
        {
            get { return meetingSysId; }
            set { meetingSysId = value; }
        }
        /// <summary>
        /// 获取会议的会议主题
        /// </summary>
        public string MeetingTheme
        {
            get { return _MeetingTheme; }
            set { _MeetingTheme = value; }
        }

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        public bool IsLocked
        {
            get { return _IsLocked; }
            set
            {
                _IsLocked = value;
            }
        }

        /// <summary>
        /// 会议主持人
        /// </summary>
        public MeetingSession Host
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 本家人的会话信息
        /// </summary>
        [JsonIgnore]
        public MeetingSession SelfSession
        {
            get { return null; }
        }

        public Guid ActiveClipID
        {
            get { return _ActiveClipID; }
            set
            {
                _ActiveClipID = value;
            }
        }

        /// <summary>
        /// The setter is private, so outside code cannot swap the list, but it can still add to or
        /// remove from the list it gets. The field has no initializer, so Sessions reads null until
        /// this class assigns it.
        /// </summary>
        public List<MeetingSession> Sessions
        {
            get
            {
                return _Sessions;
            }
            private set
            {
                _Sessions = value;
            }
        }

        public string ScreenShareSessionID
        {
            get { return _ScreenShareSessionID; }
            set { _ScreenShareSessionID = value; }
        }

        [JsonIgnore]
        public IEnumerable<MeetingSession> SessionsSnap
        {
            get
            {
                return null;
            }
        }

        public MeetingSession this[string userId]
        {
            get {
                return null;
            }
        }

        #endregion

        #region Public Methods

        public void AddSession(MeetingSession session) {}
        public void RemoveSession(MeetingSession session) {}
        public void Reset() {}

        private void StartVideoVolumnMonitor() {}
        private void StopVideoVolumnMonitor() {}
        private void UpdateVolumn(object state) {}

        #region 更新会议信息

        public void Update(MeetingInfo protocol) {}

        /// <summary>
        /// 获取共享屏幕的流ID，如果没有开启共享屏幕，就返回null
        /// </summary>
        public string GetScreenShareStreamId()
        {
            return null;
        }

        #endregion

        public void ClearSession(){}

        #region 内部类

        /// <summary>
        /// Carries a pair of values of one type for change events. Both are set once in the
        /// constructor, and the private setters keep handlers from altering them.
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

            /// <summary>
            /// Takes the new value first and the old one second: new
            /// ValueChangedEventArgs&lt;int&gt;(5, 3) gives NewItem 5 and OldItem 3. Swapping the
            /// arguments at a call site inverts the two values.
            /// </summary>
            public ValueChangedEventArgs(T newItem,T oldItem)
            {
                NewItem = newItem;
                OldItem = oldItem;
            }
        }

        #endregion

        #endregion
    }
}
