namespace CalviVel.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using log4net;
    using Newtonsoft.Json;
    using IO = global::System.IO;
    using System.Windows;
    using CalviVel.Models;
    using CalviVel.Common;

    /// <summary>
    /// Settings, saved accounts and past meetings kept together as one serializable object; every
    /// nested type is also marked Serializable.
    /// </summary>
    [Serializable]
    public class AppData
    {
        private MeetingModes _MeetingMode;

        /// <summary>
        /// 文件存储位置
        /// </summary>
        private readonly string _filePath;

        /// <summary>
        /// 向量参数
        /// </summary>
        private readonly byte[] _Vector;

        /// <summary>
        /// 密钥
        /// </summary>
        private readonly byte[] _Key;

        /// <summary>
        /// Backing field for Current; the getter shown never reads it and returns null.
        /// </summary>
        private static AppData _current;

        public MeetingModes MeetingMode
        {
            get { return _MeetingMode; }
            set
            {
                _MeetingMode = value;
            }
        }

        public AppData()
        {
        }
        internal void Init()
        {
        }


        /// <summary>
        /// Always returns null here, so callers must check before use.
        /// </summary>
        internal static AppData Current
        {
            get
            {
                return null;
            }
        }

        private List<Account> _Accounts;
        public List<Account> Accounts
        {
            get { return _Accounts; }
            set { _Accounts = value; }
        }

        private List<Meeting> _Meetings;
        public List<Meeting> Meetings
        {
            get { return _Meetings; }
            set { _Meetings = value; }
        }

        private Constant _Constants;
        public Constant Constants
        {
            get { return _Constants; }
            set
            {
                _Constants = value;
            }
        }

        /// <summary>
        /// Save and Load both report success without doing any work.
        /// </summary>
        internal bool Save() { return true; }

        internal bool Load() { return true; }



        /// <summary>
        /// Holds a user name and password as plain string properties with no checks.
        /// </summary>
        [Serializable]
        public class Account
        {
            private string _UserName;
            public string UserName
            {
                get { return _UserName; }
                set { _UserName = value; }
            }

            private string _Password;
            public string Password
            {
                get { return _Password; }
                set { _Password = value; }
            }
        }

        /// <summary>
        /// Only an ID string is kept for each past meeting.
        /// </summary>
        [Serializable]
        public class Meeting
        {
            private string _ID;
            public string ID
            {
                get { return _ID; }
                set { _ID = value; }
            }
        }

        /// <summary>
        /// Local client settings; the initializers give the defaults a new instance starts with.
        /// </summary>
        [Serializable]
        public class Constant
        {
            //默认不混音
            private bool _MixSystemPlayout = false;
            public bool MixSystemPlayout
            {
                get { return _MixSystemPlayout; }
                set
                {
                    _MixSystemPlayout = value;
                }
            }
            private string _AudioInputDeviceID;
            public string AudioInputDeviceID
            {
                get { return _AudioInputDeviceID; }
                set { _AudioInputDeviceID = value; }
            }

            private string _AudioOutputDeviceID;
            public string AudioOutputDeviceID
            {
                get { return _AudioOutputDeviceID; }
                set { _AudioOutputDeviceID = value; }
            }

            private string _VideoDeviceID;
            public string VideoDeviceID
            {
                get { return _VideoDeviceID; }
                set { _VideoDeviceID = value; }
            }
            /// <summary>
            /// Bitrate and frame rate are kept as strings ("600" and "30"), so users must parse
            /// them before use.
            /// </summary>
            private string _Videobitrate = "600";
            public string Videobitrate
            {
                get { return _Videobitrate; }
                set { _Videobitrate = value; }
            }
            private string _FPS = "30";
            public string FPS
            {
                get { return _FPS; }
                set { _FPS = value; }
            }

            private string _SN;
            public string SN
            {
                get { return _SN; }
                set { _SN = value; }
            }
            private string _SnName;
            public string SnName
            {
                get { return _SnName; }
                set { _SnName = value; }
            }

            /// <summary>
            /// Defaults to a 0 by 0 size until set.
            /// </summary>
            private Size _EraserSize;
            public Size EraserSize
            {
                get { return _EraserSize; }
                set { _EraserSize = value; }
            }

            private bool _HasCalibration;
            public bool HasCalibration
            {
                get { return _HasCalibration; }
                set { _HasCalibration = value; }
            }

            private bool _IsThumbMode;
            public bool IsThumbMode
            {
                get { return _IsThumbMode; }
                set { _IsThumbMode = value; }
            }

            private string _Language;
            public string Language
            {
                get { return _Language; }
                set { _Language = value; }
            }

            /// <summary>
            /// Sounds are off by default.
            /// </summary>
            private bool _IsSoundPlay = false;
            public bool IsSoundPlay
            {
                get { return _IsSoundPlay; }
                set { _IsSoundPlay = value; }
            }

            /// <summary>
            /// Starts at 4 for a new instance.
            /// </summary>
            private int _MeetingCount = 4;
            public int MeetingCount
            {
                get { return _MeetingCount; }
                set { _MeetingCount = value; }
            }

            /// <summary>
            /// These three collections start as null, so code reading them must create one first.
            /// </summary>
            private ObservableCollection<RecentFile> _RecentFiles;
            public ObservableCollection<RecentFile> RecentFiles
            {
                get { return _RecentFiles; }
                set
                {
                    _RecentFiles = value;
                }
            }

            private ObservableCollection<RecentFile> _RecentDirectories;
            public ObservableCollection<RecentFile> RecentDirectories
            {
                get { return _RecentDirectories; }
                set
                {
                    _RecentDirectories = value;
                }
            }

            private ObservableCollection<string> _MeetingIds;
            public ObservableCollection<string> MeetingIds
            {
                get { return _MeetingIds; }
                set
                {
                    _MeetingIds = value;
                }
            }

            public bool TouchFlip { get; set; }

            public string InternalConnectionSetting { get; set; }

            public bool FileGrouping { get; set; }

            public string Version { get; set; }

            /// <summary>
            /// One recent file or folder entry; Date is kept as text, not parsed.
            /// </summary>
            [Serializable]
            public class RecentFile
            {
                string _FileName;
                string _Date;
                public string FileName
                {
                    get { return _FileName; }
                    set { _FileName = value; }
                }
                public string Date
                {
                    get { return _Date; }
                    set { _Date = value; }
                }

            }
            /// <summary>
            /// Values are fixed at 0, 1 and 2; keep them if stored as numbers.
            /// </summary>
            public enum InkMouseStyle
            {
                Pen = 0,
                Point = 1,
                None = 2
            }
        }
    }
}
