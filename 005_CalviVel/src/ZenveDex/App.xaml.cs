/*
 * WPF application entry point. On startup it reads the command-line arguments to pick the UI
 * language and seeds the settings schema with it. It then configures log4net from the application
 * config file, deletes old dated log files, and checks a named mutex for another instance. Finally
 * it sets meeting-related globals and runs the Bootstrapper. The settings schema wraps the default
 * root in configuration and appSettings elements and binds the Server, Local and User data nodes
 * into them. A published-stream-started event closes the screen-share overlay window.
 */
namespace ZenveDex
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using CalviVel;
    using ZenveDex;
    using ZenveDex.Properties;
    using CalviVel.Utility;
    using log4net;
    using System.Threading;
    using ZenveDex.Utility;
    using System.Windows.Threading;
    using System.Runtime;
    using ZenveDex.ViewModel.Video;
    using ZenveDex.Views.Video;
    using log4net.Config;
    using VPCommonTool;
    using VPCommonTool.Utility;

    public partial class App : Application
    {
        /// <summary>
        /// The width of the primary screen, in WPF units (the meeting views scale their text by it).
        /// </summary>
        public static double ScreenWidth
        {
            // Device-independent units, not pixels: at 144 DPI a 1920-pixel-wide screen reads as
            // 1280.
            get { return SystemParameters.PrimaryScreenWidth; }
        }

        /// <summary>
        /// The whiteboard the toolbar draws its ruler on and closes the smart shapes of: the
        /// program's one InkView (the container builds it with its InkViewModel).
        /// </summary>
        public static CalviVel.Views.Ink.InkView CurrentInkManager
        {
            // Resolve with a null name asks the container for the default registration of InkView,
            // and the result is cast back to that type.
            get { return (CalviVel.Views.Ink.InkView)Global.UnityContainer.Resolve(typeof(CalviVel.Views.Ink.InkView), null); }
        }

        /// <summary>
        /// Order matters here. The language is parsed and the settings are loaded first. The log
        /// folder and log4net configuration come before the first log line. Bootstrapper.Run comes
        /// last.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // -h 头 -p 密码 -lang 语言
            this.ParseArgs(e);
            this.ConfigLog4net();
            this.HasInstance();

            IpmLogHelper.Info("App:OnStartup");
            this.Initialize(e);
            new Bootstrapper().Run();
        }

        /// <summary>
        /// 解析入口参数
        /// </summary>
        /// <param name="e"></param>
        private void ParseArgs(StartupEventArgs e)
        {
            bool langSpecified = false;
            // Arguments are read as flag/value pairs only where a next argument exists. For "-lang
            // en-US", index 0 sets Lang to en-US and marks it specified. Any other argument seen
            // before -lang sets zh-CN, which a later -lang overrides. With no arguments the loop
            // does nothing, and Lang keeps whatever value it already held.
            for (int i = 0; i < e.Args.Length; i++)
            {
                string arg = e.Args[i];
                if (i + 1 < e.Args.Length)
                {
                    switch (arg.Trim())
                    {
                        case "-lang":
                            // The value token is not skipped, so it is visited again as an
                            // argument on the next pass. Because langSpecified is now true, that
                            // pass changes nothing.
                            VPCommonTool.PublicSettings.Context.Lang = e.Args[i + 1];
                            langSpecified = true;
                            break;
                        default:
                            if (!langSpecified)
                            {
                                VPCommonTool.PublicSettings.Context.Lang = "zh-CN";
                            }
                            break;
                    }
                }
                else if (!langSpecified)
                {
                    VPCommonTool.PublicSettings.Context.Lang = "zh-CN";
                }
            }
            // The settings are seeded with the parsed language (Context.Lang, "zh-CN" by default).
            LoadUserDefaultSettings(VPCommonTool.PublicSettings.Context.Lang);
        }

        /// <summary>
        /// 配置log4net
        /// </summary>
        private void ConfigLog4net()
        {
            //Log4net是一个开源的跨语言的轻量日志记录工具。
            //它能够按照你指定的日志行格式和模式把每次日志记录到文件、电子邮件、数据库、命令行
            //配置log4net，在Watch方法中设置监听应用程序的配置文件
            System.IO.FileInfo exeFile = new System.IO.FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
            // Ensures a log folder exists beside the entry executable before log4net is
            // configured.
            if (!System.IO.Directory.Exists(exeFile.Directory.FullName + @"\log"))
            {
                System.IO.Directory.CreateDirectory(exeFile.Directory.FullName + @"\log");
            }
            // Settings come from the application's own .config file rather than a separate file,
            // and edits to that file are reloaded while the program runs.
            XmlConfigurator.ConfigureAndWatch(new System.IO.FileInfo(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile));
            // Old logs are purged at every start, measured against the current time.
            this.CleanUp(DateTime.Now);
        }

        /// <summary>
        /// 日志清理
        /// </summary>
        /// <param name="date"></param>
        public void CleanUp(DateTime date)
        {
            string exeName = AppDomain.CurrentDomain.FriendlyName;
            IpmLogHelper.Info("process exe name : " + exeName);
            // A friendly name of "ZenveDex.exe" gives the prefix "ZenveDex". A name without a dot
            // makes Substring throw. "Video" logs are cleaned as their own prefix.
            List<string> names = new List<string>() { "Video", exeName.Substring(0, exeName.LastIndexOf(".")) };//每个客户的本地日志应该区分开
            names.ForEach(n =>
            {
                this.CleanUp(AppDomain.CurrentDomain.BaseDirectory + @"\log", n, date);
            });
        }

        /// <summary>
        /// 针对各个版本日志清理的实现
        /// </summary>
        /// <param name="logDirectory"></param>
        /// <param name="logPrefix"></param>
        /// <param name="date"></param>
        public void CleanUp(string logDirectory, string logPrefix, DateTime date)
        {
            // log日志保留的最大天数，默认7天
            const int LOG_MAX_SAVE_DATE = 7;
            // Files to delete are collected during the scan and deleted only after it ends.
            List<Tuple<string, DateTime>> list = new List<Tuple<string, DateTime>>();
            IpmLogHelper.Info("logDirectory : " + logDirectory);
            DirectoryInfo fs = new DirectoryInfo(logDirectory);
            foreach (FileInfo file in fs.GetFiles())
            {
                if (file.Name.StartsWith(logPrefix))
                {
                    // After stripping the prefix plus dash and the .log extension, the name must
                    // begin with yyyy-MM-dd: year at positions 0-3, month at 5-6, day at 8-9. The
                    // separator characters at 4 and 7 are not checked.
                    string fileName = file.Name.Replace(logPrefix + @"-", "").Replace(@".log", "");//拿到log日志geter的名称
                    try
                    {
                        // A name too short for Substring, non-digits for int.Parse, or an
                        // impossible month or day all land in the catch, so such a file is logged
                        // and never deleted.
                        DateTime d = new DateTime(int.Parse(fileName.Substring(0, 4)), int.Parse(fileName.Substring(5, 2)), int.Parse(fileName.Substring(8, 2)));
                        d = d.AddHours(d.Minute == 0 ? 0 : -8);
                        IpmLogHelper.Info(d.ToString());
                        // The comparison is strictly "older than seven days before date". With
                        // date at noon on day D, a file dated D-7 is midnight of that day, before
                        // the cutoff, so it is deleted. A file dated D-6 is kept.
                        if (d < date.AddDays(-LOG_MAX_SAVE_DATE))
                        {
                            list.Add(new Tuple<string, DateTime>(file.Name, d));
                        }
                    }
                    catch (Exception ex)
                    {
                        IpmLogHelper.Warn("日志文件名包含非日期类型内容 : " + file.Name);
                        IpmLogHelper.Error(ex.Message);
                    }
                }
            }

            ///找到目录下的所有文件，把早于指定时间的文件删除
            while (list.Count > 0)
            {
                // Deletes the oldest file first. The list is re-sorted on every pass, so work
                // grows with the square of the number of old files.
                var dd = list.OrderBy(o => o.Item2).FirstOrDefault();
                // The list is non-empty inside the loop, so FirstOrDefault returns a real tuple
                // here; only a tuple with an empty name ends the loop early.
                if (string.IsNullOrEmpty(dd.Item1))
                {
                    break;
                }
                IpmLogHelper.Info("logDirectory : " + logDirectory + @"\" + dd.Item1);

                IpmLogHelper.DeleteLogFile(logDirectory + @"\" + dd.Item1);
                // Tuple uses value equality, so Remove drops this entry; without it the loop would
                // pick the same file forever.
                list.Remove(dd);
            }
        }

        /// <summary>
        /// The handler is attached once per startup and closes the screen-share overlay when the
        /// meeting reports a published stream.
        /// </summary>
        private void VideoInit()
        {
            //设置监听一下共享桌面停止事件
            VpVideoMeeting.Instance.PublishStreamStarted += Instance_PublishStreamStarted;
        }

        void Instance_PublishStreamStarted(object sender, EventArgs e)
        {
            // Instance creates a window if none is cached, so this call always has a window to
            // close.
            ScreenShareWindow.Instance.Close();
        }

        private void Initialize(StartupEventArgs e)
        {
            IpmLogHelper.Debug("App : Initialize");
            this.VideoInit();
            // ToLongDateString follows the current culture, so the directory name changes with
            // both the day and the language settings.
            IpmLogHelper.InitLogDirectory("VPMobile_" + DateTime.Now.ToLongDateString());
            AlignPopup();
            CalviVel.MainWindow.LogoffTips = "";
            CalviVel.MainWindow.AutoLogoffTime = 30;
            // Appends the segment to whatever host value is already set instead of replacing it.
            HelperManager.Instance().LobbySDKHelper.Api_host += @"VirtualWhiteBoardWeb/";
            HelperManager.Instance().LobbySDKHelper.DocTransformApiHost = BpmConfig.GetIPMConfigValue("IPM_File_Transfor_Enable_IP");
        }

        /// <summary>
        /// 直接修改局部配置数据，设置弹出窗口的默认布局
        /// </summary>
        private void AlignPopup()
        {
            ConfigHelper.Instance().GetConfigValue<ConfigHelper.WindowModel, bool>(ConfigHelper.WindowModel.ConfFlowAreaIslandType, o => true);
            DisplayItem displayItem = ConfigHelper.Instance().GetConfigValue<ConfigHelper.WindowModel, DisplayItem>(ConfigHelper.WindowModel.PopupModel, o => new DisplayItem());
            displayItem.Name = "PopupModel";
            // Entries are key|value pairs separated by semicolons. The two sizes come from
            // ScreenConverter for a 640 by 480 window.
            displayItem.Value = "HorizontalOffset|0;VerticalOffset|0;Top|-1;Left|-1;fs|true;aot|true;scrollbar|false;"
                    + "TitleColumn|" + ScreenConverter.GetWindowWidth(640) + ";ContentColumn|" + ScreenConverter.GetWindowHeight(480) + ";";
            // Writes the edited item back so this popup layout replaces the stored one.
            ConfigHelper.Instance().SetConfigValue(ConfigHelper.WindowModel.PopupModel, displayItem);
        }

        /// <summary>
        /// 加载默认配置数据
        /// </summary>
        /// <param name="defaultLanguage"></param>
        private static void LoadUserDefaultSettings(string defaultLanguage = "zh-CN")
        {
            //建立schema信息，注册设置默认根schema
            Schema _schema = PublicSettings.Context.Schema;
            //Server 数据源
            ServerDataNode server = new ServerDataNode();
            //Local 数据源
            LocalDataNode local = new LocalDataNode();
            //User 数据源
            UserDataNode user = new UserDataNode();

            //建立包裹元素，后续节点要平级于默认schema，所以插入以下三个元素
            var configuration = new SchemaElement("configuration", "");
            _schema.InsertBefore(configuration, _schema.RootElement);
            _schema.InsertAfter(new MetaElement("configSections", ""), configuration);

            _schema.AppendChildElement(configuration, new SchemaElement("appSettings", ""));
            ///节点转化
            _schema.AddLateBinder("appSettings", "Server", server.GetValue);
            _schema.AddLateBinder("appSettings", "Local", local.GetValue);
            _schema.AddLateBinder("appSettings", "User", user.GetValue);
            _schema.AddLateBinderHandler("Server", server.SetValue);
            _schema.AddLateBinderHandler("Local", local.SetValue);
            _schema.AddLateBinderHandler("User", user.Set);

            _schema.AppendChildElement("appSettings", new SchemaElement("add", ""));

            // Item and Item.value both read and write OriginValue of the first SchemaData. A null
            // array gives null on read and is ignored on write; an empty array throws on index 0.
            _schema.AddLateBinder("add", "Item", new BindedDataHandler(delegate(SchemaData[] SchemaData, DataContexte DataContexte)
            {
                if (SchemaData == null) return null;
                return SchemaData[0].OriginValue;
            }));
            _schema.AddLateBinderHandler("Item", delegate(SchemaData[] SchemaData, object DataValue)
            {
                if (SchemaData == null) return;
                SchemaData[0].OriginValue = DataValue;
            });
            // Resolves to the bare metadata name unless the sibling User element has a child with
            // the same metadata. In that case it resolves to the User element's data source, a
            // slash and that name. A null array or a missing User child throws.
            _schema.AddLateBinder("add", "Item.key", new BindedDataHandler(delegate(SchemaData[] SchemaData, DataContexte DataContexte)
            {
                var parent = SchemaData[0].Element.MyParent;
                var uder = parent.FindChildElement("User");
                var se = uder.MyChildren.Values.FirstOrDefault(t => t.MetaData == SchemaData[0].Element.MetaData);
                if (se == null)
                    return SchemaData[0].Element.MetaData;
                return SchemaData[0].Element.MyParent.FindChildElement("User").FormatDataSource + "/" + SchemaData[0].Element.MetaData;
            }
            ));
            _schema.AddLateBinder("add", "Item.value", new BindedDataHandler(delegate(SchemaData[] SchemaData, DataContexte DataContexte)
            {
                if (SchemaData == null) return null;
                return SchemaData[0].OriginValue;
            }));
            _schema.AddLateBinderHandler("Item.value", delegate(SchemaData[] SchemaData, object DataValue)
            {
                if (SchemaData == null) return;
                SchemaData[0].OriginValue = DataValue;
            });

            //转化数据源
            PublicSettings.Context.Set("/add[Item.key='language_name']/Item.value", defaultLanguage);

            // Both values are written before bootstrap loads the configuration, so the parsed
            // language is in place when it loads.
            PublicSettings.Context.Set("/Server/SelectedLanguage", defaultLanguage);

            //载入配置文件
            PublicSettings.Context.bootstrap(_schema);

            // The application name is assigned only after bootstrap has run.
            PublicSettings.Context.AppName = "ZenveDex";
        }

        private bool HasInstance()
        {
            bool isFirst_intance;

            // Created with initial ownership. The out flag is true only when this call created the
            // mutex, so a second process in the same session sees false and this method returns
            // true.
            Mutex mutex = new Mutex(true, "com.example.ipm", out isFirst_intance);

            if (isFirst_intance)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            // Candidates are processes sharing this process's name; the current process is
            // excluded by Id.
            Process[] processes = Process.GetProcessesByName(current.ProcessName);

            foreach (Process process in processes)
            {
                if (process.Id != current.Id &&
                    Assembly.GetExecutingAssembly().Location.Replace("/", "\\") == current.MainModule.FileName)
                {
                    return process;
                }
            }

            return null;
        }

        private void UnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            IpmLogHelper.Error("Application.Current.DispatcherUnhandledException");
            IpmLogHelper.Error(e);
            // After logging, the exception is marked handled, so the dispatcher keeps running
            // instead of shutting the application down.
            e.Handled = true;
        }
    }
}
