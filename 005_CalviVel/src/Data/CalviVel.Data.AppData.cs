namespace CalviVel.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using log4net;
    using Newtonsoft.Json;
    using IO = global::System.IO;
    using System.Windows;
    using CalviVel.Utility;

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
        /// Backing field for Current.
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

        /// <summary>
        /// The data is kept in AppData.dat beside the program, AES-encrypted.
        /// </summary>
        public AppData()
        {
            _filePath = IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData.dat");
            _Key = Encoding.ASCII.GetBytes("CalviVel.AppData.Key.2016.Local!");
            _Vector = Encoding.ASCII.GetBytes("CalviVel.AppData");
        }

        /// <summary>
        /// Creates the lists and settings a new or loaded object lacks.
        /// </summary>
        internal void Init()
        {
            if (_Accounts == null) _Accounts = new List<Account>();
            if (_Meetings == null) _Meetings = new List<Meeting>();
            if (_Constants == null) _Constants = new Constant();
            if (_Constants.RecentFiles == null) _Constants.RecentFiles = new ObservableCollection<Constant.RecentFile>();
            if (_Constants.RecentDirectories == null) _Constants.RecentDirectories = new ObservableCollection<Constant.RecentFile>();
            if (_Constants.MeetingIds == null) _Constants.MeetingIds = new ObservableCollection<string>();
        }


        /// <summary>
        /// The program's data, loaded from its file on first use (empty when there is none yet).
        /// </summary>
        internal static AppData Current
        {
            get
            {
                if (_current == null)
                {
                    var data = new AppData();
                    data.Load();
                    data.Init();
                    _current = data;
                }
                return _current;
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
        /// The name of the account signed in last (AccoutManager.CurrentAccount).
        /// </summary>
        public string CurrentAccountName { get; set; }

        /// <summary>
        /// Writes this object to its file as encrypted JSON; false when the file cannot be written.
        /// </summary>
        internal bool Save()
        {
            try
            {
                var json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this));
                using (var aes = Aes.Create())
                using (var encryptor = aes.CreateEncryptor(_Key, _Vector))
                {
                    IO.File.WriteAllBytes(_filePath, encryptor.TransformFinalBlock(json, 0, json.Length));
                }
                return true;
            }
            catch (Exception ex) when (ex is IO.IOException || ex is UnauthorizedAccessException)
            {
                LogFactory.Log.Error("AppData.Save: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads this object from its file; false when there is no file or it cannot be read.
        /// </summary>
        internal bool Load()
        {
            if (!IO.File.Exists(_filePath))
            {
                return false;
            }
            try
            {
                var data = IO.File.ReadAllBytes(_filePath);
                using (var aes = Aes.Create())
                using (var decryptor = aes.CreateDecryptor(_Key, _Vector))
                {
                    var json = decryptor.TransformFinalBlock(data, 0, data.Length);
                    JsonConvert.PopulateObject(Encoding.UTF8.GetString(json), this);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogFactory.Log.Error("AppData.Load: " + ex.Message);
                return false;
            }
        }

        #region 登录窗口 (what the login view model reads and sets)

        /// <summary>
        /// The title the login window shows, what its back button does, and whether it shows a
        /// close button.
        /// </summary>
        public static string WinTitle { get; set; }

        public static Action NormalWinBackTrick { get; set; }

        public static bool IsShowClose { get; set; }

        public static SignType SignType { get; set; }

        public static string UserOssFileAddress { get; set; }

        public static string Downloadcache { get; set; }

        /// <summary>
        /// The DingDing sign-in of this run; null until there is one.
        /// </summary>
        public static LoginInfo LoginInfo { get; set; }

        private static AccountManager _AccoutManager;

        /// <summary>
        /// The saved accounts.
        /// </summary>
        public static AccountManager AccoutManager
        {
            get { return _AccoutManager ?? (_AccoutManager = new AccountManager(Current)); }
        }

        private static RecentRecord _RecentFile;

        /// <summary>
        /// The recently used files.
        /// </summary>
        public static RecentRecord RecentFile
        {
            get { return _RecentFile ?? (_RecentFile = new RecentRecord(Current, Current.Constants.RecentFiles)); }
        }

        /// <summary>
        /// The recent DingDing minutes; null, as no minutes are kept.
        /// </summary>
        public static RecentRecord RecentDingDingMinute { get; set; }

        /// <summary>
        /// The accounts of an AppData: each account added is saved with it, its password only when
        /// it is to be remembered.
        /// </summary>
        public class AccountManager
        {
            private readonly AppData data;

            public AccountManager(AppData data)
            {
                this.data = data;
            }

            public List<Account> AccountList { get; private set; }

            public Account CurrentAccount { get; private set; }

            /// <summary>
            /// Adds or updates the account, makes it the current one, saves, and returns how many
            /// accounts are saved. The sign-in response is not kept.
            /// </summary>
            public int AddAccount(string name, string password, object response, bool remember)
            {
                var account = GetAccount(name);
                if (account == null)
                {
                    account = new Account { UserName = name, Mobile = name };
                    data.Accounts.Add(account);
                }
                account.SafeIsTrue = remember;
                account.Password = remember ? password : null;
                data.CurrentAccountName = name;
                CurrentAccount = account;
                data.Save();
                return data.Accounts.Count;
            }

            public Account GetAccount(string name)
            {
                return data.Accounts.FirstOrDefault(a => a.UserName == name);
            }

            /// <summary>
            /// The account signed in last; an empty account when there is none.
            /// </summary>
            public void LoadCurrentAccount()
            {
                CurrentAccount = GetAccount(data.CurrentAccountName) ?? new Account();
            }

            public void LoadAccountsList()
            {
                AccountList = data.Accounts.ToList();
            }

            /// <summary>
            /// Forgets which account is signed in.
            /// </summary>
            public void ClearCurrentAccountInfo()
            {
                data.CurrentAccountName = null;
                CurrentAccount = null;
                data.Save();
            }
        }

        /// <summary>
        /// A list of recent files (FileBriefs) that Save writes back into its AppData.
        /// </summary>
        public class RecentRecord
        {
            private readonly AppData data;
            private readonly ObservableCollection<Constant.RecentFile> store;

            public RecentRecord(AppData data, ObservableCollection<Constant.RecentFile> store)
            {
                this.data = data;
                this.store = store;
                this.FileBriefs = store.ToList();
            }

            public List<Constant.RecentFile> FileBriefs { get; private set; }

            public void Save()
            {
                store.Clear();
                foreach (var file in FileBriefs)
                {
                    store.Add(file);
                }
                data.Save();
            }
        }

        #endregion

        /// <summary>
        /// The program's settings (the document toolbar reads Setting.AppSetting.IsDebugApp).
        /// </summary>
        public static class Setting
        {
            public static class AppSetting
            {
                /// <summary>Whether this is a debug build of the program (shows every function).</summary>
                public static bool IsDebugApp { get; set; }
            }
        }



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

            /// <summary>
            /// The phone number the account signs in with (its user name).
            /// </summary>
            public string Mobile { get; set; }

            /// <summary>
            /// Whether the password is remembered.
            /// </summary>
            public bool SafeIsTrue { get; set; }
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

    /// <summary>Whether the user is signed in.</summary>
    public enum SignType
    {
        NotSign,
        SignIn,
    }

    /// <summary>A DingDing sign-in with the DingDing accounts it brought.</summary>
    public class LoginInfo
    {
        public List<D_DingDingAccount> DingDingAccounts { get; set; }
    }

    /// <summary>A DingDing account, recorded for the sign-in it came with.</summary>
    public class D_DingDingAccount
    {
        public D_DingDingAccount(LoginInfo login)
        {
            this.Login = login;
        }

        [JsonIgnore]
        public LoginInfo Login { get; private set; }
    }
}
