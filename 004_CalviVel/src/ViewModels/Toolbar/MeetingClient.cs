namespace CalviVel.ViewModels.Toolbar
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using CalviVel.Utility;
    using Unity;

    public static class ApplicationClass
    {
        /// <summary>What the signed-in account may do (FunctionControler.Login), by ability key; null before.</summary>
        public static Dictionary<string, string> AbilityRes { get; set; }

        public static ViaInfo VIA_INFO { get; } = new ViaInfo();

        public static ConfigManager configManager { get; } = new ConfigManager();

        /// <summary>The program's container (the bootstrapper's).</summary>
        public static IUnityContainer context
        {
            get { return Global.UnityContainer; }
        }

        public static XamlDialog xamlDialog { get; } = new XamlDialog();
    }

    public class ViaInfo
    {
        /// <summary>True once the user entered a meeting.</summary>
        public bool isUserLogin { get; set; }
    }

    /// <summary>The meeting client's settings sections, one instance each.</summary>
    public class ConfigManager
    {
        private readonly Dictionary<Type, object> sections = new Dictionary<Type, object>();

        public T nodeForSection<T>() where T : new()
        {
            lock (this.sections)
            {
                object section;
                if (!this.sections.TryGetValue(typeof(T), out section))
                {
                    section = new T();
                    this.sections.Add(typeof(T), section);
                }
                return (T)section;
            }
        }
    }

    /// <summary>Whether a meeting starts with the microphone and the camera on (Global.EnableMic, EnableCamera).</summary>
    public class VideoSettingSecion
    {
        public bool OpenMic
        {
            get { return Global.EnableMic; }
            set { Global.EnableMic = value; }
        }

        public bool OpenVideo
        {
            get { return Global.EnableCamera; }
            set { Global.EnableCamera = value; }
        }
    }

    public class XamlDialog
    {
        /// <summary>Shows the text; confirming it runs onConfirm.</summary>
        public void ShowDialog(string text, Func<int> onConfirm)
        {
            if (CalviVel.Controls.MessageBox.Show(text) == true)
            {
                onConfirm();
            }
        }
    }

    /// <summary>The main form, which shows the meeting once one was entered.</summary>
    public interface IMainForm
    {
        Window MainWindow { get; }

        bool IsVisible { get; }

        /// <summary>Runs once, the next time the form is shown.</summary>
        Action mainFormExShow { get; set; }

        /// <summary>Called every second while the form shows a meeting, until it returns false.</summary>
        Func<bool> IsShowMainForm { get; set; }

        void ShowMainForm();

        void ShowMainForm(BitmapSource background);

        void ToastMessage(string text);
    }

    /// <summary>The shell window as the main form; registered in the container by DefautModule.</summary>
    public class MainForm : IMainForm
    {
        private readonly DispatcherTimer tick;

        public MainForm()
        {
            MeetingHandover.Register();
            this.tick = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            this.tick.Tick += (s, e) =>
            {
                var showing = this.IsShowMainForm;
                if (showing == null || !showing())
                {
                    this.tick.Stop();
                }
            };
        }

        public Window MainWindow
        {
            get { return Application.Current.MainWindow; }
        }

        public bool IsVisible
        {
            get { return this.MainWindow != null && this.MainWindow.IsVisible; }
        }

        public Action mainFormExShow { get; set; }

        private Func<bool> isShowMainForm;

        public Func<bool> IsShowMainForm
        {
            get { return this.isShowMainForm; }
            set
            {
                this.isShowMainForm = value;
                if (value != null)
                {
                    this.tick.Start();
                }
            }
        }

        public void ShowMainForm()
        {
            this.ShowMainForm(null);
        }

        /// <summary>Shows and activates the window; a given picture becomes its background again.</summary>
        public void ShowMainForm(BitmapSource background)
        {
            var window = this.MainWindow;
            if (window == null)
            {
                return;
            }
            if (background != null)
            {
                window.Background = new ImageBrush(background);
            }
            window.Show();
            window.Activate();
            var shown = this.mainFormExShow;
            this.mainFormExShow = null;
            shown?.Invoke();
        }

        /// <summary>Shows the text over the window for three seconds.</summary>
        public void ToastMessage(string text)
        {
            var toast = new Window
            {
                Content = new System.Windows.Controls.TextBlock { Text = text, Margin = new Thickness(20, 10, 20, 10) },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            var close = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            close.Tick += (s, e) => { close.Stop(); toast.Close(); };
            toast.Show();
            close.Start();
        }
    }

    public static class Constants
    {
        /// <summary>The ability that allows meetings, and the one that holds the free-meeting minutes.</summary>
        public const string KeyConstant = CalviVel.Toolbar.FunctionControler.MeetingAbility;
        public const string OverTimeKeyConstant = CalviVel.Toolbar.FunctionControler.OverTimeAbility;

        /// <summary>The height of one toolbar button row.</summary>
        public const double TOOLBARHEIGHT = 60;
    }

    /// <summary>Values the meeting client keeps for this run, by key.</summary>
    public static class Storage
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void StoreValue(string key, object value)
        {
            lock (values)
            {
                values[key] = value;
            }
        }
    }

    public static class DialogStrings
    {
        public const string Dialog_ServerErrorConnect = "无法连接会议服务器，请稍后重试。";
        public const string Dialog_Switch_licence = "会议授权数已用完，请联系管理员。";
        public const string Dialog_Switch_Expired = "会员已过期，请续费后再使用会议功能。";
        public const string Dialog_Switch_to_standard = "请先登录标准版账号再使用会议功能。";
    }

    /// <summary>Gives the saved microphone and camera choices.</summary>
    public delegate void InitLazyLoadingDataEvent(out bool isOpenMicrophone, out bool isOpenVideo);

    public static class ResourceDictionaryUtil
    {
        public const string GlobalResourceName = "GlobalResource";
        public const string User_LoadingData_ResID = "User_LoadingData";

        private static readonly Dictionary<string, ResourceDictionary> dictionaries = new Dictionary<string, ResourceDictionary>();

        /// <summary>
        /// The shared resources of that name, made on first use; the global one holds under
        /// User_LoadingData_ResID the saved microphone and camera choices.
        /// </summary>
        public static ResourceDictionary CreateResource(string name)
        {
            lock (dictionaries)
            {
                ResourceDictionary dictionary;
                if (!dictionaries.TryGetValue(name, out dictionary))
                {
                    dictionary = new ResourceDictionary();
                    if (name == GlobalResourceName)
                    {
                        dictionary[User_LoadingData_ResID] = new InitLazyLoadingDataEvent((out bool mic, out bool video) =>
                        {
                            var section = ApplicationClass.configManager.nodeForSection<VideoSettingSecion>();
                            mic = section.OpenMic;
                            video = section.OpenVideo;
                        });
                    }
                    dictionaries.Add(name, dictionary);
                }
                return dictionary;
            }
        }
    }

    /// <summary>The lengths of a meeting number and of a meeting password.</summary>
    public static class LimitUtil
    {
        public const int MeetingIDMaxLimit = 9;
        public const int PasswordMaxLimit = 6;
    }

    /// <summary>The kind of text a keypad takes.</summary>
    public enum InputType
    {
        NumberInputType,
    }

    /// <summary>The buttons of the keypad's confirm step.</summary>
    public enum ConfirmDialogType
    {
        OK,
    }

    /// <summary>Window helpers over the window's handle.</summary>
    public class WindowsHelper
    {
        private readonly IntPtr hwnd;

        public WindowsHelper(IntPtr hwnd)
        {
            this.hwnd = hwnd;
        }

        /// <summary>Takes the window off the taskbar.</summary>
        public void HideTaskbar()
        {
            var window = HwndSource.FromHwnd(this.hwnd)?.RootVisual as Window;
            if (window != null)
            {
                window.ShowInTaskbar = false;
            }
        }
    }
}
