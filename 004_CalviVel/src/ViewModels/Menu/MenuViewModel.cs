/*
 * Backs the main menu bar. It builds the commands the menu binds to: minimize, restore, maximize,
 * close, pin on top and drag for the window that hosts the MenuView, plus opening the login or
 * profile summary, about, settings and background windows. The host window is looked up from View
 * each time a command runs, so View must be set and hosted before any window command executes.
 * State shared with the rest of the program lives in Global: the signed-in member, the current
 * meeting, and the submit and save flags that make the meeting locked. Global.OPSModeChanged
 * re-announces IsMeetingLocked, and menu-addressed UI events on the event bus switch the buttons
 * between locked and normal visual states.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Globalization;
using System.Resources;
using CalviVel.Controls.Commands;
using VBoard.Constants;
using Microsoft.Practices.Prism.Regions;
using CalviVel.Views.Menu;
using CalviVel.Utility;
using System.Windows.Input;
using System.Windows;
using System.Windows.Interop;
using static CalviVel.Views.Menu.MenuView;
using VBoard.OPS.Commons;
using log4net;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// 主菜单窗体模型
    /// </summary>
    public partial class MenuViewModel : NotificationObject
    {
        #region 私有成员
        private ICommand _WindowMinCommand;         // 窗体最小化命令
        private ICommand _WindowNormalCommand;      // 窗体正常化命令
        private ICommand _WindowMaxCommand;         // 窗体最大化命令
        private ICommand _WindowCloseCommand;       // 窗体关闭命令
        private ICommand _RaiseLoginPopupCommand;   // 触发登录菜单命令
        /// <summary>
        /// Mirrors Window.Topmost. It starts false, and only TopmostCommand flips it, keeping
        /// TopMostTitle in step.
        /// </summary>
        private bool topmost;                       // 是否置顶
        private ICommand _TopmostCommand;           // 置顶命令
        private ICommand _AboutCommand;             // 关于会议
        private ICommand _RaiseSettingPopupCommand; // 启动设置弹框
        private ICommand _SettingItemMouseLeave;    // 退出设置弹出层
        private ICommand _RaiseBackgroundPopupCommand;  // 启动背景设置菜单
        private ICommand _MouseLeftDownCommand;         // 鼠标左键单击
        private bool _IsChecked;                    // 选中状态，是否登录
        private bool _IsSettingPopupOpened;         // 是否显示设置，系统设置
        private bool _IsLogined;                    // 登录状态
        private string _NetRate;                    // 当前网速
        private string _TopMostTitle;               // 取消窗体置顶标题
        private MenuView _View;                     // 菜单视图对象
        private IRegionViewRegistry _regionViewRegistry;    // 区域管理对象
        #endregion


        #region 属性
        /// <summary>
        /// 窗体最小化命令
        /// </summary>
        public ICommand WindowMinCommand
        {
            get { return _WindowMinCommand; }
            set { _WindowMinCommand = value; }
        }

        /// <summary>
        /// 窗体正常化命令
        /// </summary>
        public ICommand WindowNormalCommand
        {
            get { return _WindowNormalCommand; }
            set { _WindowNormalCommand = value; }
        }

        /// <summary>
        /// 窗体最大化命令
        /// </summary>
        public ICommand WindowMaxCommand
        {
            get { return _WindowMaxCommand; }
            set { _WindowMaxCommand = value; }
        }

        /// <summary>
        /// 窗体关闭命令
        /// </summary>
        public ICommand WindowCloseCommand
        {
            get { return _WindowCloseCommand; }
            set { _WindowCloseCommand = value; }
        }

        /// <summary>
        /// 触发登录菜单命令
        /// </summary>
        public ICommand RaiseLoginPopupCommand
        {
            get { return _RaiseLoginPopupCommand; }
            set { _RaiseLoginPopupCommand = value; }
        }

        /// <summary>
        /// 置顶命令
        /// </summary>
        public ICommand TopmostCommand
        {
            get { return _TopmostCommand; }
            set { _TopmostCommand = value; }
        }

        /// <summary>
        /// 关于会议
        /// </summary>
        public ICommand AboutCommand
        {
            get { return _AboutCommand; }
            set { _AboutCommand = value; }
        }

        /// <summary>
        /// 设置弹框
        /// </summary>
        public ICommand RaiseSettingPopupCommand
        {
            get { return _RaiseSettingPopupCommand; }
            set { _RaiseSettingPopupCommand = value; }
        }

        /// <summary>
        /// 退出设置弹框出层
        /// </summary>
        public ICommand SettingItemMouseLeave
        {
            get { return _SettingItemMouseLeave; }
            set { _SettingItemMouseLeave = value; }
        }

        public ICommand RaiseBackgroundPopupCommand
        {
            get { return _RaiseBackgroundPopupCommand; }
            set { _RaiseBackgroundPopupCommand = value; }
        }

        public ICommand MouseLeftDownCommand
        {
            get { return _MouseLeftDownCommand; }
            set { _MouseLeftDownCommand = value; }
        }


        /// <summary>
        /// 是否显示登录
        /// </summary>
        public bool ShowLogin
        {
            // Always returns true, whatever the sign-in state.
            get { return true; }
        }

        public Window Window
        {
            // Null until View is set. Otherwise WPF's Window.GetWindow finds the window holding
            // the view, and that can also be null while the view is not yet in a window.
            get { return View == null ? null : Window.GetWindow(View); }
        }

        public bool IsMaxState
        {
            // Reads the static flag on MenuView. The property has no setter, so SetWindowState
            // announces changes by raising IsMaxState itself.
            get { return MenuView.IsMaxState; }
        }

        /// <summary>
        /// 菜单选中状态
        /// </summary>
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

        /// <summary>
        /// 系统设置是否显示
        /// </summary>
        public bool IsSettingPopupOpened
        {
            get
            {
                return _IsSettingPopupOpened;
            }
            set
            {
                _IsSettingPopupOpened = value;
                RaisePropertyChanged(() => IsSettingPopupOpened);
            }
        }

        /// <summary>
        /// 是否成功登录
        /// </summary>
        public bool IsLogined
        {
            get
            {
                return _IsLogined;
            }
            set
            {
                _IsLogined = value;
                RaisePropertyChanged(() => IsLogined);
            }
        }

        /// <summary>
        /// 网速
        /// </summary>
        public string NetRate
        {
            get
            {
                return _NetRate;
            }
            set
            {
                _NetRate = value;
                RaisePropertyChanged(() => NetRate);
            }
        }

        /// <summary>
        /// 取消窗体置顶标题
        /// </summary>
        public string TopMostTitle
        {
            get
            {
                return _TopMostTitle;
            }

            set
            {
                _TopMostTitle = value;
                RaisePropertyChanged(() => TopMostTitle);
            }
        }

        /// <summary>
        /// 会议ID
        /// </summary>
        public string MeetingID
        {
            // Empty string when no meeting is open.
            get { return Global.CurrentMeeting == null ? "" : Global.CurrentMeeting.MeetingID; }
        }

        public bool IsMeetingLocked
        {
            // True while a submit or a save is in progress. OnUIEvent picks locked or normal
            // button states from it, and Global_OPSModeChanged re-announces it.
            get { return Global.IsSubmiting || Global.IsSaving; }
        }

        /// <summary>
        /// 菜单视图对象
        /// </summary>
        public MenuView View
        {
            get { return _View; }
            // Hooks OnViewLoaded on each assignment, so the value must not be null, and assigning
            // the same view twice runs the handler twice per Loaded.
            set { _View = value; _View.Loaded += OnViewLoaded; }
        }


        #endregion

        #region 构造函数
        public MenuViewModel(IRegionViewRegistry registry)
        {
            // The handler is attached to a static event on Global, so Global keeps a reference to
            // this view model while subscribed.
            Global.OPSModeChanged -= Global_OPSModeChanged ;
            Global.OPSModeChanged += Global_OPSModeChanged;

            _regionViewRegistry = registry; 

            // These commands read the Window property when they run, not now. Minimize leaves
            // MenuView.IsMaxState as it was, while normal and maximize go through SetWindowState
            // to update it.
            WindowMinCommand = new DelegateCommand(() => Window.WindowState = WindowState.Minimized);
            WindowNormalCommand = new DelegateCommand(() => SetWindowState(WindowState.Normal));
            WindowMaxCommand = new DelegateCommand(() => SetWindowState(WindowState.Maximized));
            WindowCloseCommand = new DelegateCommand(() => Window.Close());
            TopMostTitle = "置顶";
            // Toggle: from the initial false, the first run pins the window and sets the title to
            // 取消置顶, and the second unpins it and sets it back to 置顶.
            TopmostCommand = new DelegateCommand(() =>
            {
                topmost = !topmost;
                Window.Topmost = topmost;
                TopMostTitle = topmost ? "取消置顶" : "置顶";
            });
            // ExecuteActionCommand hands the handler a CommandParameterEx, from which it takes the
            // window to drag.
            MouseLeftDownCommand = new ExecuteActionCommand(OnMouseLeftDownCommandExecuted);
            RaiseLoginPopupCommand = new DelegateCommand(OnRaiseLoginPopup);
            AboutCommand = new DelegateCommand(OnAbout);
            // Settings and background show the whiteboard's page background (BackgroundViewModel),
            // in MenuViewModel.Background.cs.
            RaiseSettingPopupCommand = new DelegateCommand(() => OnRaiseSettingPopup());
            RaiseBackgroundPopupCommand = new DelegateCommand(() => OnRaiseBackgroundPopup());
            SettingItemMouseLeave = new DelegateCommand(() => IsSettingPopupOpened = false);

            // With ThreadOption.UIThread the handler runs on the UI thread, where it may touch the
            // view's controls. The true argument keeps a strong reference to the handler, so the
            // subscription does not lapse while only the bus refers to it.
            EventBus.UIEvent.Subscribe(OnUIEvent, ThreadOption.UIThread, true);
        }

        /// <summary>
        /// Declared without a body here; calls compile to nothing unless another part of this
        /// partial class supplies one.
        /// </summary>
        partial void OnRaiseSettingPopup();

        partial void OnRaiseBackgroundPopup();

        private void SetWindowState(WindowState state)
        {
            Window.WindowState = state;
            // The shared static flag is set before IsMaxState is raised, so bindings read the new
            // value. Example: maximizing sets it true, and restoring to Normal sets it false.
            MenuView.IsMaxState = state == WindowState.Maximized;
            RaisePropertyChanged(() => IsMaxState);
        }

        /// <summary>
        /// 登录: the login window, owned by the main window; once signed in, the profile summary.
        /// </summary>
        private void OnRaiseLoginPopup()
        {
            // A signed-in member gets the profile summary instead of the login form, in a modeless
            // window owned by the menu's window and centered on it.
            if (Global.MemberInfo != null)
            {
                var brief = new ProfileBriefView(new ProfileBriefViewModel(_regionViewRegistry));
                new Window { Content = brief, Owner = Window, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
                return;
            }
            // The login view gets its view model and owner before Show, and model.View is set
            // before Show too, so the model already holds its view when the window appears.
            var model = new LoginViewModel();
            var login = new LoginView(model, CalviVel.Properties.Resources.Login);
            login.Owner = Window;
            model.View = login;
            login.Show();
        }

        /// <summary>
        /// 关于: the version and the update check.
        /// </summary>
        private void OnAbout()
        {
            // The about view model is given its view before the hosting window is created. Show is
            // modeless, so the menu stays usable while it is open.
            var model = new AboutViewModel();
            var about = new AboutView(model);
            model.View = about;
            new Window { Content = about, Owner = Window, Title = "关于", SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
        }

        //状态变化
        private void Global_OPSModeChanged(object sender, EventArgs e)
        {
            // Only re-announces the property; the getter computes the lock from Global each time
            // it is read.
            RaisePropertyChanged(() => IsMeetingLocked);
        }
        #endregion

        #region 事件处理函数
        /// <summary>
        /// 菜单视图加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // A language is chosen and saved only when the stored index is -1. Once it is set,
            // later Loaded events skip this block.
            if (Global.SerializeIniAccessor.DefaultLanguageIdx == -1)
            {
                string lan = CultureInfo.CurrentCulture.Name;
                // Culture names map to fixed indices: Chinese 2, English 1, Japanese 3. A culture
                // matching none of the three constants also gets 2, the same as Chinese.
                if (lan == SystemLanguage.CHINESE)
                {
                    Global.SerializeIniAccessor.DefaultLanguageIdx = 2;
                }
                else if (lan == SystemLanguage.ENGLISH)
                {
                    Global.SerializeIniAccessor.DefaultLanguageIdx = 1;
                }
                else if (lan == SystemLanguage.JAPAN)
                {
                    Global.SerializeIniAccessor.DefaultLanguageIdx = 3;
                }
                else
                {
                    Global.SerializeIniAccessor.DefaultLanguageIdx = 2;
                }
                Global.SerializeIniAccessor.SaveSettingFile();
            }
        }

        private void OnUIEvent(UIEventArgs e)
        {
            // The bus carries events for several modules. Only those addressed to MenuView are
            // handled here, and of those only ChangeButtonState.
            if (e.TargetModule != UIEventArgs.EModuleType.MenuView)
            {
                return;
            }

            if (e.TaskID == (int)UIEventArgs.EMenuViewEventType.ChangeButtonState)
            {
                // Locked: new, open and login buttons go to their disabled visual states and the
                // user ID and password boxes to state "True". Submit is disabled directly, and the
                // unlock branch enables it again.
                if (ControlsMethodPoxy.BoolPoxy(IsMeetingLocked))
                {
                    VisualStateManager.GoToState(View.Btn_NewMeeting, "NewMeetingDisable", true);
                    VisualStateManager.GoToState(View.Btn_BackupMeeting, "OpenMeetingDisable", true);
                    VisualStateManager.GoToState(View.Btn_Login, "LoginDisable", true);

                    VisualStateManager.GoToState(View.TxtBox_UsesID, "True", true);
                    VisualStateManager.GoToState(View.TxtBox_UsesPWD, "True", true);
                    View.Btn_Submit.IsEnabled = false;
                }
                else
                {
                    VisualStateManager.GoToState(View.Btn_NewMeeting, "NewMeetingNormal", true);
                    VisualStateManager.GoToState(View.Btn_BackupMeeting, "OpenMeetingNormal", true);
                    VisualStateManager.GoToState(View.Btn_Login, "LoginNormal", true);
                    // The state names "True" and "False" must match the visual states defined in
                    // the text box template; GoToState does nothing when a name is absent. Submit is
                // enabled again here, as the lock branch disabled it directly.
                    VisualStateManager.GoToState(View.TxtBox_UsesID, "False", true);
                    VisualStateManager.GoToState(View.TxtBox_UsesPWD, "False", true);
                    // Unlike the lock branch, which leaves Btn_Submit's visual state alone, the
                    // unlock branch also moves it to DisabledNormal before enabling it.
                    VisualStateManager.GoToState(View.Btn_Submit, "DisabledNormal", true);
                    View.Btn_Submit.IsEnabled = true;
                }
            }
        }


        /// <summary>
        /// 鼠标左键单击命令
        /// </summary>
        /// <param name="args"></param>
        private void OnMouseLeftDownCommandExecuted(CommandParameterEx args)
        {
            // The window that holds the menu is dragged. DragMove requires the left mouse button
            // to be down when it is called.
            var window = args.Window;
            // When the parameter carries no window, the click has no effect.
            if (window != null)
            {
                window.DragMove();
            }
        }
        #endregion

        #region 辅助函数
        #endregion
    }
}
