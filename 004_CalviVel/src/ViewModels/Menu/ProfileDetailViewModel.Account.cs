using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.Utility;
using Microsoft.Practices.Prism.Commands;
using VPCommonTool;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>The states of the profile screen.</summary>
    public enum LoginUIState
    {
        None,
        Default,
        Logined,
        InfoEdit,
        ChangePwd,
        PhoneChange,
    }

    public delegate void LoginUIStateChangDelegate(LoginUIState state);

    /// <summary>
    /// The members the profile screen calls that the other half of this class lacks.
    /// </summary>
    public partial class ProfileDetailViewModel
    {
        private const string _LOGSOURCE = "ProfileDetail";

        /// <summary>The signed-in user's record: ID, nickname, phone and e-mail; signed in, or not.</summary>
        private void LoadUserInfo()
        {
            var user = ApplicationLibrary.Instance.UserInfo.Value;
            if (user == null)
            {
                State = LoginUIState.Default;
                return;
            }
            UserID = Global.MemberInfo?.UserID;
            UserIDName = UserID;
            UserName = user.Nickname;
            CellPhone.SavedPhoneNumber = CellPhone.CurrentPhoneNumber = user.Mobile;
            UserEmail.SavedEmail = UserEmail.CurrentEmail = LibSystemConfig.IsPrivateMode ? user.Mail : user.NormalMail;
            IsUserLogin = true;
            State = LoginUIState.Logined;
        }

        /// <summary>The nickname row's 保存: ChangeUser.</summary>
        public DelegateCommand SumbitUserChange { get; set; }

        private void RaiseSubmitCanExecuteChanged()
        {
            ModifyPwdCommand?.RaiseCanExecuteChanged();
            SumbitPhoneChange?.RaiseCanExecuteChanged();
            SumbitEmailChange?.RaiseCanExecuteChanged();
        }

        /// <summary>A small "please wait" window over the profile while a request runs.</summary>
        private Window ShowWaitting()
        {
            var win = new Window
            {
                Content = new TextBlock { Text = "请稍候…", Margin = new Thickness(24) },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.None,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = View == null ? null : Window.GetWindow(View),
            };
            win.Show();
            return win;
        }

        /// <summary>The account service cannot be reached.</summary>
        private void RR_OfflineCallHandler()
        {
            ErrorTip = InkPad.Protocol.RR.DEFINE.NETWORKERROR;
        }

        /// <summary>Signs out, and the screen returns to its signed-out state.</summary>
        private void LoginOut()
        {
            LoginViewModel.SignOut();
            State = LoginUIState.Default;
            Close();
        }

        /// <summary>A box of the form gained or lost the focus: the last error is cleared.</summary>
        public void LoginImageInputControl_ImputBoxFoucsChanged(object sender, RoutedEventArgs e)
        {
            ErrorTip = string.Empty;
        }

        /// <summary>Escape in a box of the form drops the edit.</summary>
        public void LoginImageInputControl_KeyDownEvent(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && CancelUserEditCommand != null)
            {
                CancelUserEditCommand.Execute(null);
            }
        }
    }

    /// <summary>The names the profile screen gives the e-mail editor's values.</summary>
    public partial class UserEmailInfo
    {
        /// <summary>The address being entered (CurrentEmail).</summary>
        public string Value
        {
            get { return CurrentEmail; }
            set { CurrentEmail = value; }
        }

        /// <summary>The address being entered (CurrentEmail).</summary>
        public string EmailValue
        {
            get { return CurrentEmail; }
            set { CurrentEmail = value; }
        }

        /// <summary>The e-mail's verification code (EmailValidateCode).</summary>
        public string EmailSMSvalue
        {
            get { return EmailValidateCode; }
            set { EmailValidateCode = value; }
        }

        private bool _IsUserEmailEdit;

        /// <summary>Whether the e-mail is being edited.</summary>
        public bool IsUserEmailEdit
        {
            get { return _IsUserEmailEdit; }
            set { _IsUserEmailEdit = value; RaisePropertyChanged(); }
        }
    }
}
