using System;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using InkPad.Protocol.RR;
using Microsoft.Practices.Prism.Events;
using CalviVel.Data;
using CalviVel.Utility;
using VBoard.Cylanex.RR;
using VBoard.Helpers;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>The states of the login control (LoginView).</summary>
    public enum UC_State
    {
        Login,
        Webrowser,
    }

    /// <summary>
    /// The members the login window and the program call that the other half of this class lacks.
    /// </summary>
    public partial class LoginViewModel
    {
        /// <summary>Stops the login window's busy mask (set when the account signed in elsewhere).</summary>
        public static bool StopMask { get; set; }

        /// <summary>Whether the user logged out on purpose.</summary>
        public static bool LogDown { get; set; }

        private UC_State _UCState;

        /// <summary>The state of the login control.</summary>
        public UC_State UCState
        {
            get { return _UCState; }
            set { _UCState = value; RaisePropertyChanged(); }
        }

        /// <summary>The password the password box holds.</summary>
        public string Pwd
        {
            get { return Password; }
            set { Password = value; }
        }

        /// <summary>
        /// Registering a new account: the phone validation panel, whose back action returns to the
        /// login panel. The register panel binds to this model.
        /// </summary>
        public LoginViewModel RegNewUser()
        {
            State = LoginState.Register;
            IsLoginDefault = IsUserInfoDefault = false;
            IsValidateDefault = true;
            ErrorTip = null;
            SetTitleAndBacktion(Properties.Resources.ValidatePhone, () =>
            {
                IsLoginDefault = true;
                IsValidateDefault = IsUserInfoDefault = false;
                State = LoginState.Login;
            });
            return this;
        }

        /// <summary>
        /// The WeChat page has loaded: once the QR code is scanned it redirects to the OSS transform
        /// server with the user's unionid, which signs in (WeChatLogin).
        /// </summary>
        public void App_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url == null || !e.Url.AbsoluteUri.Contains("OssTransformServer/api/wx/WxLogin"))
            {
                return;
            }
            foreach (var pair in e.Url.Query.TrimStart('?').Split('&'))
            {
                var parts = pair.Split('=');
                if (parts.Length == 2 && parts[0].Equals("unionid", StringComparison.OrdinalIgnoreCase) && parts[1].Length > 0)
                {
                    WeChatLogin(Uri.UnescapeDataString(parts[1]));
                    return;
                }
            }
        }

        /// <summary>A box of the login form gained or lost the focus: the last error is cleared.</summary>
        public void LoginImageInputControl_ImputBoxFoucsChanged(object sender, RoutedEventArgs e)
        {
            ErrorTip = null;
        }

        /// <summary>Enter in a box of the login form logs in.</summary>
        public void LoginImageInputControl_KeyDownEvent(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter && IsLoginDefault)
            {
                LoginCommand.Execute(null);
            }
        }

        /// <summary>
        /// The settings of the signed-in user: who is signed in (Global.MemberInfo; nobody after
        /// Skip), then the program is told that the sign-in changed.
        /// </summary>
        private void LoadSetting()
        {
            var session = RequestHelper.Instance.Configuration;
            AppData.SignType = session == null ? SignType.NotSign : SignType.SignIn;
            Global.MemberInfo = session == null ? null : new MemberInfo { UserID = session.Account, Name = session.NickName };
            SignChanged();
        }

        /// <summary>
        /// Signs out (the profile's log-out): the session closes, the saved account is no longer
        /// the current one, and the program is told that the sign-in changed.
        /// </summary>
        internal static void SignOut()
        {
            RequestHelper.Instance.CloseSession();
            AppData.AccoutManager.ClearCurrentAccountInfo();
            AppData.SignType = SignType.NotSign;
            Global.MemberInfo = null;
            LogDown = true;
            SignChanged();
        }

        private static void SignChanged()
        {
            // What the signed-in account may do at the meeting service (the create screen asks);
            // nothing once signed out.
            Toolbar.ApplicationClass.AbilityRes = null;
            if (Global.MemberInfo != null)
                CalviVel.Toolbar.FunctionControler.Login().RequestCallback = r => Toolbar.ApplicationClass.AbilityRes = r.Abilities;
            VPCommonTool.ApplicationLibrary.Instance.UserInfo.Reset();
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<ResponseEvent<RR.Event>>().Publish(new RR.Event());
            EventBus.UIEvent.Publish(UIEventArgs.SignChanged());
        }
    }
}
