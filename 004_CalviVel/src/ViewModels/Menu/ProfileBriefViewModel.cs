/*
 * Backs the profile summary shown to a signed-in member. The name and user ID are read live from
 * Global.MemberInfo, log out signs out and closes the window the summary sits in, and the details
 * command opens the full profile window. On each RR.Event response registered with
 * UIEventProvider, UserID and Name are re-announced so the bindings pick up the new sign-in state.
 */
using InkPad.Protocol.RR;
using Microsoft.Practices.Prism.Regions;
using System.Windows;
using System.Windows.Input;
using VBoard.Constants;
using CalviVel.Controls.Commands;
using CalviVel.Utility;
using CalviVel.Views.Menu;
using Microsoft.Practices.Prism.Commands;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// 个人简介视图模型
    /// </summary>
    public class ProfileBriefViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        #region 私有变量
        private ICommand _ViewUserProfileCommand;   // 查看用户中心
        private ICommand _LogoutCommand;            // 退出登录

        private IRegionViewRegistry _regionViewRegistry;    // 区域管理对象
        #endregion

        #region 属性
        #region 外部数据属性
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID
        {
            get
            {
                // Empty string when no member is signed in, as after log out.
                return Global.MemberInfo == null ? "" : Global.MemberInfo.UserID;
            }
        }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string Name
        {
            get
            {
                return Global.MemberInfo == null ? "" : Global.MemberInfo.Name;
            }
        }
        #endregion

        #region 内部属性
        /// <summary>
        /// 退出登录命令
        /// </summary>
        public ICommand LogoutCommand
        {
            get { return _LogoutCommand; }
            set { _LogoutCommand = value; }
        }

       
        /// <summary>
        /// 查看用户中心命令
        /// </summary>
        public ICommand ShowDetailProfileCommand
        {
            get { return _ViewUserProfileCommand; }
            set { _ViewUserProfileCommand = value; }
        }
        #endregion
        #endregion

        #region 构造函数
        public ProfileBriefViewModel(IRegionViewRegistry registry)
        {
            _regionViewRegistry = registry;
            RegisterEvent();

            // Log out closes the window the summary is shown in.
            LogoutCommand = new ExecuteActionCommand(args =>
            {
                LoginViewModel.SignOut();
                // args or its Window may be null; then sign-out still happens and no window is
                // closed.
                args?.Window?.Close();
            });
            ShowDetailProfileCommand = new DelegateCommand(() =>
            {
                var model = new ProfileDetailViewModel();
                var view = new ProfileDetailView(model);
                model.View = view;
                // Owned by the application's main window, not by the summary window, so closing
                // the summary leaves it open.
                new Window { Content = view, Title = "个人信息", SizeToContent = SizeToContent.WidthAndHeight, Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.Show();
            });
        }

        #endregion

        #region 私有函数

        private void RegisterEvent()
        {
            UIEventProvider.Instance.RegisterEvent(new RR.Event(), (response) => {
                // The response content is not read. A SignChanged event is built only to pass to
                // ProcessUIEvent, which ignores it as well.
                ProcessUIEvent(UIEventArgs.SignChanged());
                });
        }
        #endregion

        #region 事件处理函数

        private void ProcessUIEvent(UIEventArgs e)
        {
            // These strings must match the property names UserID and Name exactly, or bindings
            // miss the change.
            RaisePropertyChanged("UserID");
            RaisePropertyChanged("Name");
        }

        #endregion

        #region 辅助函数

        #endregion
    }
}
