/*
 * Backs the settings panel. On load it fills the version, the four activation code parts, the
 * server list, the toolbar alignment, the sound flag and the meeting-mode choices from Global's
 * stored settings and the current meeting or template. Choices made in the panel write straight
 * into Global: a server pick saves ServerID, a meeting-mode pick sets the board type of the open
 * meeting or of the current template, and a language pick switches the localization culture. When
 * the view unloads, w_Closing saves the sound flag, and if a meeting is open it sends the board
 * type over the pipe and calls SendRequest. ActiveCommand checks the entered code against the
 * plugin's admin code and grants or revokes admin mode.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using CalviVel.Controls.Commands;
using VBoard.Constants;
using CalviVel.Utility;
using CalviVel.Views.Menu;
using System.ComponentModel;
using VBoard.Request;
using log4net;
using WPFLocalizeExtension.Engine;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// 设置视图模型
    /// </summary>
    public partial class SettingViewModel : NotificationObject
    {
        #region 设计数据

        /// <summary>
        /// 设置数据
        /// </summary>
        private struct AppSetting
        {
            internal string Language;
        }
        #endregion

        #region 私有变量
        private ICommand _GestureTipCommand;   // 手势提示
        private ICommand _ActiveCommand;  // 激活
        private string _Version;  // 版本
        private string _Code1;  // 输入1
        private string _Code2;  // 输入2
        private string _Code3;  // 输入3
        private string _Code4;  // 输入4
        /// <summary>
        /// Filled once in the constructor, while the server and meeting-mode lists are rebuilt on
        /// every load.
        /// </summary>
        private ObservableCollection<CultureDataModel> _Cultures;
        private ObservableCollection<MeetingDataModel> _MeetingModes;
        private SettingView _View;
        private BackgroundViewModel _BVM;   // 背景设置
        private string _CurrentCulture;
        private ObservableCollection<ServerDataModel> _ServerList;
        private Visibility _SettingMeetingVisible;
        private bool _IsSoundPlay;
        private AppSetting appSetting;

        #endregion

        #region 属性

        /// <summary>
        /// 手势提示命令
        /// </summary>
        public ICommand GestureTipCommand
        {
            get { return _GestureTipCommand; }
            set { _GestureTipCommand = value; }
        }

        /// <summary>
        /// 激活命令
        /// </summary>
        public ICommand ActiveCommand
        {
            get { return _ActiveCommand; }
            set { _ActiveCommand = value; }
        }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                _Version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        /// <summary>
        /// 激活码输入1
        /// </summary>
        public string Code1
        {
            get
            { return _Code1; }
            set
            {
                _Code1 = value;
                RaisePropertyChanged(() => Code1);
            }
        }

        /// <summary>
        /// 激活码输入2
        /// </summary>
        public string Code2
        {
            get
            { return _Code2; }
            set
            {
                _Code2 = value;
                RaisePropertyChanged(() => Code2);
            }
        }

        /// <summary>
        /// 激活码输入3
        /// </summary>
        public string Code3
        {
            get
            { return _Code3; }
            set
            {
                _Code3 = value;
                RaisePropertyChanged(() => Code3);
            }
        }

        /// <summary>
        /// 激活码输入4
        /// </summary>
        public string Code4
        {
            get
            { return _Code4; }
            set
            {
                _Code4 = value;
                RaisePropertyChanged(() => Code4);
            }
        }

        /// <summary>
        /// 语言设置
        /// </summary>
        public ObservableCollection<CultureDataModel> Cultures
        {
            get
            {
                return _Cultures;
            }
            set
            {
                _Cultures = value;
                RaisePropertyChanged(() => Cultures);
            }
        }

        /// <summary>
        /// 会议模式设置
        /// </summary>
        public ObservableCollection<MeetingDataModel> MeetingModes
        {
            get
            {
                return _MeetingModes;
            }
            set
            {
                _MeetingModes = value;
                RaisePropertyChanged(() => MeetingModes);
            }
        }

        /// <summary>
        /// 设置窗体试图
        /// </summary>
        public SettingView View
        {
            get { return _View; }
            set
            {
                _View = value;
                // The settings close with the view (the window or the menu's popup that holds it).
                _View.Loaded += OnViewLoaded;
                // w_Closing gets a fresh CancelEventArgs, so setting Cancel there has no effect.
                // The save runs each time the view unloads.
                _View.Unloaded += (sender, e) => w_Closing(sender, new CancelEventArgs());
            }
        }

        /// <summary>
        /// 背景设置
        /// </summary>
        public BackgroundViewModel BVM
        {
            get
            {
                return _BVM;
            }
            set
            {
                _BVM = value;
                RaisePropertyChanged(() => BVM);
            }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        public string CurrentCulture
        {
            get
            {
                return _CurrentCulture;
            }
            set
            {
                _CurrentCulture = value;
                RaisePropertyChanged(() => CurrentCulture);
            }
        }

        /// <summary>
        /// 服务器列表
        /// </summary>
        public ObservableCollection<ServerDataModel> ServerList
        {
            get
            {
                return _ServerList;
            }
            set
            {
                _ServerList = value;
                RaisePropertyChanged(() => ServerList);
            }
        }
        /// <summary>
        /// 会议模式标签可见性
        /// </summary>
        public Visibility SettingMeetingVisible
        {
            get
            {
                return _SettingMeetingVisible;
            }
            set
            {
                _SettingMeetingVisible = value;
                RaisePropertyChanged(() => SettingMeetingVisible);
            }
        }

        /// <summary>
        /// 是否允许操作音
        /// </summary>
        public bool IsSoundPlay
        {
            get
            {
                return _IsSoundPlay;
            }
            set
            {
                _IsSoundPlay = value;
                RaisePropertyChanged(() => IsSoundPlay);
            }
        }
        #endregion

        #region 构造函数
        public SettingViewModel()
        {
            Cultures = new ObservableCollection<CultureDataModel>();
            // Three languages are offered, in this order. The one whose name equals the current
            // culture's name starts checked, and if none matches, none is checked.
            foreach (var name in new[] { SystemLanguage.CHINESE, SystemLanguage.ENGLISH, SystemLanguage.JAPAN })
            {
                Cultures.Add(new CultureDataModel(new CultureInfo(name)) { IsChecked = name == Global.AppSetting.CurrentCulture.Name });
            }
            BVM = new BackgroundViewModel();
            // The admin code is read from the plugin each time the command runs, not fixed here.
            ActiveCommand = new DelegateCommand(() => ActiveCodeData(Global._OprsPlugin.AdminCode));
            GestureTipCommand = new DelegateCommand(OnGestureTip);
        }


        #endregion

        #region 事件处理函数

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // GetLocalVersion fills the string through ref; if it leaves it untouched, Version
            // becomes null.
            string version = null;
            AppHelper.GetLocalVersion(ref version);
            Version = version;
            // The four parts show what ActiveCodeData last saved after a matching activation.
            Code1 = Global.AppSetting.Admin1;
            Code2 = Global.AppSetting.Admin2;
            Code3 = Global.AppSetting.Admin3;
            Code4 = Global.AppSetting.Admin4;
            CurrentCulture = Global.AppSetting.CurrentCulture.Name;
            LoadServerData();
            // One alignment radio is checked from the saved flag: left when true, top otherwise.
            if (Global.SerializeIniAccessor.IsLeftAlignment)
            {
                this.View.radio_leftAlignment.IsChecked = true;
            }
            else
            {
                this.View.radio_topAlignment.IsChecked = true;
            }
            IsSoundPlay = Global.AppSetting.IsSoundPlay;
            // With a meeting open, each mode's handler writes the meeting's BoardType, which
            // w_Closing sends later; the template is not touched and nothing is saved here.
            // SettingMeetingVisible is not set on this path, so it keeps its previous value until
            // a mode is chosen.
            if (Global.CurrentMeeting != null)
            {
                this.MeetingModes = new ObservableCollection<MeetingDataModel>();
                // In every handler the bool argument is unused. Library hides the meeting-mode
                // label, and each other mode shows it.
                this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.Library, delegate (bool b)
                {
                    Global.CurrentMeeting.BoardType = (int)CalviVel.Service.EMeetingBoardType.Library;
                    this.SettingMeetingVisible = Visibility.Hidden;
                }));
                this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.Online, delegate (bool b)
                {
                    Global.CurrentMeeting.BoardType = (int)CalviVel.Service.EMeetingBoardType.Online;
                    this.SettingMeetingVisible = Visibility.Visible;
                }));
                this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.LongOnline, delegate (bool b)
                {
                    Global.CurrentMeeting.BoardType = (int)CalviVel.Service.EMeetingBoardType.LongOnline;
                    this.SettingMeetingVisible = Visibility.Visible;
                }));
                this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.ClassOnline, delegate (bool b)
                {
                    Global.CurrentMeeting.BoardType = (int)CalviVel.Service.EMeetingBoardType.ClassOnline;
                    this.SettingMeetingVisible = Visibility.Visible;
                }));
                this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.TrainOnline, delegate (bool b)
                {
                    Global.CurrentMeeting.BoardType = (int)CalviVel.Service.EMeetingBoardType.TrainOnline;
                    this.SettingMeetingVisible = Visibility.Visible;
                }));
                return;
            }
            // Without a meeting, the label starts hidden and is shown only when the template index
            // is in range and that template's board type is not Library. Example: index 0 with one
            // Online template shows it, while index -1 or one past the end keeps it hidden.
            this.SettingMeetingVisible = Visibility.Hidden;
            if (Global.AppSetting.CurrentTemplate >= 0 && Global.AppSetting.CurrentTemplate < Global.Templates.Count)
            {
                if (Global.Templates[Global.AppSetting.CurrentTemplate].BoardType == (int)CalviVel.Service.EMeetingBoardType.Library)
                {
                    this.SettingMeetingVisible = Visibility.Hidden;
                }
                else
                {
                    this.SettingMeetingVisible = Visibility.Visible;
                }
            }
            // The range check is repeated at selection time. If the template index is out of range
            // by then, the choice does nothing: no board type change, no visibility change, no
            // save.
            this.MeetingModes = new ObservableCollection<MeetingDataModel>();
            this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.Library, delegate (bool b)
            {
                if (Global.AppSetting.CurrentTemplate >= 0 && Global.AppSetting.CurrentTemplate < Global.Templates.Count)
                {
                    Global.Templates[Global.AppSetting.CurrentTemplate].BoardType = (int)CalviVel.Service.EMeetingBoardType.Library;
                    this.SettingMeetingVisible = Visibility.Hidden;
                    // The template state is persisted here and in every other mode's handler.
                    Global.SerializeTemplateAccessor.SaveTemplateState();
                }
            }));
            this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.Online, delegate (bool b)
            {
                if (Global.AppSetting.CurrentTemplate >= 0 && Global.AppSetting.CurrentTemplate < Global.Templates.Count)
                {
                    Global.Templates[Global.AppSetting.CurrentTemplate].BoardType = (int)CalviVel.Service.EMeetingBoardType.Online;
                    this.SettingMeetingVisible = Visibility.Visible;
                    Global.SerializeTemplateAccessor.SaveTemplateState();
                }
            }));
            this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.LongOnline, delegate (bool b)
            {
                if (Global.AppSetting.CurrentTemplate >= 0 && Global.AppSetting.CurrentTemplate < Global.Templates.Count)
                {
                    Global.Templates[Global.AppSetting.CurrentTemplate].BoardType = (int)CalviVel.Service.EMeetingBoardType.LongOnline;
                    this.SettingMeetingVisible = Visibility.Visible;
                    Global.SerializeTemplateAccessor.SaveTemplateState();
                }
            }));
            this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.ClassOnline, delegate (bool b)
            {
                if (Global.AppSetting.CurrentTemplate >= 0 && Global.AppSetting.CurrentTemplate < Global.Templates.Count)
                {
                    Global.Templates[Global.AppSetting.CurrentTemplate].BoardType = (int)CalviVel.Service.EMeetingBoardType.ClassOnline;
                    this.SettingMeetingVisible = Visibility.Visible;
                    Global.SerializeTemplateAccessor.SaveTemplateState();
                }
            }));
            this.MeetingModes.Add(new MeetingDataModel((int)CalviVel.Service.EMeetingBoardType.TrainOnline, delegate (bool b)
            {
                if (Global.AppSetting.CurrentTemplate >= 0 && Global.AppSetting.CurrentTemplate < Global.Templates.Count)
                {
                    Global.Templates[Global.AppSetting.CurrentTemplate].BoardType = (int)CalviVel.Service.EMeetingBoardType.TrainOnline;
                    this.SettingMeetingVisible = Visibility.Visible;
                    Global.SerializeTemplateAccessor.SaveTemplateState();
                }
            }));
        }

        private void LoadServerData()
        {
            // A new collection replaces the old one on each load, so entries from earlier loads do
            // not accumulate.
            ServerList = new ObservableCollection<ServerDataModel>();
    
            // A null result leaves a single placeholder entry; selecting it clears the stored
            // ServerID and saves the settings.
            var httpText = GetCameraList();
            if (httpText == null)
            {
                ServerList.Add(new ServerDataModel(LanguageHelper.Get("LB_NoServer"), null, (b) => { Global.SerializeIniAccessor.ServerID = null; Global.SerializeIniAccessor.SaveSettingFile(); }));
                return;
            }

            // Each of the two error statuses gives one localized placeholder that clears ServerID
            // when chosen. Servers are listed only for other statuses.
            if (httpText.Code == VPService.EMeetingServerStatus.ServerAppearException)
            {
                // 获取服务异常提示
                ServerList.Add(new ServerDataModel(LanguageHelper.Get("LB_ServerAppearException"), null, (b) => { Global.SerializeIniAccessor.ServerID = null; Global.SerializeIniAccessor.SaveSettingFile(); }));
            }
            else if (httpText.Code == VPService.EMeetingServerStatus.ServerIPNotFind)
            {
                // 服务IP地址找不到服务异常
                ServerList.Add(new ServerDataModel(LanguageHelper.Get("LB_ServerIPNotFind"), null, (b) => { Global.SerializeIniAccessor.ServerID = null; Global.SerializeIniAccessor.SaveSettingFile(); }));
            }
            else
            {
                foreach (var item in httpText.Cameras)
                {
                    // Selecting a server entry writes its callback argument to ServerID and saves
                    // the settings at once.
                    ServerList.Add(new ServerDataModel(item.ServerName, item.ServerID, (b) => { Global.SerializeIniAccessor.ServerID = b; Global.SerializeIniAccessor.SaveSettingFile(); }));
                }

                bool isChecked = false;
          
                // Checks whether the stored ServerID matches a listed server; the first match ends
                // the scan.
                foreach (var item in httpText.Cameras)
                {
                    if (item.ServerID == Global.SerializeIniAccessor.ServerID)
                    {
                        isChecked = true;
                        break;
                    }
                }
                // An empty server list gets a no-data entry, and a non-empty list without the
                // stored ID gets a trailing no-server entry. Example: servers A and B with stored
                // ID C list A, B, then no-server; with stored ID B the list is just A and B.
                if (httpText.Cameras.Count == 0)
                {
                    // 没有服务可选
                    ServerList.Add(new ServerDataModel(LanguageHelper.Get("LB_ServerNoData"), null, (b) => { Global.SerializeIniAccessor.ServerID = null; Global.SerializeIniAccessor.SaveSettingFile(); }));
                }
                else if (!isChecked)
                {
                    ServerList.Add(new ServerDataModel(LanguageHelper.Get("LB_NoServer"), null, (b) => { Global.SerializeIniAccessor.ServerID = null; Global.SerializeIniAccessor.SaveSettingFile(); }));
                }
            }
        }

        private void ActiveCodeData(string activeCode)
        {
            // The four inputs are joined in order and compared with the admin code, so only the
            // joined text matters. Example: inputs 12, 34, 56, 78 match code 12345678, and so
            // would 1234, 5, 6, 78.
            if (activeCode == Code1 + Code2 + Code3 + Code4)
            {
                // On a match the parts are saved so OnViewLoaded shows them next time. Then admin
                // mode turns on, the activation toggle is unchecked, the cameras are told of the
                // new mode, and the valid message is shown.
                Global.AppSetting.Admin1 = Code1;
                Global.AppSetting.Admin2 = Code2;
                Global.AppSetting.Admin3 = Code3;
                Global.AppSetting.Admin4 = Code4;
                Global.SerializeIniAccessor.SaveSettingFile();
                Global.IsAdmin = true;
                View.Btn_Active.IsChecked = false;
                Global._OprsPlugin.SetCamerasAdminMode();
                Global._OprsPlugin.ShowMessageAtTopRight(Global.FindResource("Value_Valid"));
            }
            else
            {
                // A wrong code revokes admin mode only if it was on, and the invalid message is
                // shown either way. The saved code parts stay as they were.
                if (Global.IsAdmin)
                {
                    Global.IsAdmin = false;
                    View.Btn_Active.IsChecked = false;
                    Global._OprsPlugin.SetCamerasAdminMode();
                }
                Global._OprsPlugin.ShowMessageAtTopRight(Global.FindResource("Value_InValid"));
            }
        }

        private void w_Closing(object sender, CancelEventArgs e)
        {
            // The sound choice is written to Global and saved on every unload, with or without a
            // meeting.
            Global.AppSetting.IsSoundPlay = IsSoundPlay;
            Global.SerializeIniAccessor.SaveSettingFile();
            if (Global.CurrentMeeting != null)
            {
                // The board type chosen in the panel goes out as a JSON message with the BOARDTYPE
                // instruction.
                TeleprompterMessage TeleprompterList = new TeleprompterMessage();
                TeleprompterList.instruction = (int)VPService.ECommand.BOARDTYPE;
                TeleprompterList.boardType = Global.CurrentMeeting.BoardType;
                string TeleprompterJson = Newtonsoft.Json.JsonConvert.SerializeObject(TeleprompterList);
                // The pipe send happens only while the semaphore count is below 3. Otherwise the
                // message is not sent, but SendRequest still runs.
                if (Global._semaphore.Count < 3)
                {
                    CalviVel.Pipe.PipeClient.Send(Convert.ToString(TeleprompterJson));
                }

                this.SendRequest();
                return;
            }
        }

        private bool ReBootCheck()
        {
            return true;
        }
        #endregion
    }
    

    /// <summary>
    /// 语言绑定数据模型
    /// </summary>
    public class CultureDataModel : NotificationObject
    {
        #region 属性
        /// <summary>
        /// Each instance stands for one language in the settings list. Its Command closes the
        /// settings popup and switches the application's culture.
        /// </summary>
        private CultureInfo _culture;
        private DelegateCommand _Command;
        private bool _IsChecked;
        public CultureInfo Culture
        {
            get
            {
                return _culture;
            }

            set
            {
                _culture = value;
                RaisePropertyChanged(() => Culture);
            }
        }

        public string Name
        {
            get
            {
                // The shown text is the culture's display name, or the literal text null when no
                // culture is set.
                return Culture == null ? "null" : Culture.DisplayName;
            }
        }

        public DelegateCommand Command
        {
            get
            {
                return _Command;
            }
            set
            {
                _Command = value;
                RaisePropertyChanged(() => Command);
            }
        }

        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                _IsChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
        #endregion

        #region 构造函数

        public CultureDataModel(CultureInfo culture)
        {
            Culture = culture;
            Command = new DelegateCommand(OnCommand);
        }

        private void OnCommand()
        {
            // The menu view model is found through UIEventProvider, so it must be registered there
            // under UIEventArgs.MenuViewModel. The popup closes before the culture changes.
            var vm = UIEventProvider.Instance.FindViewModel(UIEventArgs.MenuViewModel) as MenuViewModel;
            vm.IsSettingPopupOpened = false;

            // With SetCurrentThreadCulture on, the culture command also changes the calling
            // thread's culture, not only the localized bindings.
            LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
            LocalizeDictionary.Instance.SetCultureCommand.Execute(Culture);
        }
        #endregion
    }
}
