using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using CalviVel.ViewModels.Video;
using CalviVel.ViewModels;
using VBoard.Events;
using System.Windows;
using VBoard.Models;
using CalviVel.Data;

namespace CalviVel.Utility
{
    /// <summary>
    /// Process-wide static state with no locking; lazy members can be created twice when first
    /// reached from two threads.
    /// </summary>
    public static class Global
    {
        public static bool AllowMutiInstance => true;

        private static ActionInvoker _ActionInvoker;
        public static ActionInvoker ActionInvoker
        {
            get { return _ActionInvoker ?? (_ActionInvoker = new ActionInvoker()); }
        }
        private static string[] _StartupArgument;
        public static string[] StartupArgument
        {
            get
            {
                return _StartupArgument;
            }
            set
            {
                _StartupArgument = value;
            }
        }

        public static string Environment
        {
            get;
            set;
        }

        public static string BaseUrl
        {
            get;
            set;
        }

        public static IUnityContainer UnityContainer
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved on every access; UnityContainer must be assigned first, or this throws
        /// NullReferenceException.
        /// </summary>
        public static EventAggregator EventAggregator => UnityContainer.Resolve<EventAggregator>();

        public static RegionViewRegistry RegionView => UnityContainer.Resolve<RegionViewRegistry>();

        public static int ClipCountLimit => 1000;

        /// <summary>
        /// Returns the MAC of the first non-loopback, non-tunnel adapter whose address has at least
        /// 12 hex digits, in enumeration order, for example "001A2B3C4D5E"; with no such adapter it
        /// returns an empty string.
        /// </summary>
        public static string GetAppUnionID()
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            var mac = string.Empty;
            foreach (var item in nics)
            {
                if (item.NetworkInterfaceType == NetworkInterfaceType.Loopback || item.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                {
                    continue;
                }
                if (item.GetPhysicalAddress().ToString().Length >= 12)
                {
                    mac = item.GetPhysicalAddress().ToString();
                    break;
                }
            }
            return mac;
        }

        public static double MenuHeight => 55;

        /// <summary>
        /// The camera starts off, while the microphone below starts on.
        /// </summary>
        private static bool _IsOpenCamera = false;
        public static bool EnableCamera
        {
            get
            {
                return _IsOpenCamera;
            }
            set
            {
                _IsOpenCamera = value;
            }
        }

        private static bool _IsOpenMic = true;
        public static bool EnableMic
        {
            get
            {
                return _IsOpenMic;
            }
            set
            {
                _IsOpenMic = value;
            }
        }

        private static List<string> _ImageExtension;
        /// <summary>
        /// The list is built once and shared; entries are lower-case with a leading dot, so lookups
        /// must use the same case and form.
        /// </summary>
        public static List<string> ImageExtensions => _ImageExtension ?? (_ImageExtension = new List<string>() {
           ".bmp",".jpg",".tga",".png",".jpeg",".jpga"
        });

        private static List<string> _NormalExtension;
        public static List<string> NormalExtensions => _NormalExtension ?? (_NormalExtension = new List<string>() {
           ".txt",".docx",".doc",".ppt",".pptx",".xls",".xlsx"
        });

        /// <summary>
        /// A host name is resolved through DNS and only its first address is used, which may be
        /// IPv6; failed resolution throws SocketException.
        /// </summary>
        public static IPEndPoint PraseIPEndPoint(string hostNameOrIP, int port)
        {
            var ip = ParseIPAddress(hostNameOrIP);
            return new IPEndPoint(ip, port);
        }

        #region Exeception
        /// <summary>
        /// The user only sees a generic "Error" message; the exception itself is not displayed.
        /// </summary>
        public static void ReportException(Exception e)
        {
            Message.Show("Error");
        }
        #endregion

        private static IPAddress ParseIPAddress(string ip)
        {
            IPAddress ipAddr;
            if (IPAddress.TryParse(ip, out ipAddr))
            {
                return ipAddr;
            }
            else
            {
                return Dns.GetHostAddresses(ip).First();
            }
        }

        private static System.Windows.WindowState _CurrentWindowState = System.Windows.WindowState.Maximized;
        public static System.Windows.WindowState CurrentWindowState
        {
            get { return _CurrentWindowState; }
            set
            {
                _CurrentWindowState = value;
            }
        }

        private static WindowVideoState _WindowState;
        public static WindowVideoState WindowState
        {
            get { return _WindowState; }
            set { _WindowState = value; }
        }

        private static bool isHaveCamera = true;
        public static bool IsHaveCamera
        {
            get { return isHaveCamera; }
            set { isHaveCamera = value; }
        }

        private static int nLayout = 0;
        public static int LastLayout
        {
            get { return nLayout; }
            internal set { nLayout = value; }
        }

        #region LocalFilePath
        public static string GetLocalRootDataPath()
        {
            // ApplicationBase normally ends with a directory separator, which this plain
            // concatenation relies on.
            string rootPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "IBoard";

            if (!Directory.Exists(rootPath))
            {
                Directory.CreateDirectory(rootPath);
                DirectoryInfo info = new DirectoryInfo(rootPath);
                // The hidden attribute is only applied when the folder is created here, not to a
                // folder that already exists.
                info.Attributes = FileAttributes.Hidden | FileAttributes.Normal;
            }
            return rootPath;
        }
        public static string GetLocalDataImagePath()
        {
            // CreateDirectory also creates a missing Data parent in one call.
            var path = GetLocalRootDataPath() + @"\Data\Image";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
        #endregion

        #region 打印通知

        public static void Publish(UIEventType type, object parameter = null)
        {
            var payload = new UIEventPayload()
            {
                Type = type,
                Parameter = parameter
            };
            EventAggregator.GetEvent<UINotifyEvent>().Publish(payload);
        }

        /// <summary>
        /// Publishes a UI event (CalviVel.UIEvent) on the aggregator, as EventBus.UIEvent does.
        /// </summary>
        public static void ProcessUIEventHandle(object sender, UIEventArgs e)
        {
            EventAggregator.GetEvent<UIEvent>().Publish(e);
        }
        #endregion

        #region 会议与用户状态 (what the menu, toolbar and whiteboard read)

        /// <summary>
        /// The meeting that runs (MeetingSessionManager), or null outside a meeting.
        /// </summary>
        public static MeetingSessionManager CurrentMeeting
        {
            get
            {
                var meeting = MeetingSessionManager.Current;
                return meeting.InMeeting ? meeting : null;
            }
        }

        /// <summary>
        /// The sharing state of the current meeting (instance().IsSharing(), instance().ConfID).
        /// </summary>
        public static MeetingState instance()
        {
            return meetingState;
        }

        private static readonly MeetingState meetingState = new MeetingState();

        public class MeetingState
        {
            /// <summary>True while someone shares a screen in the current meeting.</summary>
            public bool IsSharing()
            {
                var meeting = CurrentMeeting;
                return meeting != null && !string.IsNullOrEmpty(meeting.ScreenShareSessionID);
            }

            /// <summary>The current meeting's number, or null outside a meeting.</summary>
            public string ConfID
            {
                get { return CurrentMeeting?.MeetingID; }
            }
        }

        /// <summary>
        /// Raised when OPSMode, IsSubmiting or IsSaving changes.
        /// </summary>
        public static event EventHandler OPSModeChanged;

        private static bool _OPSMode;
        public static bool OPSMode
        {
            get { return _OPSMode; }
            set { _OPSMode = value; OPSModeChanged?.Invoke(null, EventArgs.Empty); }
        }

        private static bool _IsSubmiting;
        public static bool IsSubmiting
        {
            get { return _IsSubmiting; }
            set { _IsSubmiting = value; OPSModeChanged?.Invoke(null, EventArgs.Empty); }
        }

        private static bool _IsSaving;
        public static bool IsSaving
        {
            get { return _IsSaving; }
            set { _IsSaving = value; OPSModeChanged?.Invoke(null, EventArgs.Empty); }
        }

        public static bool IsAdmin { get; set; }

        /// <summary>
        /// The signed-in member; null until sign-in.
        /// </summary>
        public static MemberInfo MemberInfo { get; set; }

        public static string UserName { get; set; }

        /// <summary>
        /// This client's ID in the meeting (the sender of its whiteboard data).
        /// </summary>
        public static string OwnID { get; set; }

        public static int AppToken { get; set; }

        /// <summary>
        /// The account is unpaid (the meeting service and the activation check say so too), so the
        /// new-page authorisation (NewClipCommand) refuses.
        /// </summary>
        public static bool IsFreeUser { get; set; } = true;

        /// <summary>
        /// The team the user's saved boards belong to; null until one is made (CreateNewTeam).
        /// </summary>
        public static Team CurrentTeam { get; set; }

        /// <summary>
        /// Makes a new team for the saved boards, in the server group given ("" for none).
        /// </summary>
        public static void CreateNewTeam(string serverGroupNo)
        {
            CurrentTeam = new Team { TeamID = Guid.NewGuid().ToString(), ServerGroupNo = serverGroupNo };
        }

        /// <summary>
        /// A string of the application's resources, else of the program's string table; null when
        /// neither has the key.
        /// </summary>
        public static string FindResource(string key)
        {
            return Application.Current?.TryFindResource(key) as string
                ?? CalviVel.Properties.Resources.ResourceManager.GetString(key, CalviVel.Properties.Resources.Culture);
        }
        #endregion

        #region 设置 (what the menu and its settings read)

        private static AppSetting _AppSetting;

        /// <summary>
        /// The user's settings, kept in the setting file.
        /// </summary>
        public static AppSetting AppSetting
        {
            get { return _AppSetting ?? (_AppSetting = SerializeIniAccessor.AppSetting); }
        }

        private static SerializeIniAccessor _SerializeIniAccessor;

        /// <summary>
        /// The setting file Setting.ini beside the program, read on first use.
        /// </summary>
        public static SerializeIniAccessor SerializeIniAccessor
        {
            get
            {
                return _SerializeIniAccessor ?? (_SerializeIniAccessor = new SerializeIniAccessor(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.ini"), new AppSetting()));
            }
        }

        private static SerializeTemplateAccessor _SerializeTemplateAccessor;

        /// <summary>
        /// The template file Template.ini beside the program, read on first use.
        /// </summary>
        public static SerializeTemplateAccessor SerializeTemplateAccessor
        {
            get
            {
                return _SerializeTemplateAccessor ?? (_SerializeTemplateAccessor = new SerializeTemplateAccessor(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template.ini")));
            }
        }

        public static List<TemplateInfo> Templates
        {
            get { return SerializeTemplateAccessor.Templates; }
        }

        /// <summary>
        /// The board's operations plugin (cameras' admin mode, top-right notices).
        /// </summary>
        public static OprsPlugin _OprsPlugin { get; } = new OprsPlugin();

        /// <summary>
        /// The pipe messages (PipeClient.Send) that could not be written to the other process since
        /// the last one that could.
        /// </summary>
        public static List<string> _semaphore { get; } = new List<string>();
        #endregion

        #region 文档 (what the save and share panels ask)

        /// <summary>The signed-in member; an empty one before sign-in.</summary>
        public static MemberInfo GetCurrentUser()
        {
            return MemberInfo ?? new MemberInfo();
        }

        /// <summary>Whether the meeting service still holds the group (meeting) of that id.</summary>
        public static bool GroupIsExits(string groupId)
        {
            return groupId != null && MeetingService.MeetingServer.Instance.Find(groupId) != null;
        }
        #endregion
    }

    /// <summary>
    /// 登录成员信息
    /// </summary>
    public class MemberInfo
    {
        public string UserID { get; set; }

        public string Name { get; set; }

        /// <summary>Whether the member may save boards on this computer's disks.</summary>
        public bool HasLocalDriver { get; set; } = true;
    }
}
